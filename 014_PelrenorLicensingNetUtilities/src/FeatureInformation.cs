/*
 * Carries what is reported about one feature version as private fields behind plain get/set
 * properties, with no validation and no derived values, so every property returns exactly what was
 * last assigned. FeatureAndUserInformation inherits all of it and adds the users. The counts,
 * dates and flags are independent of one another, so whoever fills an instance must keep them
 * consistent.
 */
using System;

namespace Pelrenor.Licensing.Net.Utilities
    {
    /// <summary>
    /// What the licensing library reports about one feature version in a source.
    /// </summary>
    public class FeatureInformation
        {
        private FeatureIdentification id;

        /// <summary>
        /// ExpireDate and IssueDate are DateTime structs, so an unset date reads DateTime.MinValue
        /// rather than null, and code that needs to tell an unset date apart has to compare against
        /// that value.
        /// </summary>
        private DateTime expireDate;

        private DateTime issueDate;

        /// <summary>
        /// The version and daemon strings are null until assigned.
        /// </summary>
        private string version;

        private string daemon;

        /// <summary>
        /// isExpired is stored apart from expireDate and is never computed from it, so an instance
        /// can report expired while holding a future date, and numberOfDaysLeft is independent in
        /// the same way.
        /// </summary>
        private bool isExpired;

        private bool isNodeLocked;

        /// <summary>
        /// None of the counts from here on is checked against the others or for sign. Setting
        /// MaxNumberOfLicensesAvailable to 10 and TotalNumberOfLicensesInUse to 12 stores both
        /// unchanged, and neither total is computed from the floating, borrowed or reserved
        /// figures.
        /// </summary>
        private int maxNumberOfLicensesAvailable;

        private int totalNumberOfLicensesInUse;

        private int numberOfOverdraftLicenses;

        private int numberOfReservedLicenses;

        private int numberOfBorrowedLicenses;

        private int numberOfFloatingLicensesInUse;

        private int numberOfDaysLeft;

        public FeatureIdentification Id
            {
            get
                {
                return this.id;
                }
            set
                {
                this.id = value;
                }
            }

        public DateTime ExpireDate
            {
            get
                {
                return this.expireDate;
                }
            set
                {
                this.expireDate = value;
                }
            }

        public DateTime IssueDate
            {
            get
                {
                return this.issueDate;
                }
            set
                {
                this.issueDate = value;
                }
            }

        public string Version
            {
            get
                {
                return this.version;
                }
            set
                {
                this.version = value;
                }
            }

        public string Daemon
            {
            get
                {
                return this.daemon;
                }
            set
                {
                this.daemon = value;
                }
            }

        public bool IsExpired
            {
            get
                {
                return this.isExpired;
                }
            set
                {
                this.isExpired = value;
                }
            }

        public bool IsNodeLocked
            {
            get
                {
                return this.isNodeLocked;
                }
            set
                {
                this.isNodeLocked = value;
                }
            }

        public int MaxNumberOfLicensesAvailable
            {
            get
                {
                return this.maxNumberOfLicensesAvailable;
                }
            set
                {
                this.maxNumberOfLicensesAvailable = value;
                }
            }

        public int TotalNumberOfLicensesInUse
            {
            get
                {
                return this.totalNumberOfLicensesInUse;
                }
            set
                {
                this.totalNumberOfLicensesInUse = value;
                }
            }

        public int NumberOfOverdraftLicenses
            {
            get
                {
                return this.numberOfOverdraftLicenses;
                }
            set
                {
                this.numberOfOverdraftLicenses = value;
                }
            }

        public int NumberOfReservedLicenses
            {
            get
                {
                return this.numberOfReservedLicenses;
                }
            set
                {
                this.numberOfReservedLicenses = value;
                }
            }

        public int NumberOfBorrowedLicenses
            {
            get
                {
                return this.numberOfBorrowedLicenses;
                }
            set
                {
                this.numberOfBorrowedLicenses = value;
                }
            }

        public int NumberOfFloatingLicensesInUse
            {
            get
                {
                return this.numberOfFloatingLicensesInUse;
                }
            set
                {
                this.numberOfFloatingLicensesInUse = value;
                }
            }

        /// <summary>
        /// Holds whatever number was set, including zero or a negative value, and is not recomputed
        /// as time passes.
        /// </summary>
        public int NumberOfDaysLeft
            {
            get
                {
                return this.numberOfDaysLeft;
                }
            set
                {
                this.numberOfDaysLeft = value;
                }
            }
        }
    }
