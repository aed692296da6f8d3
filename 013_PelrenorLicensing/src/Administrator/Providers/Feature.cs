/*
 * Holds one feature's licensing figures as separate settable properties with no checks and no
 * derived values, so callers must keep related fields consistent themselves.
 */
using System;
using System.Collections.Generic;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Providers
{
    /// <summary>
    /// Plain settable feature, filled in field by field by the licensing API and its callers.
    /// </summary>
    public class Feature : IFeature
    {
        #region IFeature members

        public ISource Source { get; set; }

        public string Name { get; set; }

        public string UserFriendlyName { get; set; }

        public string Version { get; set; }

        public string Vendor { get; set; }

        /// <summary>
        /// Expiration and IssueDate are DateTime structs, so an unset one reads DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime Expiration { get; set; }

        public DateTime IssueDate { get; set; }

        public string Daemon { get; set; }

        /// <summary>
        /// Stored rather than computed from Expiration, so it can disagree with that date unless
        /// the caller sets both.
        /// </summary>
        public bool IsExpired { get; set; }

        public bool IsNodeLocked { get; set; }

        public int MaxNumberOfLicensesAvailable { get; set; }

        public int NumberOfBorrowedLicenses { get; set; }

        public int NumberOfDaysLeft { get; set; }

        public int NumberOfFloatingLicensesInUse { get; set; }

        public int NumberOfOverdraftLicenses { get; set; }

        public int NumberOfReservedLicenses { get; set; }

        public int TotalNumberOfLicensesInUse { get; set; }

        /// <summary>
        /// Has no initializer, so it reads null until something is assigned and should be checked
        /// before it is enumerated.
        /// </summary>
        public IEnumerable<IUserDetails> UserDetails { get; set; }

        #endregion
    }
}
