/*
 * Runs the licence service manager's entry point with different arguments and checks whether it
 * rebuilds, starts or leaves alone the registered service. Each test writes the service's registry
 * entries and creates a service record from them. It then sets the Lmgrd value apart from the
 * service's binary path to set up a version mismatch. The service record is a text file in a
 * per-test store folder, and its BinaryPath, Status and Description lines are checked afterwards.
 * The constructor makes the file at the current lmgrd path exist, while the previous-version path
 * is never created.
 */
using System;
using System.IO;
using ManageLicenseService.Utils;
using Microsoft.Win32;
using Xunit;

namespace ManageLicenseService.Tests
{
    /// <summary>
    /// Runs ManageLicenseService's Main against Mono's registry and the service control manager
    /// stand-in, whose store is a temp folder; sc.exe (the stand-in) sits in the current folder.
    /// </summary>
    [Collection("Registry")]
    public class ServiceJobsTests : IDisposable
    {
        /// <summary>
        /// The service name and Lmgrd path live under this key, and Dispose removes it.
        /// </summary>
        const string ServiceKey = @"SOFTWARE\FLEXlm License Manager\Pelrenor Licensing Service";
        /// <summary>
        /// Dispose removes this key too, so the value an installer run leaves does not carry into
        /// the next test.
        /// </summary>
        const string InstallShieldKey = @"SOFTWARE\Pelrenor\Licensing\11.11.1\LicenseServiceConfig";
        // GetPathToCurrentLmgrd's first fallback; off Windows it is a file name in the current folder.
        const string CurrentLmgrd = @"C:\Program Files (x86)\Pelrenor\Licensing\11.11.1\Program\lmgrd.exe";
        /// <summary>
        /// This path is never created, so it stands for a previous version whose lmgrd is absent.
        /// </summary>
        const string MissingLmgrd = @"C:\Program Files\Pelrenor\Licensing\11.10.2\lmgrd.exe";

        /// <summary>
        /// Each test instance gets its own store folder.
        /// </summary>
        readonly string _store = Path.Combine(Path.GetTempPath(), "pelrenor-services-" + Guid.NewGuid().ToString("N"));

        public ServiceJobsTests()
        {
            // The current folder is set to the output folder, where sc.exe sits and where the
            // lmgrd file name resolves.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The environment variable points the service tool at this test's store.
            Environment.SetEnvironmentVariable("PELRENOR_SERVICE_STORE", _store);
            // Moved in, not written: under MONO_IOMAP=all a write maps the backslashes to folders,
            // while File.Exists reads them as part of the name. One left by a run that was cut short goes first.
            File.Delete(CurrentLmgrd);
            File.Move(Path.GetTempFileName(), CurrentLmgrd);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(InstallShieldKey, false);
            File.Delete(CurrentLmgrd);
            Directory.Delete(_store, true);
        }

        static void Run(params string[] args)
        {
            // Calls the program's Main by reflection, wrapping the string array in an object array
            // so that it is passed as the single parameter.
            typeof(LicenseUtils).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Creates the service on serviceBinary, then leaves the registry's Lmgrd at lmgrd (null removes it).
        /// </summary>
        static void Arrange(string serviceBinary, bool running, string lmgrd)
        {
            // Lmgrd is first set to serviceBinary because the service is created from the
            // registry, so its BinaryPath takes that value.
            using (var key = Registry.LocalMachine.CreateSubKey(ServiceKey))
            {
                key.SetValue("Service", "Pelrenor Licensing Service");
                key.SetValue("Lmgrd", serviceBinary);
                LicenseUtils.CreateServiceBasedOnRegistry();
                if (running) LicenseUtils.StartService();
                // Changing Lmgrd only after creation lets the registry point somewhere other than
                // the service does; null removes the value.
                if (lmgrd == null) key.DeleteValue("Lmgrd");
                else key.SetValue("Lmgrd", lmgrd);
            }
        }

        static string Lmgrd()
        {
            return LicenseUtils.GetLicServiceValueFromRegistry("Lmgrd");
        }

        string Service()
        {
            // The store file is named after the service name in lower case, and null means no
            // service exists.
            var file = Path.Combine(_store, "pelrenor licensing service.service");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        void AssertService(string binary, string status)
        {
            // Each line is matched together with its newline, so a longer path that starts with
            // the same text does not pass.
            Assert.Contains("BinaryPath=" + binary + Environment.NewLine, Service());
            Assert.Contains("Status=" + status + Environment.NewLine, Service());
            Assert.Contains("Description=This service performs licensing functions for Pelrenor products.", Service());
        }

        [Fact]
        public void AManualRunRebuildsAPreviousVersionsServiceOnTheCurrentLmgrd()
        {
            // Here a stopped service runs on an absent previous-version lmgrd. A run with no
            // arguments is expected to move both the registry and the service to the current lmgrd
            // and start the service.
            Arrange(MissingLmgrd, false, MissingLmgrd);
            Run();
            Assert.Equal(CurrentLmgrd, Lmgrd());
            AssertService(CurrentLmgrd, "Running");
        }

        [Fact]
        public void AnInstallerRunRebuildsARunningPreviousVersionAndMarksTheConfigDone()
        {
            // With -i the same rebuild happens even when the old service is running, and the
            // installer value is expected to read "1" afterwards.
            Arrange(MissingLmgrd, true, MissingLmgrd);
            Run("-i");
            Assert.Equal(CurrentLmgrd, Lmgrd());
            AssertService(CurrentLmgrd, "Running");
            Assert.Equal("1", LicenseUtils.GetInstallShieldValue());
        }

        [Fact]
        public void AVersionArgumentForcesTheServiceOntoThatVersion()
        {
            // The forced path is built from the version argument and never created, yet the
            // service is expected to move onto it.
            const string forced = @"C:\Program Files (x86)\Pelrenor\Licensing\11.10.1\Program\lmgrd.exe";
            Arrange(CurrentLmgrd, true, CurrentLmgrd);
            Run("11.10.1");
            Assert.Equal(forced, Lmgrd());
            AssertService(forced, "Running");
        }

        [Fact]
        public void AManualRunLeavesARunningServiceAlone()
        {
            // Without -i, a running service is left on its old binary, even one that is absent.
            Arrange(MissingLmgrd, true, MissingLmgrd);
            Run();
            Assert.Equal(MissingLmgrd, Lmgrd());
            AssertService(MissingLmgrd, "Running");
        }

        [Fact]
        public void WithTheCurrentVersionOnlyTheInstallerStartsTheExistingService()
        {
            // The registry already names the current lmgrd, but the stopped service uses the old
            // one. A plain run leaves it stopped, and -i starts it without changing its binary.
            Arrange(MissingLmgrd, false, CurrentLmgrd);
            Run();
            Assert.Contains("Status=Stopped", Service());
            Run("-i");
            Assert.Equal(CurrentLmgrd, Lmgrd());
            AssertService(MissingLmgrd, "Running");
        }

        [Fact]
        public void AMissingLmgrdValueIsTakenAsALaterVersionAndRebuilt()
        {
            // With no Lmgrd value, the manager is expected to rebuild on the current lmgrd, just
            // as it does for an older version.
            Arrange(MissingLmgrd, false, null);
            Run();
            Assert.Equal(CurrentLmgrd, Lmgrd());
            AssertService(CurrentLmgrd, "Running");
        }

        [Fact]
        public void AMissingServiceIsNotStoppedOrDeletedButIsCreatedFromTheRegistry()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(ServiceKey))
            {
                key.SetValue("Service", "Pelrenor Licensing Service");
                key.SetValue("Lmgrd", CurrentLmgrd);
            }
            // StopService reports false when no service exists, and DeleteService must not create
            // a record.
            Assert.False(LicenseUtils.StopService());
            LicenseUtils.DeleteService();
            Assert.Null(Service());
            // CreateServiceBasedOnRegistry returns true and leaves the new service stopped.
            Assert.True(LicenseUtils.CreateServiceBasedOnRegistry());
            Assert.Contains("BinaryPath=" + CurrentLmgrd + Environment.NewLine, Service());
            Assert.Contains("Status=Stopped", Service());
        }
    }
}
