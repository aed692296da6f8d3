// Stand-in for the hardware key (dongle) driver, a device this machine lacks. Compiled into
// Pelrenor.Licensing.HostIdControl: it reports no installed driver until the delivered one is
// installed through it, and then reports that version for the rest of the process.
using System.ComponentModel.Composition;

namespace Stubs.HardwareKey
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class HardwareKeyDriver
    {
        /// <summary>
        /// The installed driver's version, or null when none is installed.
        /// </summary>
        public string InstalledVersion { get; private set; }

        public void Install(string deliveredVersion)
        {
            InstalledVersion = deliveredVersion;
        }
    }
}
