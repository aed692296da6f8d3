/*
 * Version strings used to rank the recorded license manager and build install paths, plus the
 * registry location, service name and description shared by the service helpers.
 */
namespace ManageLicenseService.Utils
{
    static class Constants
    {
        #region Versions
        public const string CurrentLicenseVersion = "11.11.1";

        public static string[] PreviousVersions = new string[] { "11.10.1", "11.10.2" };
        #endregion Versions

        #region RegistryEntries
        public const string LicServiceRegLocation = "HKEY_LOCAL_MACHINE\\SOFTWARE\\FLEXlm License Manager\\Pelrenor Licensing Service";

        public static string LicenseServiceName = "Pelrenor Licensing Service";
        public static string LicenseServiceDescription = "This service performs licensing functions for Pelrenor products.";
        #endregion RegistryEntries
    }
}
