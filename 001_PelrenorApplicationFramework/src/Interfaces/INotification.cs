using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Represents the available notification types used to alert the use of
    /// information availability pertaining to their current loaded context.
    /// </summary>
    public interface INotification
    {
        /// <summary>
        /// Gets or sets the notification types.
        /// </summary>
        NotificationType NotificationType { get; set; }

        /// <summary>
        /// Gets or sets notification title.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets notification message.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Gets or sets notification icon.
        /// </summary>
        Uri Icon { get; set; }
    }
}
