using System;

namespace Pelrenor.Licensing.Net.Utilities
{
    /// <summary>
    /// What the licensing library reports about one feature version in a source.
    /// </summary>
    public class FeatureInformation
    {
        public FeatureIdentification Id { get; set; }

        public DateTime ExpireDate { get; set; }

        public DateTime IssueDate { get; set; }

        public string Version { get; set; }

        public string Daemon { get; set; }

        public bool IsExpired { get; set; }

        public bool IsNodeLocked { get; set; }

        public int MaxNumberOfLicensesAvailable { get; set; }

        public int TotalNumberOfLicensesInUse { get; set; }

        public int NumberOfOverdraftLicenses { get; set; }

        public int NumberOfReservedLicenses { get; set; }

        public int NumberOfBorrowedLicenses { get; set; }

        public int NumberOfFloatingLicensesInUse { get; set; }

        public int NumberOfDaysLeft { get; set; }
    }
}
