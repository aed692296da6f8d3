using System;
using System.Threading;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>A timer that is armed with Enable and fires once.</summary>
    public interface ITimerServices
    {
        void Enable();
        void Disable();

        /// <summary>When the armed timer fires; DateTime.MaxValue while it is not armed (UTC).</summary>
        DateTime NextEventTime { get; }
    }

    /// <summary>
    /// Calls back once, the given time after Enable; after it fires it is disarmed until the next
    /// Enable.
    /// </summary>
    public class OneShotTimer : ITimerServices, IDisposable
    {
        private readonly TimerCallback callback;
        private readonly TimeSpan dueTime;
        private readonly Timer timer;
        private DateTime nextEventTime = DateTime.MaxValue;

        public OneShotTimer(TimerCallback callback, object state, TimeSpan dueTime)
        {
            this.callback = callback;
            this.dueTime = dueTime;
            timer = new Timer(Fire, state, Timeout.Infinite, Timeout.Infinite);
        }

        public DateTime NextEventTime
        {
            get { return nextEventTime; }
        }

        public void Enable()
        {
            nextEventTime = CurrentTimeGetter.UtcNow + dueTime;
            timer.Change(dueTime, TimeSpan.FromMilliseconds(Timeout.Infinite));
        }

        public void Disable()
        {
            nextEventTime = DateTime.MaxValue;
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void Fire(object state)
        {
            nextEventTime = DateTime.MaxValue;
            callback(state);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>Stands in where no buffer time is set: never fires.</summary>
    public class NullTimer : ITimerServices
    {
        public void Enable() { }
        public void Disable() { }

        public DateTime NextEventTime
        {
            get { return DateTime.MaxValue; }
        }
    }
}
