/*
 * Subclasses supply CreateLogger. GetLogger calls it only when the name is not cached, and does so
 * under a lock on the cache, so concurrent callers of one name share one instance. The constructor
 * subscribes to the configuration's change event, and a change flagged as Levels empties the
 * cache, so loggers are created again afterwards. Without a configuration nothing is subscribed
 * and GetLogLevel gives LogLevel.All for every name.
 */
using System;
using System.Collections.Generic;
using Common.Logging;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>
    /// A Common.Logging adapter whose logger levels come from an <see cref="ILoggingConfiguration"/>
    /// by the logger name's dotted prefixes ("A.B.C", then "A.B", then "A", then the root level).
    /// Loggers are cached by name; a change of levels empties the cache.
    /// </summary>
    public abstract class AbstractHierarchicalLoggerFactoryAdapter : ILoggerFactoryAdapter
    {
        private readonly Dictionary<string, ILog> loggers = new Dictionary<string, ILog>();
        private readonly ILoggingConfiguration loggingConfiguration;

        protected AbstractHierarchicalLoggerFactoryAdapter(ILoggingConfiguration loggingConfiguration)
        {
            this.loggingConfiguration = loggingConfiguration;
            if (loggingConfiguration != null)
            {
                loggingConfiguration.LoggingConfigurationChanged += LoggingConfigurationChanged;
            }
        }

        protected virtual void LoggingConfigurationChanged(object source, LoggingConfigurationChangedEventArgs e)
        {
            // Changes that do not carry the Levels flag keep the cached loggers.
            if (e.ChangeType.HasFlag(LoggingConfigurationChangeTypes.Levels))
            {
                lock (loggers)
                {
                    loggers.Clear();
                }
            }
        }

        public LogLevel GetLogLevel(string name)
        {
            if (loggingConfiguration == null)
            {
                return LogLevel.All;
            }

            // A null Levels map counts as empty, so only the root level applies.
            var levels = loggingConfiguration.Levels ?? new Dictionary<string, LogLevel>();
            // For "A.B.C" the loop tries "A.B.C", "A.B", then "A"; for "A" LastIndexOf gives -1,
            // Max makes it 0, the empty prefix ends the loop, and RootLevel is returned. A null or
            // empty name skips the loop. Keys must match whole prefixes, so "A.Bx" never matches
            // the key "A.B".
            for (string prefix = name ?? string.Empty; prefix.Length > 0; prefix = prefix.Substring(0, Math.Max(prefix.LastIndexOf('.'), 0)))
            {
                LogLevel level;
                if (levels.TryGetValue(prefix, out level))
                {
                    return level;
                }
            }
            return loggingConfiguration.RootLevel;
        }

        public ILog GetLogger(Type type)
        {
            return GetLogger(type.FullName);
        }

        public ILog GetLogger(string name)
        {
            lock (loggers)
            {
                ILog logger;
                if (!loggers.TryGetValue(name, out logger))
                {
                    // CreateLogger runs while the lock is held, so a slow CreateLogger holds up
                    // every other GetLogger call.
                    logger = CreateLogger(name);
                    loggers[name] = logger;
                }
                return logger;
            }
        }

        protected abstract ILog CreateLogger(string name);

        /// <summary>
        /// Flush and Shutdown do nothing here; subclasses that buffer or hold resources override
        /// them.
        /// </summary>
        public virtual void Flush()
        {
        }

        public virtual void Shutdown()
        {
        }
    }
}
