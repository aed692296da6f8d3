/*
 * Tells which parts of a logging configuration changed. Because of Flags, one event can report
 * both, as Properties | Levels (value 3), while None (0) reports neither.
 */
using System;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>What part of a logging configuration changed.</summary>
    [Flags]
    public enum LoggingConfigurationChangeTypes
    {
        None = 0,
        Properties = 1,
        Levels = 2
    }

    public class LoggingConfigurationChangedEventArgs : EventArgs
    {
        public LoggingConfigurationChangedEventArgs(LoggingConfigurationChangeTypes changeType)
        {
            ChangeType = changeType;
        }

        public LoggingConfigurationChangeTypes ChangeType { get; private set; }
    }
}
