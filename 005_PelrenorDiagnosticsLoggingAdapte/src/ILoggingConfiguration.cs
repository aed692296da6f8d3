using System;
using System.Collections.Generic;
using Common.Logging;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>
    /// The settings and logger levels of a hierarchical logger factory adapter.
    /// </summary>
    public interface ILoggingConfiguration
    {
        /// <summary>Adapter settings by name (FlushLevel, BufferSize, BufferTime, ...).</summary>
        IDictionary<string, string> Properties { get; }

        /// <summary>Levels by logger name or dotted name prefix.</summary>
        IDictionary<string, LogLevel> Levels { get; }

        /// <summary>The level of loggers that no entry of Levels covers.</summary>
        LogLevel RootLevel { get; }

        /// <summary>Raised when the properties or the levels change.</summary>
        event EventHandler<LoggingConfigurationChangedEventArgs> LoggingConfigurationChanged;
    }
}
