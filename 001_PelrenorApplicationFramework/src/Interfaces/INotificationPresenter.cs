/*
 * Receives INotification instances, each with a type, title, message and icon, to be presented.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface INotificationPresenter
    {
        void AddNotification(INotification notification);
    }
}
