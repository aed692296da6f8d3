using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Pelrenor.Diagnostics.Logging.Services.Proxies;
using Common.Logging;
using ILog = Common.Logging.ILog;
using CommonLogLevel = Common.Logging.LogLevel;
using LogLevel = Pelrenor.Diagnostics.Logging.Services.Proxies.LogLevel;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    using LogEvent = Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent;

    /// <summary>
    /// An Common.Logging.ILoggerFactoryAdapter that logs by calling a logging service.
    /// </summary>
    /// 
    public class LoggerServiceLoggerFactoryAdapter : AbstractHierarchicalLoggerFactoryAdapter, ILogTarget, IDisposable
    {
        private readonly string category = "LoggerServiceLoggerFactoryAdapter";

        /// <summary>
        /// Default time duration before calling the logging service.
        /// </summary>
        public static readonly long DefaultBufferTime = 5 * 1000; //5,000 milliseconds

        /// <summary>
        /// Default time duration before calling the logging service.
        /// </summary>
        public static readonly TimeSpan DefaultBufferTimeSpan = TimeSpan.FromMilliseconds(DefaultBufferTime);

        /// <summary>
        /// Default count of log events to store then send at once.
        /// </summary>
        public static readonly int DefaultBufferCount = 25;

        #region Private Fields

        private TimeSpan bufferTime;
        private CommonLogLevel flushCommonLoggingLevel;
        private LogLevel flushLoggingServiceLevel;
        private List<LogEvent> logEvents = new List<LogEvent>();
        private ILoggingServiceProxyProvider loggingServiceProvider = new LoggingServiceProxyProvider();
        private ITimerServices timer;
        private LoggingServiceClient loggingService;
        private object loggingQueueLocker = new object();
        private ILoggingQueue loggingQueue = new NullLoggingQueue();
        private bool hasBeenShutDown;
        private bool disposed;

        #endregion

        #region Construction/Destrucstion

        /// <summary>
        /// Create an instance of LoggerServiceLoggerFactoryAdapter.
        /// </summary>
        /// 
        public LoggerServiceLoggerFactoryAdapter()
            : this(new LoggingServiceProxyProvider(), new LoggingConfiguration())
        { }


        /// <summary>
        /// Create an instance of LoggerServiceLoggerFactoryAdapter.
        /// </summary>
        /// 
        public LoggerServiceLoggerFactoryAdapter(ILoggingConfiguration loggingConfiguration)
            : this(new LoggingServiceProxyProvider(), loggingConfiguration)
        { }


        /// <summary>
        /// Create an instance of LoggerServiceLoggerFactoryAdapter.
        /// </summary>
        /// 
        public LoggerServiceLoggerFactoryAdapter(ILoggingServiceProxyProvider loggingServiceProvider)
            : this(loggingServiceProvider, new LoggingConfiguration())
        { }


        /// <summary>
        /// Create an instance of LoggerServiceLoggerFactoryAdapter.
        /// </summary>
        /// 
        public LoggerServiceLoggerFactoryAdapter(ILoggingServiceProxyProvider loggingServiceProvider, ILoggingConfiguration loggingConfiguration)
            : base(loggingConfiguration)
        {
            // Reset the internal logger to it's default state
            InternalLogger.IsEnabled = false;

            // Retrieve the properties from configuration
            RetrieveProperties(loggingConfiguration);

            // Create a LoggingService/LoggingQueue
            this.loggingServiceProvider = loggingServiceProvider;

            // RetrieveProperties must run before this, because setting BufferTime is what creates
            // the timer. Write calls it without a null check.
            if (!ResetLoggingService())
            {
                // Mark that the LoggingService is disabled.
                LoggingIsServiceDisabled = true;
            }

            // ResetLoggingService has already fetched a client. The provider is asked again only
            // when it returned none, and not after it threw, which would throw out of here.
            if (this.loggingServiceProvider != null && loggingService == null && !LoggingIsServiceDisabled)
            {
                loggingService = loggingServiceProvider.LoggingService;
            }
            // The queue is built over whatever client the provider returned. With no client, a
            // NullLoggingQueue stands in.
            loggingQueue = loggingService != null ? new LoggingQueue(loggingService, this) : (ILoggingQueue) new NullLoggingQueue();
        }

        #endregion

        #region ServiceCallCompleted event

        /// <summary>This event is fired when a batch of messages has completed</summary>
        public event ServiceCallCompletedEventHandler ServiceCallCompleted;


        /// <summary>
        /// Raises the <see cref="ServiceCallCompleted" /> event.
        /// </summary>
        protected virtual void OnServiceCallCompleted(ServiceCallCompletedEventArgs e)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot cause a null call.
            var handler = ServiceCallCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// Raises the <see cref="ServiceCallCompleted" /> event with the given message.
        /// </summary>
        /// <param name="lastMessage">The last message of the completed batch.</param>
        /// 
        public void FireServiceCallCompleted(string lastMessage)
        {
            OnServiceCallCompleted(new ServiceCallCompletedEventArgs(lastMessage));
        }

        #endregion

        /// <summary>
        /// LoggingConfigurationChanged event handler.
        /// </summary>
        /// 
        protected override void LoggingConfigurationChanged(object source, LoggingConfigurationChangedEventArgs e)
        {
            base.LoggingConfigurationChanged(source, e);

            var loggingConfiguration = source as ILoggingConfiguration;
            if (loggingConfiguration == null)
            {
                return; // <==== Exit
            }

            // Only property changes are re-read. Other change types are left to the base class.
            if (e.ChangeType.HasFlag(LoggingConfigurationChangeTypes.Properties))
            {
                RetrieveProperties(loggingConfiguration);
            }
        }


        /// <summary>
        /// Proxy to LoggingServiceProxyProvider.
        /// </summary>
        /// 
        public ILoggingServiceProxyProvider LoggingServiceProvider
        {
            get { return loggingServiceProvider; }
            set { loggingServiceProvider = value; }
        }


        /// <summary>
        /// Indicates whether the logging service has been disabled.
        /// </summary>
        public bool LoggingIsServiceDisabled { get; set; }

        /// <summary>Indicates whether created loggers also write to the debugger.</summary>
        public bool LogToDebugger { get; set; }

        /// <summary>Indicates whether created loggers use UTC time.</summary>
        public bool UseUtcTime { get; set; }


        /// <summary>
        /// Log level at or above which buffered log events are sent immediately.
        /// </summary>
        /// 
        public CommonLogLevel FlushLevel
        {
            get { return flushCommonLoggingLevel; }
            set
            {
                flushCommonLoggingLevel = value;
                // The service-level copy is kept in step, so FlushDueToLevel compares in the
                // service's own enum without converting each event.
                flushLoggingServiceLevel = flushCommonLoggingLevel.ToLoggingServiceLogLevel();
            }
        }

        /// <summary>
        /// Indicates whether a log event carrying an exception causes buffered log events to be sent.
        /// </summary>
        /// 
        public bool FlushOnException { get; set; }


        /// <summary>
        /// Maximum number of log events to store then send at once.
        /// </summary>
        public Int32 BufferSize { get; set; }


        /// <summary>
        /// Maximum time duration to store log events then send at once.
        /// </summary>
        /// <remarks>
        /// Setting to TimeSpan.MinValue, zero or TimeSpan.MaxValue indicates that the time span is "disabled".
        /// </remarks>
        public TimeSpan BufferTime
        {
            get { return bufferTime; }
            set
            {
                // The old timer is stopped and disposed before it is replaced, so an earlier
                // interval cannot fire OnTimer again.
                if (timer != null)
                {
                    timer.Disable();

                    var disposable = timer as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    timer = null;
                }

                // MinValue, zero and MaxValue mean "no time limit". NullTimer keeps the timer
                // calls in Write valid without a real timer.
                if (value != TimeSpan.MinValue && value != TimeSpan.FromMilliseconds(0) && value != TimeSpan.MaxValue)
                {
                    timer = new OneShotTimer(OnTimer, null, value);
                }
                else
                {
                    timer = new NullTimer();
                }

                bufferTime = value;
            }
        }

        private void RetrieveProperties(ILoggingConfiguration loggingConfiguration)
        {
            var properties = loggingConfiguration != null && loggingConfiguration.Properties != null
                                 ? loggingConfiguration.Properties
                                 : new Dictionary<string, string>();
            // LogLevel
            FlushLevel =
                (properties
                     .Where(kvp => kvp.Key.Equals("FlushLevel", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("Off")
                     .FirstOrDefault()
                     .ToLogLevel(CommonLogLevel.Off));

            // Buffering
            BufferSize =
                (properties
                     .Where(kvp => kvp.Key.Equals("BufferSize", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("0")
                     .FirstOrDefault()
                     .ToInt32(0));
            BufferTime =
                    (properties
                     .Where(kvp => kvp.Key.Equals("BufferTime", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("0")
                     .FirstOrDefault()
                     .ToTimeSpan(0));
            FlushOnException =
                (properties
                     .Where(kvp => kvp.Key.Equals("FlushOnException", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("true")
                     .FirstOrDefault()
                     .ToBoolean(true));

            // Behaviors
            LogToDebugger =
                (properties
                     .Where(kvp => kvp.Key.Equals("LogToDebugger", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("true")
                     .FirstOrDefault()
                     .ToBoolean(true));
            UseUtcTime =
                (properties
                     .Where(kvp => kvp.Key.Equals("UseUtcTime", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("false")
                     .FirstOrDefault()
                     .ToBoolean(false));
            // Any configuration change rewrites this flag, so a reload can turn the service back
            // on after a failed reset disabled it.
            LoggingIsServiceDisabled =
                (properties
                     .Where(kvp => kvp.Key.Equals("LoggingServiceDisabled", StringComparison.OrdinalIgnoreCase))
                     .Select(kvp => kvp.Value)
                     .DefaultIfEmpty("false")
                     .FirstOrDefault()
                     .ToBoolean(false));
        }


        /// <summary>Create a logger based on the given name.</summary>
        protected override ILog CreateLogger(string name)
        {
            var loggerLevel = GetLogLevel(name);
            // The logger is given the current UseUtcTime and LogToDebugger values. Loggers created
            // earlier keep the values they were given.
            var logger = new LoggerServiceLogger(name, loggerLevel, this, UseUtcTime, LogToDebugger);

            return logger;
        }


        /// <summary>Push out any buffered log events.</summary>
        public override void Flush()
        {
            Send();
        }


        /// <summary>Flush any buffered log events on shutdown.</summary>
        public override void Shutdown()
        {
            InternalLogger.Log(category, "Enter Shutdown");

            if (timer != null)
            {
                timer.Disable();
            }

            Send();

            // The queue is stopped before it is disposed. Swapping in a NullLoggingQueue keeps
            // later calls on loggingQueue valid.
            loggingQueue.Stop();
            ((IDisposable) loggingQueue).Dispose();
            loggingQueue = new NullLoggingQueue();

            ClearLoggingService();
            // Write checks this flag first, so events logged after shutdown are dropped.
            hasBeenShutDown = true;

            base.Shutdown();

            InternalLogger.Log(category, "Exit Shutdown");
        }


        /// <summary>Write to the logging service.</summary>
        public void Write(LogEvent le)
        {
            // The same lock guards the buffer in Send and OnTimer. Send takes it again from inside
            // this method, which is allowed because monitor locks are re-entrant.
            lock (logEvents)
            {
                if (hasBeenShutDown)
                {
                    return; //~~~~~~~~~~~~~~~~~~
                }

                if (LoggingIsServiceDisabled)
                {
                    return; //~~~~~~~~~~~~~~~~~~
                }

                if (disposed)
                {
                    return; //~~~~~~~~~~~~~~~~~~
                }

                if (loggingService == null)
                {
                    return; //~~~~~~~~~~~~~~~~~~
                }

                if (!VerifyLoggingService())
                {
                    // A Faulted or Closed WCF client cannot be reused, so a new one is fetched. If
                    // that throws, the service is disabled and later writes are dropped.
                    if (!ResetLoggingService())
                    {
                        // Mark that the LoggingService is disabled.
                        LoggingIsServiceDisabled = true;
                        return; //~~~~~~~~~~~~~~~~~~~
                    }

                    // Otherwise, if it was reset, continue on normally
                }


                DateTime currentTime = CurrentTimeGetter.UtcNow;

                logEvents.Add(le);
                // The checks short-circuit in order. With BufferSize 0 or less, every event is
                // sent at once and the time, level and exception tests never run. With BufferSize
                // 25, the 25th buffered event triggers the send.
                if (FlushDueToCount(logEvents.Count) || FlushDueToTimeframe(currentTime) || FlushDueToLevel(le.Level) ||
                    FlushDueToException(le))
                {
                    Send();
                }

                // If we're down to zero buffered log events, disable the timer
                if (logEvents.Count == 0)
                {
                    timer.Disable();
                }
                    // If we're just starting the log events buffer, enable the timer
                else if (logEvents.Count == 1)
                {
                    timer.Enable();
                }
            } // !lock
        }


        private bool FlushDueToCount(int count)
        {
            return BufferSize <= 0 || count >= BufferSize;
        }

        private bool FlushDueToLevel(LogLevel level)
        {
            // Off disables the level check, whatever level the event has.
            return flushLoggingServiceLevel != LogLevel.Off && level >= flushLoggingServiceLevel;
        }

        private bool FlushDueToTimeframe(DateTime time)
        {
            // This catches batches whose time has passed even when the timer callback has not run
            // yet.
            return time >= timer.NextEventTime;
        }

        private bool FlushDueToException(LogEvent le)
        {
            // An empty exception string counts as no exception.
            return FlushOnException && le.ExceptionString != null && le.ExceptionString.Length > 0;
        }

        /// <summary>
        /// Sends the collected log events since the last send.
        /// </summary>
        private void Send()
        {
            InternalLogger.Log(category, "Enter Send");

            // Checked before taking the lock, so a send that has not yet entered the lock returns
            // early after shutdown.
            if (hasBeenShutDown)
            {
                return; //~~~~~~~~
            }

            lock (logEvents)
            {
                if (logEvents.Count == 0)
                {
                    return; //~~~~~~~~
                }

                InternalLogger.Log(category, "Sending - Count = {0}", logEvents.Count);

                // Convert the list to a observable collection
                var carrier = new ObservableCollection<LogEvent>(logEvents);

                // Clear the collected log events
                logEvents.Clear();

                // logEvents is always locked before loggingQueueLocker, here and when Write calls
                // ResetLoggingService. Keep that order everywhere, or the two locks can deadlock.
                lock (loggingQueueLocker)
                {
                    loggingQueue.EnqueueLogEvents(carrier);
                }
            }

            InternalLogger.Log(category, "Exit Send");
        }


        /// <summary>
        /// Used as a poor mans timer for writing logging events.
        /// </summary>
        private void OnTimer(object state)
        {
            lock (logEvents)
            {
                // A timer tick that is already running can arrive after Dispose. Checking under
                // the lock keeps it from sending.
                if (disposed)
                {
                    return; //~~~~~~~~
                }

                // Send any collected log events
                if (logEvents.Count > 0)
                {
                    Send();
                }
            }
        }


        private bool VerifyLoggingService()
        {
            if (loggingService == null)
            {
                return false; //~~~~~~~~
            }

            return !(loggingService.State == CommunicationState.Faulted || loggingService.State == CommunicationState.Closed);
        }


        private bool ResetLoggingService()
        {
            try
            {
                lock (loggingQueueLocker)
                {
                    if (loggingQueue != null)
                    {
                        // Clear out the current queue
                        loggingQueue.Clear();
                        var disposable = loggingQueue as IDisposable;
                        disposable.Dispose();
                    }

                    loggingQueue = new NullLoggingQueue();

                    ClearLoggingService();

                    if (loggingServiceProvider == null)
                    {
                        loggingQueue = new NullLoggingQueue();
                    }
                    else
                    {
                        loggingService = loggingServiceProvider.LoggingService;
                        loggingQueue = loggingService != null ? new LoggingQueue(loggingService, this) : (ILoggingQueue) new NullLoggingQueue();
                    }

                    // This still returns true when there is no provider. Logging then goes to a
                    // NullLoggingQueue and the service is not marked disabled.
                    return true; //~~~~~~~~~~~~~~~~~~
                }
            }
            catch
            {
                // Do Nothing
            }

            // Reached only when the reset threw. Callers treat this as "disable the service".
            return false;
        }

        private void ClearLoggingService()
        {
            if (loggingService == null)
            {
                // Do nothing ~~~~~~~~~~~~~~~~
                return;
            }

            try
            {
                try
                {
                    // Only a faulted client is aborted, because Close on a faulted channel throws.
                    // A healthy client is only let go, not closed.
                    if (loggingService.State == CommunicationState.Faulted)
                    {
                        loggingService.Abort();
                    }
                }
                catch (CommunicationException)
                {
                    loggingService.Abort();
                }
                catch (TimeoutException)
                {
                    loggingService.Abort();
                }
                catch (Exception)
                {
                    loggingService.Abort();
                }
            }
            finally
            {
                // Clear out the variable no matter what
                loggingService = null;
            }
        }

        #region IDisposable

        /// <summary>
        /// Implements IDisposable.
        /// </summary>
        /// 
        public void Dispose()
        {
            // Disable the timer first
            if (timer != null)
            {
                // The timer is stopped even on a repeated Dispose, before the disposed check
                // returns.
                timer.Disable();
            }

            if (disposed)
            {
                return; //~~~~~~~~~~~~~~~~~
            }

            if (timer != null)
            {
                var disposable = timer as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                timer = null;
            }

            if (loggingQueue != null)
            {
                var disposable = loggingQueue as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                loggingQueue = new NullLoggingQueue();
            }

            ClearLoggingService();
            loggingService = null;

            disposed = true;
        }
        #endregion
    }
}
