/*
 * Writes an Lmgrd path to the service's local machine registry key, then checks the version read
 * back and its comparison result.
 */
using ManageLicenseService.Utils;
using Microsoft.Win32;
using Xunit;

namespace ManageLicenseService.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection run one at a time, so shared registry keys don't clash.
    /// </summary>
    [Collection("Registry")]
    public class VersionConfiguredTests
    {
        const string ServiceKey = @"SOFTWARE\FLEXlm License Manager\Pelrenor Licensing Service";

        [Theory]
        [InlineData(@"C:\Program Files\Pelrenor\Licensing\11.11.1\lmgrd.exe", "11.11.1", 0)]
        [InlineData(@"C:\Program Files\Pelrenor\Licensing\11.10.2\lmgrd.exe", "11.10.2", -1)]
        [InlineData(@"C:\Program Files\Pelrenor\Licensing\12.0.0\lmgrd.exe", "laterVersion", 1)]
        public void ReadsTheVersionFromTheLmgrdPath(string lmgrd, string version, int comparison)
        {
            try
            {
                Registry.LocalMachine.CreateSubKey(ServiceKey).SetValue("Lmgrd", lmgrd);
                var configured = LicenseUtils.GetVersionConfiguredOnSystem();
                // A 12.0.0 path reads back as laterVersion rather than as its number.
                Assert.Equal(version, configured);
                Assert.Equal(comparison, LicenseUtils.VersionCompare(configured));
            }
            finally
            {
                // False keeps the delete from throwing when the key was never created.
                Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
            }
        }
    }
}
