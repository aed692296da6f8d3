using Common.Logging;
using Pelrenor.Diagnostics.Logging.LogEvent;
using Pelrenor.Diagnostics.Logging.Services.Contracts;
using System;
using System.Diagnostics;
using System.Linq;
using Pelrenor.Diagnostics.Logging.Context;

namespace Pelrenor.Diagnostics.Logging.Action {
    /// <summary>
    /// Responsible for converting LogEvents into Common.Logging events and calling appenders.
    /// Sets the correlation context.
    /// </summary>
    public class LoggingAction : ILoggingService
    {
        /// <summary>
        /// Creates a new instance of a LoggingAction
        /// </summary>
        public LoggingAction() {
        }

        /// <summary>
        /// Converts from an array of Services.Contracts.LogEvents, a serializable
        /// type, to log event data to write to appenders.
        /// </summary>
        /// <param name="les">Array of Services.Contracts.LogEvents to write to appenders</param>
        public void LogEvents(Services.Contracts.LogEvent[] les) {
            // A null batch is refused, while an empty array simply writes nothing.
            if(null == les) {
                throw new ArgumentNullException();
            }
            
            // Records are written one at a time in array order, and the first failure stops the
            // rest of the batch.
            foreach(Services.Contracts.LogEvent le in les) {
                ConvertAndLog(le);
            }
     
        }

        private void ConvertAndLog(Services.Contracts.LogEvent logEvent) {
            // A record with this exact message makes the whole batch fail with a general
            // exception; records earlier in the batch have already been written and later ones are
            // skipped.
            if(null != logEvent && logEvent.Message == "___ForceUnknownException___") {
                throw new Exception("___ForceUnknownException___");
            }

            // A null record has nothing to write and is skipped, so the rest of the batch is still
            // written.
            if (null == logEvent) {
                return;
            }

            
            // A null, empty or whitespace logger name falls back to a fixed name, so such records
            // still reach a logger instead of failing in GetLogger.
            var loggerName = logEvent.IsLoggerNamePopulated()
                                 ? logEvent.LoggerName
                                 : "Pelrenor.Diagnostics.Logging.Services.LoggerNameNotPopulated";

            var logger = LogManager.GetLogger(loggerName);

           //if logger is custom logger, it needs application name and instance in its properties
            var logEv = logger as ILogEvent;
            if (null != logEv)
            {
                // The context is filled only for the duration of this one call, and the using
                // block clears it even if the write throws.
                using (CorrelationContextProperties dummy = new CorrelationContextProperties(logEvent))
                {
                    logEv.LogEvent(logEvent.ToLogEventData(loggerName));
                }
                
                // Returning here keeps the record from also being written again through the plain
                // severity switch below.
                return;
            }
           
            // Ordinary loggers receive only the message text; timestamps, properties, exception
            // text and correlation details are dropped on this path.
            switch (logEvent.Level) {
                case Services.Contracts.LogLevel.Fatal: 
                    logger.Fatal(logEvent.Message);
                    break;
                case Services.Contracts.LogLevel.Error:
                    logger.Error(logEvent.Message);
                    break;
                case Services.Contracts.LogLevel.Warn:
                    logger.Warn(logEvent.Message);
                    break;
                case Services.Contracts.LogLevel.Info:
                    logger.Info(logEvent.Message);
                    break;
                case Services.Contracts.LogLevel.Debug:
                    logger.Debug(logEvent.Message);
                    break;
                case Services.Contracts.LogLevel.Trace:
                    logger.Trace(logEvent.Message);
                    break;
                // All, and any value outside the known levels, writes nothing on this path.
                case Services.Contracts.LogLevel.All:
                default:
                    break;
            } // End switch
        }
    }
}
