using System;
using System.Windows.Threading;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Queues actions on a dispatcher; also callable as <c>dispatcher.BeginInvoke(() => ...)</c>.
    /// </summary>
    public static class SmartDispatcher
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread, after what is already queued there.
        /// </summary>
        public static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null) throw new ArgumentNullException("dispatcher");
            if (action == null) throw new ArgumentNullException("action");

            return dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
