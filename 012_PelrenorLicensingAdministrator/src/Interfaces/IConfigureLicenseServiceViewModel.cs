/*
 * Dialog view model contract for a license file name, a nullable port and current port, the local
 * server's running state, a read-only nullable Result, and open-file, OK and Cancel commands.
 */
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IConfigureLicenseServiceViewModel : IViewModel
    {
        string LicenseFilename { get; set; }
        ushort? Port { get; set; }
        ushort? CurrentPort { get; set; }
        bool IsLocalLicenseServerRunning { get; set; }

        bool? Result { get; }

        ICommand OpenLicenseFileCommand { get; }
        ICommand OkCommand { get; }
        ICommand CancelCommand { get; }
    }
}
