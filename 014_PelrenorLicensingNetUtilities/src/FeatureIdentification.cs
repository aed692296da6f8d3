/*
 * Pairs a FeatureSource with a long and a short name as plain mutable data. The only logic is in
 * the two-argument constructor, which makes the short name default to the long one.
 */
namespace Pelrenor.Licensing.Net.Utilities
    {
    public class FeatureIdentification
        {
        /// <summary>
        /// Holds the reference that was passed in, not a copy, so changes made through that
        /// FeatureSource object also show up here.
        /// </summary>
        private FeatureSource source;

        private string longName;

        private string shortName;

        public FeatureSource Source
            {
            get
                {
                return this.source;
                }
            set
                {
                this.source = value;
                }
            }

        public string LongName
            {
            get
                {
                return this.longName;
                }
            set
                {
                this.longName = value;
                }
            }

        public string ShortName
            {
            get
                {
                return this.shortName;
                }
            set
                {
                this.shortName = value;
                }
            }

        public FeatureIdentification(FeatureSource source, string longName)
            {
            this.source = source;
            this.longName = longName;
            // The short name starts as the long name, so longName "Reports" gives ShortName
            // "Reports". Setting LongName later does not update ShortName.
            this.shortName = longName;
            }

        public FeatureIdentification(FeatureSource source, string longName, string shortName)
            {
            this.source = source;
            this.longName = longName;
            this.shortName = shortName;
            }
        }
    }
