using System;
using Common.Logging;
namespace Pelrenor.Diagnostics.Logging.Adapter
{
	/// <see cref="AbstractLogger"/>
	public class LoggingExerciserLogger : Common.Logging.Factory.AbstractLogger
	{
		/// <summary>
		/// Every level reports enabled so that each log call reaches WriteInternal.
		/// </summary>
		public override bool IsDebugEnabled { get { return true; } }
		public override bool IsErrorEnabled { get { return true; } }
		public override bool IsFatalEnabled { get { return true; } }
		public override bool IsInfoEnabled { get { return true; } }
		public override bool IsTraceEnabled { get { return true; } }
		public override bool IsWarnEnabled { get { return true; } }

		protected override void WriteInternal(Common.Logging.LogLevel level, object message, Exception exception)
		{
			// Only forces the message to be formatted and then drops it, so formatting code is
			// exercised without output. A null message has nothing to format.
			if (message != null) message.ToString();
		}
	} // class LoggingExerciserLogger
}
