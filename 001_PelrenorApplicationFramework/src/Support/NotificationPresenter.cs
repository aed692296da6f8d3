using System;
using System.ComponentModel.Composition.Hosting;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Creates notifications and hands them to the notification presenter.
    /// </summary>
    public static class NotificationPresenter
    {
        private static CompositionContainer _container;

        /// <summary>
        /// This must be called before any AddNotification overload, because they throw until the
        /// container is set.
        /// </summary>
        public static void Initialize(CompositionContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Displays a notification in the system tray.
        /// </summary>
        /// <param name="type">The type of the notification.</param>
        /// <param name="message">The message.</param>
        public static void AddNotification(NotificationType type, string message)
        {
            // A missing title becomes an empty string and the default icon is used.
            AddNotification(type, String.Empty, message, null);
        }

        /// <summary>
        /// Displays a notification in the system tray.
        /// </summary>
        /// <param name="type">The type of the notification.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        public static void AddNotification(NotificationType type, string title, string message)
        {
            AddNotification(type, title, message, null);
        }

        /// <summary>
        /// Displays a notification in the system tray.
        /// </summary>
        /// <param name="type">The type of the notification.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="icon">The icon.</param>
        public static void AddNotification(NotificationType type, string title, string message, Uri icon)
        {
            if (_container == null) throw new InvalidOperationException("Class has not been initialized.");

            // A new notification is taken from the container on every call.
            var notification = _container.GetExportedValue<INotification>();
            notification.NotificationType = type;
            notification.Title = title;
            notification.Message = message;
            // A null icon leaves the notification's own default in place.
            if (icon != null)
                notification.Icon = icon;

            AddNotificationToPresenter(notification);
        }

        /// <summary>
        /// Adds the notification to presenter.
        /// </summary>
        /// <param name="notification">The notification.</param>
        private static void AddNotificationToPresenter(INotification notification)
        {
            // The presenter is looked up again on every call rather than being held in a field.
            var presenter = _container.GetExportedValue<INotificationPresenter>();
            presenter.AddNotification(notification);
        }
    }
}
