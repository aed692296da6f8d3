/*
 * Contract for a popup that edits a license server port: nullable entered and current ports, the
 * local server's running state, a read-only nullable Result, and OK and Cancel commands.
 */
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IConfigureLicensePortViewModel : IViewModel, IPopupLifetime
    {
        ushort? Port { get; set; }
        ushort? CurrentPort { get; set; }
        bool IsLocalLicenseServerRunning { get; set; }

        bool? Result { get; }

        ICommand OkCommand { get; }
        ICommand CancelCommand { get; }
    }
}
