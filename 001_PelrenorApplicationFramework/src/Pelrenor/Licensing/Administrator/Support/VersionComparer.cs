using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrenor.Licensing.Administrator.Support
{
    /// <summary>
    /// Comparer class to compare two software versions.
    /// </summary>
    public class VersionComparer : IComparer<string>, IEqualityComparer<string>
    {
        /// <summary>Dots</summary>
        private readonly char[] _delimiters;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionComparer" /> class.
        /// </summary>
        public VersionComparer()
        {
            // Only the dot separates parts, so "1-2" is read as a single part.
            _delimiters = ".".ToCharArray();
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// Signed number indicating the relative values of this instance and <paramref name="y" />.
        ///   LessThan zero - This instance is less than <paramref name="y" />.
        ///   Zero - This instance is equal to <paramref name="y" />.
        ///   GreaterThan zero - This instance is greater than <paramref name="y" />.
        /// </returns>
        public int Compare(string x, string y)
        {
            // Equal references, including two nulls, are equal; null sorts below everything, and
            // blank text sorts below non-blank text.
            if (x == y)
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            if (String.IsNullOrWhiteSpace(x) && !String.IsNullOrWhiteSpace(y))
                return -1;
            if (!String.IsNullOrWhiteSpace(x) && String.IsNullOrWhiteSpace(y))
                return 1;

            // Parts that are not numbers count as 0, so "1.a" compares equal to "1.0".
            var xDigits = Digits(x);
            var yDigits = Digits(y);

            var common = Math.Min(xDigits.Length, yDigits.Length);
            for (var i = 0; i < common; i++)
            {
                if (xDigits[i] > yDigits[i])
                    return 1;
                if (yDigits[i] > xDigits[i])
                    return -1;
            }

            // When the shared parts match, the longer version is greater, so "1.2.0" > "1.2" and
            // the two are not equal.
            if (xDigits.Length != yDigits.Length)
                return xDigits.Length > yDigits.Length ? 1 : -1;

            return 0;
        }

        /// <summary>
        /// Determines whether the specified <paramref name="x" />s are equal.
        /// </summary>
        /// <param name="x">The version string to compare.</param>
        /// <param name="y">The version string to compare.</param>
        /// <returns><c>true</c> if the specified <paramref name="x" />s are equal; otherwise, <c>false</c>.</returns>
        public bool Equals(string x, string y)
        {
            // Equality is defined through Compare, so "1.02" equals "1.2".
            return Compare(x,y)==0;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public int GetHashCode(string obj)
        {
            // Null and empty strings hash alike, matching Compare, which treats two blank strings
            // as equal.
            if (string.IsNullOrEmpty(obj))
                return (string.Empty.GetHashCode());

            var digits = Digits(obj);
            // The hash is built from the parsed numbers, so equal versions hash equally; for
            // example [1,2] gives (17*23+1)*23+2 = 9018.
            return digits.Aggregate(17, (hashSoFar, nextValue) => hashSoFar * 23 + nextValue);
        }

        /// <summary>
        /// Digitses the specified string.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        private int[] Digits(string s)
        {
            // RemoveEmptyEntries drops empty parts, so "1..2" parses to [1,2].
            var digits = s.Split(_delimiters, StringSplitOptions.RemoveEmptyEntries)
                          .Select(i =>
                                      {
                                          int j;
                                          if (!int.TryParse(i, out j))
                                              return (0);
                                          return (j);
                                      }
                          ).ToArray();
            return digits;
        }
    }
}
