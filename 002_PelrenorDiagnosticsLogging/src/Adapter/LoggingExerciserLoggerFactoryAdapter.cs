/*
 * Gives out one shared LoggingExerciserLogger for every name or type requested, while Flush and
 * Shutdown do nothing.
 */
using System;
using Common.Logging;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
	/// <see cref="AbstractLogger"/>
	public class LoggingExerciserLoggerFactoryAdapter : ILoggerFactoryAdapter
	{
		/// <summary>
		/// Static, so every adapter instance and every caller gets this same logger.
		/// </summary>
		private static readonly ILog logger = new LoggingExerciserLogger();

		public LoggingExerciserLoggerFactoryAdapter()
		{ }

		public void Flush() {}
		public ILog GetLogger(string name) { return logger; }
		public ILog GetLogger(Type type) { return logger; }
		public void Shutdown() { }
	} // class LoggingExerciserLoggerFactoryAdapter
}
