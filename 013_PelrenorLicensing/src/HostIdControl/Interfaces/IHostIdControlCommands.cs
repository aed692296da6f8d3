/*
 * Supplies the three commands the host id view exposes: closing it, browsing to more information,
 * and installing the hardware key driver.
 */
using System.Windows.Input;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.HostIdControl.Interfaces
{
    public interface IHostIdControlCommands
    {
      
        ICommand CloseCommand
        {
            get;
        }

        ICommand BrowseToUrlCommand
        {
            get;
        }

        ICommand InstallDriverCommand
        {
            get;
        }

    }
}
