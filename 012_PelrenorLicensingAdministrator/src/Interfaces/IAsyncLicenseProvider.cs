/*
 * Extends the synchronous license provider with callback-based variants of all its service
 * operations except ResetLicenseAndLogFileNames. The exists and running queries hand a bool and an
 * Exception to their callback, while the create, start, stop, remove and configure commands hand
 * it only an Exception.
 */
using System;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IAsyncLicenseProvider : ILicenseProvider
    {
        void DoesLicenseServerExistAsync(string serviceName, Action<bool, Exception> callback);
        void IsLicenseServerRunningAsync(string serviceName, Action<bool, Exception> callback);
        void CreateLicenseServerAsync(string licenseFile, string serviceName, string logFile, Action<Exception> callback);
        void StartLicenseServerAsync(string serviceName, Action<Exception> callback);
        void StopLicenseServerAsync(string serviceName, Action<Exception> callback);
        void RemoveLicenseServerAsync(string serviceName, Action<Exception> callback);
        void ConfigureLicenseServerAsync(string serviceName, string licenseFile, string logFile, ushort? port, Action<Exception> callback);
    }
}
