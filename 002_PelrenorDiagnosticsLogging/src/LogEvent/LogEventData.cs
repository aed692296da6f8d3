using System;
using System.Collections.Generic;

namespace Pelrenor.Diagnostics.Logging.LogEvent
{
	/// <summary>
	/// The data of one log event as handed to an <see cref="ILogEvent"/> logger.
	/// </summary>
	public class LogEventData
	{
		/// <summary>
		/// The properties are copied, so keys added here do not change the caller's collection;
		/// null properties give an empty collection.
		/// </summary>
		public LogEventData(DateTime dateTime, Common.Logging.LogLevel level, string loggerName, string message, Exception exception, IDictionary<string, string> properties)
		{
			DateTime = dateTime;
			Level = level;
			LoggerName = loggerName;
			Message = message;
			Exception = exception;
			Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
		}

		public DateTime DateTime { get; private set; }
		public Common.Logging.LogLevel Level { get; private set; }
		public string LoggerName { get; private set; }
		public string Message { get; private set; }
		public Exception Exception { get; private set; }
		public IDictionary<string, string> Properties { get; private set; }
	}
}
