/*
 * Adds the sequence of users holding a feature to the inherited feature fields.
 * FeatureUserInformation is a plain record of one checkout, with backing fields behind
 * pass-through properties and no checks.
 */
using System;
using System.Collections.Generic;

namespace Pelrenor.Licensing.Net.Utilities
    {
    /// <summary>
    /// A feature version together with the users holding it.
    /// </summary>
    public class FeatureAndUserInformation : FeatureInformation
        {
        /// <summary>
        /// Has no initializer, so Users reads null until set. The setter keeps the reference it is
        /// given, so a deferred query assigned here runs again on each enumeration, and a caller's
        /// later changes to an assigned list show through.
        /// </summary>
        private IEnumerable<FeatureUserInformation> users;

        public IEnumerable<FeatureUserInformation> Users
            {
            get
                {
                return this.users;
                }
            set
                {
                this.users = value;
                }
            }
        }

    /// <summary>
    /// One checkout of a feature.
    /// </summary>
    public class FeatureUserInformation
        {
        private string name;

        private string host;

        private string display;

        /// <summary>
        /// Because this is a DateTime struct, an unset checkout time reads DateTime.MinValue.
        /// </summary>
        private DateTime checkoutTime;

        /// <summary>
        /// Neither count is checked, so zero and negative values are stored as given, and nothing
        /// ties each user's NumberOfLicensesUsed to the feature's in-use totals.
        /// </summary>
        private int numberOfLicensesUsed;

        private int numberOfDaysBorrowed;

        public string Name
            {
            get
                {
                return this.name;
                }
            set
                {
                this.name = value;
                }
            }

        public string Host
            {
            get
                {
                return this.host;
                }
            set
                {
                this.host = value;
                }
            }

        public string Display
            {
            get
                {
                return this.display;
                }
            set
                {
                this.display = value;
                }
            }

        public DateTime CheckoutTime
            {
            get
                {
                return this.checkoutTime;
                }
            set
                {
                this.checkoutTime = value;
                }
            }

        public int NumberOfLicensesUsed
            {
            get
                {
                return this.numberOfLicensesUsed;
                }
            set
                {
                this.numberOfLicensesUsed = value;
                }
            }

        public int NumberOfDaysBorrowed
            {
            get
                {
                return this.numberOfDaysBorrowed;
                }
            set
                {
                this.numberOfDaysBorrowed = value;
                }
            }
        }
    }
