/*
 * Popup view model contract for editing a license source's name and nullable port, with read
 * access to the sources data model and OK and Cancel commands.
 */
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IEditableLicenseSourceViewModel : IViewModel, IPopupLifetime
    {
        string Name { get; set; }
        ushort? Port { get; set; }
        ILicenseSourcesDataModel LicenseSources { get; }

        ICommand OkCommand { get; }
        ICommand CancelCommand { get; }
    }
}
