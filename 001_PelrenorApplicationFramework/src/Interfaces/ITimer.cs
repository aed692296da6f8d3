/*
 * Disposable timer abstraction: Enabled switches it on and off, Interval is a double, and Elapsed
 * is raised with TimerEventArgs.
 */
using System;
using System.Windows.Threading;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface ITimer : IDisposable
    {
        bool Enabled { get; set; }
        double Interval { get; set; }

        event EventHandler<TimerEventArgs> Elapsed;
    }
}
