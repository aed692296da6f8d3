/*
 * Holds one user's checkout of a feature behind the read-only user details interface. All values
 * arrive through the constructor. The setters are internal, so only code in the same assembly can
 * change them afterwards.
 */
using System;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Providers
{
    /// <summary>
    /// Use to house the details of a given user.
    /// </summary>
    public class UserDetails : IUserDetails
    {
        #region IUserDetails members

        public string Name { get; internal set; }
        
        public string Machine { get; internal set; }

        public string Display { get; internal set; }

        public string Version { get; internal set; }

        public DateTime CheckoutDate { get; internal set; }

        public int NumCheckedOut { get; internal set; }

        public int BorrowDays { get; internal set; }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Copies each argument straight into its property without validation, so null strings and
        /// any counts, including negative ones, are stored as given.
        /// </summary>
        public UserDetails(string name, string machine, string display, string version, DateTime checkOutDate,
            int numCheckedOut, int borrowDays)
        {
            Name = name;
            Machine = machine;
            Display = display;
            Version = version;
            CheckoutDate = checkOutDate;
            NumCheckedOut = numCheckedOut;
            BorrowDays = borrowDays;
        }
        #endregion
    }
}
