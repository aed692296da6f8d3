using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;
using System.Collections.Generic;

namespace Pelrenor.Licensing.HostIdControl.Interfaces
{
    public interface IHostIdControlViewModel : IViewModel
    {
        /// <summary>
        /// Order is fixed: composite, EIP, IID, hardware key; SelectedIndex indexes into it.
        /// </summary>
        IEnumerable<IHostTypeId> HostIdTypeItems
        {
            get;
        }

        bool HardwareKeyEnabled
        {
            get;
        }

        /// <summary>
        /// Reset to 0 whenever the data model is fully refreshed.
        /// </summary>
        int SelectedIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the command to close this instance of the view.
        /// </summary>
        ICommand CloseCommand
        {
            get;
        }

        /// <summary>
        /// Gets the command to view more information (browse to url)
        /// </summary>
        ICommand BrowseToUrlCommand
        {
            get;
        }

        /// <summary>
        /// Gets the command to install the driver
        /// </summary>
        ICommand InstallDriverCommand
        {
            get;
        }

        /// <summary>
        /// Formatted display text, not a bare version number.
        /// </summary>
        string HardwareKeyDriverVersion
        {
            get;
        }

        string DeliveredHardwareKeyDriverVersion
        {
            get;
        }

        /// <summary>
        /// True only when the delivered driver compares newer than an installed one.
        /// </summary>
        bool UpdateDriver
        {
            get;
        }

    }
}
