/*
 * Handles a routed validation-error event, given the sender, the event args and a view model.
 */
using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IValidationErrorEventHandler
    {
        void HandleValidationErrorEvent(object sender, RoutedEventArgs e, IViewModel vm);
    }
}
