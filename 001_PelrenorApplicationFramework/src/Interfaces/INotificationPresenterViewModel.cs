/*
 * Internal view model that exposes notifications as an ObservableCollection of notification view
 * models, so bound views see additions and removals.
 */
using System.Collections.ObjectModel;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    internal interface INotificationPresenterViewModel : IViewModel
    {
        ObservableCollection<INotificationViewModel> Notifications { get; }
    }
}
