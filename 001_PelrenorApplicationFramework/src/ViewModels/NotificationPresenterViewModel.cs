using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.ViewModels
{
    /// <summary>
    /// Holds the notifications shown in the shell's notification region. One shared instance serves
    /// both the region and the notification presenter.
    /// </summary>
    [Export(typeof(INotificationPresenterViewModel))]
    [Export(typeof(INotificationPresenter))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class NotificationPresenterViewModel : ViewModelBase, INotificationPresenterViewModel, INotificationPresenter
    {
        private readonly ObservableCollection<INotificationViewModel> _notifications = new ObservableCollection<INotificationViewModel>();

        public ObservableCollection<INotificationViewModel> Notifications
        {
            get { return _notifications; }
        }

        /// <summary>
        /// Only notifications that can be shown, that is view models, are added.
        /// </summary>
        public void AddNotification(INotification notification)
        {
            var viewModel = notification as INotificationViewModel;
            if (viewModel != null)
                _notifications.Add(viewModel);
        }
    }
}
