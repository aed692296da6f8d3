namespace Pelrenor.Diagnostics.Logging.LogEvent
{
	/// <summary>
	/// A logger that takes a whole log event (time, level, properties) instead of a message.
	/// </summary>
	public interface ILogEvent
	{
		void LogEvent(LogEventData data);
	}
}
