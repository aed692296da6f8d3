using System;
using System.IO;
using Microsoft.Win32;
using Pelrenor.Licensing.Administrator;
using Pelrenor.Licensing.Administrator.Interfaces;
using Xunit;

namespace Administrator.Tests
{
    /// <summary>
    /// The local licence service, driven through sc.exe and the service manager (their stand-ins here)
    /// and kept in the registry; lmutil.exe and lmgrd.exe are placed beside the program, where the
    /// provider looks first.
    /// </summary>
    public class LicenseProviderTests : Setup
    {
        readonly ILicenseProvider _provider;
        /// <summary>
        /// The log sits inside the licence folder, so Dispose deletes it together with that folder.
        /// </summary>
        readonly string _log;

        public LicenseProviderTests()
        {
            _provider = Container.GetExportedValue<ILicenseProvider>();
            _log = Path.Combine(LicenseFolder, "lmgrd.log");
        }

        string StoredService()
        {
            string file = Path.Combine(Store, ServiceName.ToLowerInvariant() + ".service");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>
        /// Returns null when the service key is missing as well as when the value is missing, so a
        /// test can check for absence without a separate key test.
        /// </summary>
        static object Value(string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ServiceKey))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        [Fact]
        public void CreatesTheServiceOnLmgrdAndWritesItsRegistryValues()
        {
            PlaceLicenseServerPrograms();

            _provider.CreateLicenseServer(LicenseFolder, ServiceName, _log);

            string lmgrd = Path.Combine(ProgramFolder, "lmgrd.exe");
            Assert.True(_provider.DoesLicenseServerExist(ServiceName));
            // Creating the service registers it but does not start it.
            Assert.False(_provider.IsLicenseServerRunning(ServiceName));
            Assert.Contains("DisplayName=" + ServiceName + Environment.NewLine, StoredService());
            Assert.Contains("BinaryPath=" + lmgrd + Environment.NewLine, StoredService());
            Assert.Contains("Dependencies=+NetworkProvider" + Environment.NewLine, StoredService());
            // The description is checked without a trailing newline. sc create stores an empty
            // description, so this text shows that the description command also ran.
            Assert.Contains("Description=This service performs licensing functions for Pelrenor products.", StoredService());
            // The expected values are: an empty cmdlineparams, the licence folder, the full path
            // of lmgrd.exe in the program folder, the log path and the service name.
            Assert.Equal(new object[] { string.Empty, LicenseFolder, lmgrd, _log, ServiceName },
                         new[] { Value("cmdlineparams"), Value("License"), Value("Lmgrd"), Value("LMGRD_LOG_FILE"), Value("Service") });
        }

        [Fact]
        public void WithoutTheLicenseServerProgramsNothingIsCreated()
        {
            // The first attempt runs with neither program present. The second runs with lmutil.exe
            // only, and the two errors differ, so a missing lmutil.exe is checked before a missing
            // lmgrd.exe.
            var noRepository = Record.Exception(() => _provider.CreateLicenseServer(LicenseFolder, ServiceName, _log));
            File.WriteAllText(Path.Combine(ProgramFolder, "lmutil.exe"), string.Empty);
            var noLmgrd = Record.Exception(() => _provider.CreateLicenseServer(LicenseFolder, ServiceName, _log));

            Assert.IsType<InvalidOperationException>(noRepository);
            // A missing lmutil.exe is reported with the ErrorFlexLmRepositoryRegKeyNotFound text.
            Assert.Equal(ModuleResources.ErrorFlexLmRepositoryRegKeyNotFound, noRepository.Message);
            Assert.IsType<FileNotFoundException>(noLmgrd);
            Assert.Equal(string.Format(ModuleResources.ErrorFlexLmUtilityNotFound, "lmgrd.exe"), noLmgrd.Message);
            // Neither failed attempt leaves a service or a registry key behind.
            Assert.False(_provider.DoesLicenseServerExist(ServiceName));
            Assert.Null(Value("License"));
        }

        [Fact]
        public void ConfiguringCreatesOrResetsTheServiceSetsThePortAndStartsIt()
        {
            PlaceLicenseServerPrograms();
            string concurrent = WriteLicenseFile(LicenseFolder, "served.lic", "SERVER this_host ANY 27000\nVENDOR INGRTS\nFEATURE alpha INGRTS 1.0 permanent 5\n");

            // No service exists yet, so configuring creates it and starts it, and the port 27000
            // in the concurrent file's first SERVER line becomes 27005.
            _provider.ConfigureLicenseServer(ServiceName, LicenseFolder, _log, 27005);
            Assert.True(_provider.IsLicenseServerRunning(ServiceName));
            Assert.StartsWith("SERVER this_host ANY 27005\n", File.ReadAllText(concurrent));

            string otherLog = Path.Combine(LicenseFolder, "other.log");
            // The service now exists and is running. Configuring again applies the new log path,
            // removes the port because null is passed, and leaves the service running.
            _provider.ConfigureLicenseServer(ServiceName, LicenseFolder, otherLog, null);

            Assert.True(_provider.IsLicenseServerRunning(ServiceName));
            Assert.Equal(otherLog, Value("LMGRD_LOG_FILE"));
            Assert.StartsWith("SERVER this_host ANY\n", File.ReadAllText(concurrent));
        }

        [Fact]
        public void StartsStopsAndRemovesTheService()
        {
            PlaceLicenseServerPrograms();
            _provider.CreateLicenseServer(LicenseFolder, ServiceName, _log);

            _provider.StartLicenseServer(ServiceName);
            Assert.True(_provider.IsLicenseServerRunning(ServiceName));
            _provider.StopLicenseServer(ServiceName);
            Assert.False(_provider.IsLicenseServerRunning(ServiceName));
            _provider.StartLicenseServer(ServiceName);
            // A running service can be removed without stopping it first.
            _provider.RemoveLicenseServer(ServiceName);

            Assert.False(_provider.DoesLicenseServerExist(ServiceName));
            Assert.Null(StoredService());
            // Removing the service also deletes its registry key.
            Assert.Null(Registry.LocalMachine.OpenSubKey(ServiceKey));
            // Removing a service that no longer exists must not throw, because an exception here
            // fails the test.
            _provider.RemoveLicenseServer(ServiceName);
        }
    }
}
