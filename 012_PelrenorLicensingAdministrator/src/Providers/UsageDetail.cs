using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Providers
{
    /// <summary>
    /// Basic table storing license usages.
    /// </summary>
    internal class UsageDetail : IUsageDetail
    {
        /// <summary>
        /// Constructor that takes all of the basic information we need.
        /// </summary>
        public UsageDetail(string featureName,
                           ushort currentVersionInUse, ushort currentVersionOverdraft, ushort currentVersionTotal,
                           ushort olderVersionsInUse, ushort olderVersionsOverdraft, ushort olderVersionsTotal,
                           string versions, string expiration)
        {
            // Values are stored as given; nothing checks that in-use plus overdraft fits within
            // the total, so callers keep the counts consistent.
            FeatureName = featureName;
            // Counts are ushort, so each lies between 0 and 65535 and can never be negative.
            CurrentVersionInUse = currentVersionInUse;
            CurrentVersionOverdraft = currentVersionOverdraft;
            CurrentVersionTotal = currentVersionTotal;

            OlderVersionsInUse = olderVersionsInUse;
            OlderVersionsOverdraft = olderVersionsOverdraft;
            OlderVersionsTotal = olderVersionsTotal;

            // Versions and expirations stay as the supplied strings; a null passes straight
            // through to the properties.
            Versions = versions;
            // The parameter is singular but it fills the plural Expirations property with the
            // whole string.
            Expirations = expiration;
        }

        /// <summary>
        /// Gets the feature name.
        /// </summary>
        public string FeatureName { get; internal set; }

        /// <summary>
        /// Gets the current version usage details in use,
        /// overdraft, and total.
        /// </summary>
        public ushort CurrentVersionInUse { get; internal set; }
        /// <summary>
        /// Overdraft is held apart from in-use so the two current-version figures can be shown
        /// separately.
        /// </summary>
        public ushort CurrentVersionOverdraft { get; internal set; }
        public ushort CurrentVersionTotal { get; internal set; }

        /// <summary>
        /// Gets the older versions usage details in use,
        /// overdraft, and total.
        /// </summary>
        public ushort OlderVersionsInUse { get; internal set; }
        /// <summary>
        /// Older versions keep their own three counts so they never mix with current-version usage.
        /// </summary>
        public ushort OlderVersionsOverdraft { get; internal set; }
        public ushort OlderVersionsTotal { get; internal set; }

        /// <summary>
        /// Gets the versions on license.
        /// </summary>
        public string Versions { get; internal set; }

        /// <summary>
        /// Gets the expiration dates.
        /// </summary>
        public string Expirations { get; internal set; }
    }
}
