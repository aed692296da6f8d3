/*
 * Converts Common.Logging levels and LogEventData into NLog terms for NLogLogger. ShouldLog
 * answers whether a level is enabled on a given NLog logger. ToNLog maps each level to its NLog
 * counterpart. ToLogEventInfo uses ToNLog to build a full NLog event, carrying over the timestamp,
 * exception and properties.
 */
namespace Pelrenor.Diagnostics.Logging.Adapter.NLog {
    using System;
    using Common.Logging;
    using global::NLog;
    using Pelrenor.Diagnostics.Logging.LogEvent;
    using LogLevel = Common.Logging.LogLevel;

    internal static class NLogLoggerExtensions
    {
        #region Public Methods

        /// <summary>
        /// All is always enabled, and Off or any unlisted value never is, whatever the logger's
        /// configuration; the other levels defer to the matching Is*Enabled flag.
        /// </summary>
        public static bool ShouldLog(this Logger logger, LogLevel level)
        {
            switch (level)
            {
                case LogLevel.All:
                    return true;
                case LogLevel.Fatal:
                    return logger.IsFatalEnabled;
                case LogLevel.Error:
                    return logger.IsErrorEnabled;
                case LogLevel.Warn:
                    return logger.IsWarnEnabled;
                case LogLevel.Info:
                    return logger.IsInfoEnabled;
                case LogLevel.Debug:
                    return logger.IsDebugEnabled;
                case LogLevel.Trace:
                    return logger.IsTraceEnabled;
                case LogLevel.Off:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// All has no NLog equivalent and becomes Trace, the most verbose level, so an event at All
        /// is written wherever Trace is enabled; unlisted values fall to Off.
        /// </summary>
        public static global::NLog.LogLevel ToNLog(this LogLevel level)
        {
            switch (level)
            {
                case LogLevel.All:
                    return global::NLog.LogLevel.Trace;
                case LogLevel.Trace:
                    return global::NLog.LogLevel.Trace;
                case LogLevel.Debug:
                    return global::NLog.LogLevel.Debug;
                case LogLevel.Info:
                    return global::NLog.LogLevel.Info;
                case LogLevel.Warn:
                    return global::NLog.LogLevel.Warn;
                case LogLevel.Error:
                    return global::NLog.LogLevel.Error;
                case LogLevel.Fatal:
                    return global::NLog.LogLevel.Fatal;
                case LogLevel.Off:
                    return global::NLog.LogLevel.Off;
                default:
                    return global::NLog.LogLevel.Off;
            }
        }

        public static LogEventInfo ToLogEventInfo(this LogEventData data)
        {
            var eventInfo = new LogEventInfo(data.Level.ToNLog(), data.LoggerName, data.Message);
            // The timestamp is overwritten with the time carried in the data, so the event keeps
            // its recorded time rather than the moment of conversion.
            eventInfo.TimeStamp = data.DateTime;
            if (data.Exception != null)
                eventInfo.Exception = data.Exception;
            if (data.Properties != null && data.Properties.Count > 0)
            {
                foreach (var prop in data.Properties)
                {
                    // Properties.Add throws on a duplicate key, so the properties must have unique
                    // keys; an empty or null collection adds nothing.
                    eventInfo.Properties.Add(prop.Key, prop.Value);
                }
            }
            return eventInfo;
        }

        #endregion
    }
}
