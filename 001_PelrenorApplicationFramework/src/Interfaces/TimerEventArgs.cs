using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Event args for timer behavior.
    /// </summary>
    public class TimerEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elapsedEventArgs"></param>
        public TimerEventArgs(System.Timers.ElapsedEventArgs elapsedEventArgs)
            : this(elapsedEventArgs == null ? DateTime.MinValue : elapsedEventArgs.SignalTime)
        {
            
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="signalTime"></param>
        public TimerEventArgs(DateTime signalTime)
        {
            // Holds DateTime.MinValue when the timer args were null.
            SignalTime = signalTime;
        }

        /// <summary>
        /// Contains the time when timer event fired.
        /// </summary>
        public DateTime SignalTime { get; private set; }
    }
}
