/*
 * Synchronous contract for managing a license server identified by service name: checking whether
 * it exists or runs, creating it from a license and log file, then starting, stopping, removing or
 * reconfiguring it, with an optional port on reconfiguration.
 */
namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseProvider
    {
        void ResetLicenseAndLogFileNames(string serviceName, string licenseFileName, string logFileName);

        bool DoesLicenseServerExist(string serviceName);
        bool IsLicenseServerRunning(string serviceName);
        void CreateLicenseServer(string licenseFile, string serviceName, string logFile);
        void StartLicenseServer(string serviceName);
        void StopLicenseServer(string serviceName);
        void RemoveLicenseServer(string serviceName);
        void ConfigureLicenseServer(string serviceName, string licenseFile, string logFile, ushort? port);
    }
}
