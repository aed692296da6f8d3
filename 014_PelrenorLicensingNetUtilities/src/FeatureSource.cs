/*
 * Describes where a feature comes from: a name, whether it is a folder, and an optional port. All
 * four values are set by one constructor and exposed through getters and setters that do no
 * checks.
 */
namespace Pelrenor.Licensing.Net.Utilities
    {
    public class FeatureSource
        {
        private string name;

        private bool isFolder;

        private bool hasPort;

        /// <summary>
        /// Kept apart from hasPort. Neither the setters nor the constructor tie the two together,
        /// so a port value can be set while HasPort is false. The ushort type limits it to 0
        /// through 65535.
        /// </summary>
        private ushort portNumber;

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

        public bool IsFolder
            {
            get
                {
                return this.isFolder;
                }
            set
                {
                this.isFolder = value;
                }
            }

        public bool HasPort
            {
            get
                {
                return this.hasPort;
                }
            set
                {
                this.hasPort = value;
                }
            }

        public ushort PortNumber
            {
            get
                {
                return this.portNumber;
                }
            set
                {
                this.portNumber = value;
                }
            }

        /// <summary>
        /// Stores all four arguments as given with no checks. A null name is kept as null.
        /// </summary>
        public FeatureSource(string name, bool isFolder, bool hasPort, ushort portNumber)
            {
            this.name = name;
            this.isFolder = isFolder;
            this.hasPort = hasPort;
            this.portNumber = portNumber;
            }
        }
    }
