using System;

namespace Pelrenor.Licensing.Administrator.Support
{
    /// <summary>
    /// Compares two version strings
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Determines whether the first version is greater than the second.
        /// </summary>
        /// <param name="v1">The v1.</param>
        /// <param name="v2">The v2.</param>
        /// <returns><c>true</c> if <paramref name="v1"/> is greater than <paramref name="v2"/>; otherwise, <c>false</c>.</returns>
        public static bool FirstVersionIsGreater(string v1, string v2)
        {
            // Unlike VersionComparer, this method has no null check and does no tolerant parsing.
            char[] delimiters = { '.' };
            var a = v1.Split(delimiters);
            var b = v2.Split(delimiters);
            var common = Math.Min(a.Length, b.Length);
            for (int i = 0; i < common; i++)
            {
                // Convert.ToInt32 throws when a part is not a number, and a null part converts to
                // 0.
                int t1 = Convert.ToInt32(a[i]);
                int t2 = Convert.ToInt32(b[i]);
                if (t1 > t2)
                    return true;

                if (t1 < t2)
                    return false;
            }

            // When the shared parts are equal, extra parts make the first version greater, so
            // "1.0.1" > "1.0" but equal versions return false.
            if (a.Length > b.Length)
                return true;

            return false;
        }
    }
}
