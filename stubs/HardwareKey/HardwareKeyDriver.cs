// Stand-in for the hardware key (dongle) driver, a device this machine lacks. Compiled into
// Pelrenor.Licensing.HostIdControl: it reports no installed driver until the delivered one is
// installed through it, and then reports that version for the rest of the process. Whether a key is
// attached, and its id, is read from PELRENOR_HARDWARE_KEY (unset or empty: no key).
using System;
using System.ComponentModel.Composition;

namespace Stubs.HardwareKey
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class HardwareKeyDriver
    {
        public const string KeyVariable = "PELRENOR_HARDWARE_KEY";

        /// <summary>
        /// The attached key's id, or empty when no key is attached.
        /// </summary>
        public static string AttachedKeyId
        {
            get { return Environment.GetEnvironmentVariable(KeyVariable) ?? string.Empty; }
        }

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
