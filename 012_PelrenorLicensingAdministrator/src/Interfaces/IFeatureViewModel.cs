/*
 * Selectable view model for one feature, exposing a read-only id, name and user-friendly name and
 * a command for reviewing its usage data.
 */
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IFeatureViewModel : ISelectableViewModel
    {
        int Id { get; }
        string Name { get; }
        string UserFriendlyName { get; }
        ICommand ReviewUsageDataCommand { get; }
    }
}
