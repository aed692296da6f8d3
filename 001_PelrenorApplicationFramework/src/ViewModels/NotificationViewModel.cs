/*
 * Holds the data of one notification for its view. The container injects the presenter view model,
 * and the constructor's close command removes this instance from that presenter's Notifications
 * list. Each setter raises PropertyChanged. NotificationLabel has no field of its own and is
 * computed from the type, so the type's setter announces both names.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.ViewModels
{
    /// <summary>
    /// One notification; every request gets a new one. Closing removes it from the presenter.
    /// </summary>
    [Export(typeof(INotification))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class NotificationViewModel : ViewModelBase, INotificationViewModel
    {
        private NotificationType _notificationType;
        private string _title;
        private string _message;
        private Uri _icon;

        [ImportingConstructor]
        public NotificationViewModel(INotificationPresenterViewModel presenter)
        {
            if (presenter == null) throw new ArgumentNullException("presenter");

            // The lambda captures both the presenter and this instance.
            // ObservableCollection.Remove does nothing when the item is absent, so a second close
            // is harmless.
            CloseCommand = new RelayCommand(() => presenter.Notifications.Remove(this));
        }

        public ICommand CloseCommand { get; private set; }

        public NotificationType NotificationType
        {
            get { return _notificationType; }
            set
            {
                _notificationType = value;
                OnPropertyChanged("NotificationType");
                // Without this line, a bound label would keep showing the old type's name.
                OnPropertyChanged("NotificationLabel");
            }
        }

        /// <summary>
        /// The localized name of the notification type.
        /// </summary>
        public string NotificationLabel
        {
            get
            {
                switch (_notificationType)
                {
                    case NotificationType.Error: return ModuleResources.NotificationLabel_Error;
                    case NotificationType.Information: return ModuleResources.NotificationLabel_Information;
                    // Any type other than Error and Information, including a value outside the
                    // named ones, shows the warning label.
                    default: return ModuleResources.NotificationLabel_Warning;
                }
            }
        }

        public string Title
        {
            get { return _title; }
            // PropertyChanged is raised even when the new value equals the old one.
            set { _title = value; OnPropertyChanged("Title"); }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        public Uri Icon
        {
            get { return _icon; }
            set { _icon = value; OnPropertyChanged("Icon"); }
        }
    }
}
