using System.Collections.Generic;

namespace Pelrenor.Licensing.Net.Utilities
{
    /// <summary>
    /// A feature version together with the users holding it; Users is never null.
    /// </summary>
    public class FeatureAndUserInformation : FeatureInformation
    {
        private IEnumerable<FeatureUserInformation> users = new List<FeatureUserInformation>();

        public IEnumerable<FeatureUserInformation> Users
        {
            get
            {
                return this.users;
            }
            set
            {
                this.users = value ?? new List<FeatureUserInformation>();
            }
        }
    }

    /// <summary>
    /// One checkout of a feature.
    /// </summary>
    public class FeatureUserInformation
    {
        public string Name { get; set; }

        public string Host { get; set; }

        public string Display { get; set; }

        public System.DateTime CheckoutTime { get; set; }

        public int NumberOfLicensesUsed { get; set; }

        public int NumberOfDaysBorrowed { get; set; }
    }
}
