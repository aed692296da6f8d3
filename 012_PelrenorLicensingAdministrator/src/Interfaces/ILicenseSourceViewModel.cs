using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    /// <summary>
    /// Tree node for a license source, with its features as child nodes.
    /// </summary>
    public interface ILicenseSourceViewModel : ISelectableViewModel
    {
        int Id { get; }
        string Name { get; set; }
        /// <summary>
        /// Name as shown in the list, kept apart from the editable name.
        /// </summary>
        string DisplayName { get; }
        Uri Icon { get; }
        bool IsBusy { get; }
        bool IsAvailable { get; }
        /// <summary>
        /// Settable expansion state of the tree node.
        /// </summary>
        bool IsExpanded { get; set; }
        ObservableCollection<IFeatureViewModel> Features { get; }

        ICommand RemoveCommand { get; }

        /// <summary>
        /// Shows the source's usage summary in the workspace while it is selected.
        /// </summary>
        void UpdateUsageViewModel();
    }
}
