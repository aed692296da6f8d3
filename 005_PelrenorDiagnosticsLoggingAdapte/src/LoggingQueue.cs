using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    using Pelrenor.Diagnostics.Logging.Services.Proxies;

    /// <summary>Carries batches of log events to the logging service.</summary>
    public interface ILoggingQueue : IDisposable
    {
        void EnqueueLogEvents(ObservableCollection<LogEvent> logEvents);

        /// <summary>Drops the batches not yet sent.</summary>
        void Clear();

        /// <summary>Sends what is queued, waits for it, and takes no more batches.</summary>
        void Stop();
    }

    /// <summary>
    /// Sends the batches in order on a pool thread, off the caller's thread, and after each batch
    /// that reached the service calls the adapter's FireServiceCallCompleted. A failed call is
    /// logged internally; the client's state then tells the adapter to replace it.
    /// </summary>
    public class LoggingQueue : ILoggingQueue
    {
        private const string category = "LoggingQueue";
        private readonly Queue<ObservableCollection<LogEvent>> batches = new Queue<ObservableCollection<LogEvent>>();
        private readonly LoggingServiceClient loggingService;
        private readonly LoggerServiceLoggerFactoryAdapter adapter;
        private Task sending = Task.FromResult(0);
        private bool running;
        private bool stopped;

        public LoggingQueue(LoggingServiceClient loggingService, LoggerServiceLoggerFactoryAdapter adapter)
        {
            this.loggingService = loggingService;
            this.adapter = adapter;
        }

        public void EnqueueLogEvents(ObservableCollection<LogEvent> logEvents)
        {
            lock (batches)
            {
                if (stopped)
                {
                    return;
                }
                batches.Enqueue(logEvents);
                if (!running)
                {
                    running = true;
                    sending = Task.Run(new Action(SendAll));
                }
            }
        }

        private void SendAll()
        {
            while (true)
            {
                ObservableCollection<LogEvent> batch;
                lock (batches)
                {
                    if (batches.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    batch = batches.Dequeue();
                }

                try
                {
                    loggingService.LogEvents(batch);
                    adapter.FireServiceCallCompleted(batch.Last().Message);
                }
                catch (Exception ex)
                {
                    InternalLogger.Log(category, "Sending failed: {0}", ex);
                }
            }
        }

        public void Clear()
        {
            lock (batches)
            {
                batches.Clear();
            }
        }

        public void Stop()
        {
            Task pending;
            lock (batches)
            {
                stopped = true;
                pending = sending;
            }
            pending.Wait();
        }

        /// <summary>Drops what is not sent and takes no more; does not wait.</summary>
        public void Dispose()
        {
            lock (batches)
            {
                batches.Clear();
                stopped = true;
            }
        }
    }

    /// <summary>Stands in where there is no client: drops every batch.</summary>
    public class NullLoggingQueue : ILoggingQueue
    {
        public void EnqueueLogEvents(ObservableCollection<LogEvent> logEvents) { }
        public void Clear() { }
        public void Stop() { }
        public void Dispose() { }
    }
}
