/*
 * Adapts an NLog Logger to Common.Logging's AbstractLogger and also accepts prebuilt LogEventData
 * through ILogEvent. Level checks forward straight to the wrapped logger. WriteInternal maps the
 * level and wraps the message in an NLog event. LogEvent filters by level first and then converts
 * the data with the extension methods. Both paths pass declaringType to Logger.Log.
 */
namespace Pelrenor.Diagnostics.Logging.Adapter.NLog {
    using System;
    using Common.Logging;
    using Common.Logging.Factory;
    using global::NLog;
    using Pelrenor.Diagnostics.Logging.LogEvent;

    public class NLogLogger : AbstractLogger, ILogEvent
    {
        #region Fields

        /// <summary>
        /// NLog uses the type given to Log to locate the caller's stack frame above the wrapper
        /// when it resolves call-site information.
        /// </summary>
        private static readonly Type declaringType = typeof(AbstractLogger);
        private readonly Logger _logger;

        #endregion


        #region Constructors and Destructors

        /// <summary>
        /// The factory adapter builds these; the logger must be non-null because every member
        /// dereferences it.
        /// </summary>
        protected internal NLogLogger(Logger logger)
        {
            this._logger = logger;
        }

        #endregion


        #region Properties

        public override bool IsTraceEnabled
        {
            get
            {
                return this._logger.IsTraceEnabled;
            }
        }

        public override bool IsDebugEnabled
        {
            get
            {
                return this._logger.IsDebugEnabled;
            }
        }

        public override bool IsInfoEnabled
        {
            get
            {
                return this._logger.IsInfoEnabled;
            }
        }

        public override bool IsWarnEnabled
        {
            get
            {
                return this._logger.IsWarnEnabled;
            }
        }

        public override bool IsErrorEnabled
        {
            get
            {
                return this._logger.IsErrorEnabled;
            }
        }

        public override bool IsFatalEnabled
        {
            get
            {
                return this._logger.IsFatalEnabled;
            }
        }

        #endregion


        #region Public Methods

        protected override void WriteInternal(Common.Logging.LogLevel logLevel, object message, Exception exception)
        {
            global::NLog.LogLevel mappedLogLevel = NLogLoggerExtensions.ToNLog(logLevel);
            // The message is passed as the sole argument to the fixed "{0}" format, so braces in
            // its text are not read as placeholders.
            var eventInfo = new LogEventInfo(
                mappedLogLevel, this._logger.Name, null, "{0}", new object[] { message }, exception);
            this._logger.Log(declaringType, eventInfo);
        }

        public void LogEvent(Pelrenor.Diagnostics.Logging.LogEvent.LogEventData data)
        {
            // Levels Off and unknown values fail ShouldLog, so no event is converted or built for
            // them.
            if (_logger.ShouldLog(data.Level))
            {
                var eventInfo = data.ToLogEventInfo();
                _logger.Log(declaringType, eventInfo);
            }
        }
        #endregion
    }
}
