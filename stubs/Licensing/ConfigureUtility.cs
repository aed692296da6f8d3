// Stand-in for the licensing library (not available here), compiled into
// Pelrenor.Licensing.HostIdControl and exported to MEF as IConfigureUtility. Folder sources are read
// from their licence files; every licence server refuses (LicenseException -15, cannot connect);
// the search list is kept in the registry where the library keeps it.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Pelrenor.Licensing.Net.Utilities;
using Stubs.HardwareKey;

namespace Stubs.Licensing
{
    [Export(typeof(IConfigureUtility))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ConfigureUtility : IConfigureUtility
    {
        internal const string SearchPathKey = @"Software\FLEXlm License Manager";
        internal const string SearchPathValue = "INGRTS_LICENSE_FILE";
        private const int CannotConnectToLicenseServer = -15;

        /// <summary>
        /// Computed from the machine name and the network adapters' physical addresses, so a machine
        /// without adapters still has one.
        /// </summary>
        public string GetCompositeId()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                                            .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                                            .Select(n => n.GetPhysicalAddress().ToString())
                                            .Where(a => a.Length == 12 && a != "000000000000")
                                            .OrderBy(a => a, StringComparer.Ordinal)
                                            .ToList();
            addresses.Insert(0, Environment.MachineName);

            using (var sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join(";", addresses)));
                return BitConverter.ToString(hash, 0, 6).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// The id that the hardware key (dongle) stand-in reports, empty when no key is attached.
        /// </summary>
        public string GetHardwareKeyID()
        {
            return HardwareKeyDriver.AttachedKeyId;
        }

        /// <summary>
        /// The cloud's instance metadata service is not reachable here.
        /// </summary>
        public string GetAmazonEC2EIPId()
        {
            return string.Empty;
        }

        public string GetAmazonEC2IIDId()
        {
            return string.Empty;
        }

        /// <summary>
        /// The search path reads "folder;port@host;@host".
        /// </summary>
        public IEnumerable<FeatureSource> GetFeatureSources()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SearchPathKey))
            {
                string path = key == null ? null : key.GetValue(SearchPathValue) as string;
                return (path ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                             .Select(ToSource).ToList();
            }
        }

        public void SetFeatureSources(IEnumerable<FeatureSource> sources)
        {
            string path = string.Join(";", sources.Select(s => s.IsFolder ? s.Name : (s.HasPort ? s.PortNumber.ToString() : string.Empty) + "@" + s.Name));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SearchPathKey))
            {
                key.SetValue(SearchPathValue, path);
            }
        }

        public IEnumerable<FeatureIdentification> GetFeatureIds(FeatureSource source)
        {
            return GetFeatureInformation(source).Select(f => f.Id.ShortName).Distinct()
                                                .Select(n => new FeatureIdentification(source, n)).ToList();
        }

        public IEnumerable<FeatureInformation> GetFeatureInformation(FeatureSource source)
        {
            return Read(source);
        }

        public IEnumerable<FeatureAndUserInformation> GetFeatureAndUserInformation(FeatureIdentification id)
        {
            return Read(id.Source).Where(f => f.Id.ShortName == id.ShortName).ToList();
        }

        /// <summary>
        /// The folder for node-locked licence files: the "DefaultLicenseFolder" app setting, else a
        /// folder under the common application data folder.
        /// </summary>
        public string GetDefaultFolder()
        {
            return ConfigurationManager.AppSettings["DefaultLicenseFolder"]
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Pelrenor", "Licenses");
        }

        /// <summary>
        /// Folders are read afresh on every call; only a server would hold a cache.
        /// </summary>
        public void RefreshFeatureSourceCache(FeatureSource source)
        {
            Read(source);
        }

        private static IEnumerable<FeatureAndUserInformation> Read(FeatureSource source)
        {
            if (!source.IsFolder)
            {
                throw new LicenseException(CannotConnectToLicenseServer, "Cannot connect to license server system: " + (source.HasPort ? source.PortNumber + "@" : "@") + source.Name);
            }

            return LicenseFile.ReadFolder(source);
        }

        private static FeatureSource ToSource(string entry)
        {
            int at = entry.IndexOf('@');
            if (at < 0)
            {
                return new FeatureSource(entry, true, false, 0);
            }

            return new FeatureSource(entry.Substring(at + 1), false, at > 0, at > 0 ? ushort.Parse(entry.Substring(0, at)) : (ushort)0);
        }
    }
}
