namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Represents the available notification types used to alert the user of
    /// information availability pertaining to their current loaded context.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Warning notification type
        /// </summary>
        Warning = 0,

        /// <summary>
        /// Error notification type
        /// </summary>
        Error = 1,

        /// <summary>
        /// Information notification type
        /// </summary>
        Information = 2
    }
}
