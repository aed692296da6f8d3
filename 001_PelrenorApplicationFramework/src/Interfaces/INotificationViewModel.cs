/*
 * Internal view model for a single notification: the INotification data plus an ICommand that a
 * view can bind to close it.
 */
using System.Windows.Input;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    internal interface INotificationViewModel : IViewModel, INotification
    {
        /// <summary>
        /// Close command
        /// </summary>
        ICommand CloseCommand { get; }
    }
}
