using System;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    public delegate void ServiceCallCompletedEventHandler(object sender, ServiceCallCompletedEventArgs e);

    /// <summary>Tells that a batch reached the logging service.</summary>
    public class ServiceCallCompletedEventArgs : EventArgs
    {
        public ServiceCallCompletedEventArgs(string lastMessage)
        {
            LastMessage = lastMessage;
        }

        /// <summary>The message of the batch's last log event.</summary>
        public string LastMessage { get; private set; }
    }
}
