/*
 * Turns log calls into LogEvents and passes them to an ILogTarget. The constructor fixes the
 * logger's name, threshold, target and two switches, and every Is...Enabled property tests that
 * threshold through IsEnabled. WriteInternal reads the time, machine, process, thread, identity
 * and CorrelationContext values on the calling thread. It can also echo the message to a debugger,
 * then writes the event. The threshold cannot change after construction.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using Common.Logging.Factory;
using Pelrenor.Diagnostics.Logging.Context;
using CommonLogLevel = Common.Logging.LogLevel;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    using Pelrenor.Diagnostics.Logging.Services.Proxies;

    /// <summary>
    /// Turns each log call at or above its level into a LogEvent with the caller's machine,
    /// process, thread and identity details and the correlation values of CorrelationContext at
    /// the time of the call, and writes it to its target.
    /// </summary>
    public class LoggerServiceLogger : AbstractLogger
    {
        private readonly string name;
        private readonly CommonLogLevel level;
        private readonly ILogTarget target;
        /// <summary>
        /// When false, event times are converted from UTC to the machine's local time.
        /// </summary>
        private readonly bool useUtcTime;
        /// <summary>
        /// When true, messages are also sent to an attached debugger.
        /// </summary>
        private readonly bool logToDebugger;

        public LoggerServiceLogger(string name, CommonLogLevel level, ILogTarget target, bool useUtcTime, bool logToDebugger)
        {
            this.name = name;
            this.level = level;
            this.target = target;
            this.useUtcTime = useUtcTime;
            this.logToDebugger = logToDebugger;
        }

        public override bool IsTraceEnabled { get { return IsEnabled(CommonLogLevel.Trace); } }
        public override bool IsDebugEnabled { get { return IsEnabled(CommonLogLevel.Debug); } }
        public override bool IsInfoEnabled { get { return IsEnabled(CommonLogLevel.Info); } }
        public override bool IsWarnEnabled { get { return IsEnabled(CommonLogLevel.Warn); } }
        public override bool IsErrorEnabled { get { return IsEnabled(CommonLogLevel.Error); } }
        public override bool IsFatalEnabled { get { return IsEnabled(CommonLogLevel.Fatal); } }

        /// <summary>
        /// Off disables every level; otherwise the message level must be at least the threshold.
        /// With threshold Info, Debug fails and Warn passes; with All, every level passes.
        /// </summary>
        private bool IsEnabled(CommonLogLevel messageLevel)
        {
            return level != CommonLogLevel.Off && messageLevel >= level;
        }

        protected override void WriteInternal(CommonLogLevel messageLevel, object message, Exception exception)
        {
            // The time is always read in UTC and converted afterwards, so only useUtcTime decides
            // the time zone.
            var now = CurrentTimeGetter.UtcNow;
            var thread = Thread.CurrentThread;
            var process = Process.GetCurrentProcess();
            // The context is read at call time, so the event carries the correlation values in
            // force for this call.
            var context = CorrelationContext.Current;
            var le = new LogEvent
            {
                DateTime = useUtcTime ? now : now.ToLocalTime(),
                Level = messageLevel.ToLoggingServiceLogLevel(),
                LoggerName = name,
                Message = message == null ? null : message.ToString(),
                ExceptionString = exception == null ? null : exception.ToString(),
                MachineName = Environment.MachineName,
                AppDomainName = AppDomain.CurrentDomain.FriendlyName,
                ProcessId = process.Id.ToString(),
                ProcessName = process.ProcessName,
                ManagedThreadId = thread.ManagedThreadId.ToString(),
                ManagedThreadName = thread.Name,
#pragma warning disable 618
                Win32ThreadId = AppDomain.GetCurrentThreadId().ToString(),
#pragma warning restore 618
                PrincipalName = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity.Name,
                WindowsIdentityName = WindowsIdentity.GetCurrent().Name,
                ActivityId = System.Diagnostics.Trace.CorrelationManager.ActivityId,
                ApplicationName = context.ApplicationName,
                ApplicationId = context.ApplicationInstance,
                CurrentActivityName = context.CurrentActivityName,
                CurrentActivityId = context.CurrentActivityId,
                ParentActivityName = context.ParentActivityName,
                ParentActivityId = context.ParentActivityId
            };

            // Debugger.IsLogging is true only while an attached debugger is logging. The level's
            // enum value becomes the debugger's level number and the logger name its category; a
            // null message sends just the line break.
            if (logToDebugger && Debugger.IsLogging())
            {
                Debugger.Log((int)messageLevel, name, le.Message + Environment.NewLine);
            }

            target.Write(le);
        }
    }
}
