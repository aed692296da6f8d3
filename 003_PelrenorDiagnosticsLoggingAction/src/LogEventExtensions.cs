/*
 * Turns the service's serializable log events into Common.Logging data that appenders can consume.
 * ToLogEventData builds a LogEventData from the event's timestamp, level and message, using
 * ToCommonLoggingLevel to translate the level. It then adds the event's correlation fields under
 * the CorrelationContext slot keys and its diagnostic fields under "LoggingService." keys.
 * IsLoggerNamePopulated lets a caller choose a fallback logger name before converting. Format
 * writes the same kind of data as readable text for inspection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Common.Logging;
using Pelrenor.Diagnostics.Logging.Context;

namespace Pelrenor.Diagnostics.Logging.Action {
    /// <summary>
    /// Extension methods for LogEvents
    /// </summary>
    public static class LogEventExtensions {
        /// <summary>
        /// Returns true when the loggerName field is not null, empty, or whitespace.
        /// </summary>
        /// <param name="logEvent">The log event.</param>
        /// <returns>True when the loggerName field is not null, empty, or whitespace; false otherwise.</returns>
        public static bool IsLoggerNamePopulated(this Services.Contracts.LogEvent logEvent) {
            // IsNullOrWhiteSpace treats a name such as "   " as not populated. In LoggingAction
            // that case falls back to a fixed logger name.
            return !string.IsNullOrWhiteSpace(logEvent.LoggerName);
        }

        /// <summary>
        /// Converts a Contracts.LogEvent to a LogEventData
        /// </summary>
        /// <param name="logEvent">The log event.</param>
        /// <param name="loggerName">The logger name.</param>
        /// <returns>A LogEventData</returns>
        public static Pelrenor.Diagnostics.Logging.LogEvent.LogEventData ToLogEventData(this Services.Contracts.LogEvent logEvent, string loggerName) {
            // The logger name comes from the caller rather than from logEvent.LoggerName, so a
            // fallback name can be used. The exception argument is null; exception text travels
            // only as the LoggingService.ExceptionString property added below.
            var logData = new Pelrenor.Diagnostics.Logging.LogEvent.LogEventData(
                logEvent.DateTime,
                logEvent.Level.ToCommonLoggingLevel(),
                loggerName,
                logEvent.Message,
                null,
                logEvent.Properties);
           
            // Name fields are skipped only when null or empty, so a whitespace-only name is still
            // added. The LoggingService fields below use the stricter IsNullOrWhiteSpace check.
            if (!string.IsNullOrEmpty(logEvent.ApplicationName))
            {
                logData.Properties.Add(CorrelationContext.ApplicationNameSlot, logEvent.ApplicationName);
            }
           
            // Ids are added unconditionally as their ToString text. Every event therefore carries
            // application, current-activity and parent-activity ids, even when the matching names
            // were skipped.
            logData.Properties.Add(CorrelationContext.ApplicationIdSlot, logEvent.ApplicationId.ToString());
        
            if (!string.IsNullOrEmpty(logEvent.CurrentActivityName))
            {
                logData.Properties.Add(CorrelationContext.CurrentActivityNameSlot, logEvent.CurrentActivityName);
            }
         
            logData.Properties.Add(CorrelationContext.CurrentActivityIdSlot, logEvent.CurrentActivityId.ToString());
          
            if (!string.IsNullOrEmpty(logEvent.ParentActivityName))
            {
                logData.Properties.Add(CorrelationContext.ParentActivityNameSlot, logEvent.ParentActivityName);
            }
            logData.Properties.Add(CorrelationContext.ParentActivityIdSlot, logEvent.ParentActivityId.ToString());
            
            // ActivityId and EventId are always written. Each remaining diagnostic field is added
            // only when it holds non-whitespace text, so appenders see a key only when there is a
            // value behind it.
            logData.Properties.Add("LoggingService.ActivityId", logEvent.ActivityId.ToString());
            if (!string.IsNullOrWhiteSpace(logEvent.AppDomainName)) {
                logData.Properties.Add("LoggingService.AppDomainName", logEvent.AppDomainName);
            }
            logData.Properties.Add("LoggingService.EventId", logEvent.EventId.ToString());
            if (!string.IsNullOrWhiteSpace(logEvent.ExceptionString)) {
                logData.Properties.Add("LoggingService.ExceptionString", logEvent.ExceptionString);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.MachineName)) {
                logData.Properties.Add("LoggingService.MachineName", logEvent.MachineName);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.ManagedThreadId)) {
                logData.Properties.Add("LoggingService.ManagedThreadId", logEvent.ManagedThreadId);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.ManagedThreadName)) {
                logData.Properties.Add("LoggingService.ManagedThreadName", logEvent.ManagedThreadName);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.PrincipalName)) {
                logData.Properties.Add("LoggingService.PrincipalName", logEvent.PrincipalName);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.ProcessId)) {
                logData.Properties.Add("LoggingService.ProcessId", logEvent.ProcessId);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.ProcessName)) {
                logData.Properties.Add("LoggingService.ProcessName", logEvent.ProcessName);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.Win32ThreadId)) {
                logData.Properties.Add("LoggingService.Win32ThreadId", logEvent.Win32ThreadId);
            }
            if (!string.IsNullOrWhiteSpace(logEvent.WindowsIdentityName)) {
                logData.Properties.Add("LoggingService.WindowsIdentityName", logEvent.WindowsIdentityName);
            }
            return logData;
        }

        /// <summary>
        /// Converts a ContractsLogLevel enum value to LogLevel.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns>A LogLevel</returns>
        public static LogLevel ToCommonLoggingLevel(this Services.Contracts.LogLevel level) {
            // Each contract level maps to the Common.Logging level of the same name.
            switch (level) {
                case Services.Contracts.LogLevel.All: return LogLevel.All;
                case Services.Contracts.LogLevel.Trace: return LogLevel.Trace;
                case Services.Contracts.LogLevel.Debug: return LogLevel.Debug;
                case Services.Contracts.LogLevel.Info: return LogLevel.Info;
                case Services.Contracts.LogLevel.Warn: return LogLevel.Warn;
                case Services.Contracts.LogLevel.Error: return LogLevel.Error;
                case Services.Contracts.LogLevel.Fatal: return LogLevel.Fatal;
            }
            // Any value not matched above, such as a number cast to the enum outside its named
            // members, maps to Off rather than throwing.
            return LogLevel.Off;
        }

        /// <summary>
        /// Returns a formatted string containing the log event's properties.
        /// </summary>
        /// <param name="le">The LogEvent to log.</param>
        /// <returns>A formatted string representing the LogEvent.</returns>
        [ExcludeFromCodeCoverage]
        public static string Format(this Services.Contracts.LogEvent le) {
            // Builds a block framed by asterisk lines. Field lines end with "\n", while AppendLine
            // ends lines with Environment.NewLine, so line endings can be mixed in the output.
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("***********************");
            builder.AppendFormat("DateTime:            {0}\n", le.DateTime);
            builder.AppendFormat("Logger:              {0}\n", le.LoggerName);
            builder.AppendFormat("Level:               {0}\n", le.Level);
            builder.AppendFormat("Machine Name:        {0}\n", le.MachineName);
            builder.AppendFormat("AppDomain:           {0}\n", le.AppDomainName);
            builder.AppendFormat("Process Id:          {0}\n", le.ProcessId);
            builder.AppendFormat("Process Name:        {0}\n", le.ProcessName);
            builder.AppendFormat("Managed Thread Id:   {0}\n", le.ManagedThreadId);
            builder.AppendFormat("Managed Thread Name: {0}\n", le.ManagedThreadName);
            builder.AppendFormat("Principal:           {0}\n", le.PrincipalName);
            builder.AppendFormat("Windows Identity:    {0}\n", le.WindowsIdentityName);
            builder.AppendFormat("Message:             {0}\n", le.Message);
            
            // A null property collection produces a marker line instead of a count, so formatting
            // does not fail on it.
            if(null != le.Properties) {
                builder.AppendFormat("Properties.Count:  {0}\n", le.Properties.Count);
                foreach(KeyValuePair<string, string> kvp in le.Properties) {
                    builder.AppendFormat("{0}:             {1}\n", kvp.Key, kvp.Value);
                }
            } else {
                builder.AppendLine("Properties == null\n");
            }

            builder.AppendLine("***********************");

            return builder.ToString();
        }
    }
}
