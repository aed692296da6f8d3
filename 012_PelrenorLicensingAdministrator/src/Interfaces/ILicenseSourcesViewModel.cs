/*
 * View model for the list of license sources, exposing the observable source view models, the
 * read-only selected item and a remove command.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseSourcesViewModel : IViewModel
    {
        ILicenseSourceViewModel SelectedItem { get; }
        ObservableCollection<ILicenseSourceViewModel> Sources { get; }

        ICommand RemoveCommand { get; }
    }
}
