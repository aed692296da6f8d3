/*
 * Extends the server license source with its license folder and log file name, plus start and
 * stop. Removal hands its callback the source and an Exception, and reconfiguration takes separate
 * success and failure callbacks.
 */
using System;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILocalLicenseSourceDataModel : IServerLicenseSourceDataModel
    {
        string LicenseFolder { get; }
        string LicenseLogFileName { get; }

        void StartLicenseServer();
        void StopLicenseServer();
        void RemoveLicenseServer(Action<ILocalLicenseSourceDataModel, Exception> callback);
        void ReconfigureLicenseServer(Action onSuccess, Action<Exception> onFailure);
    }
}
