/*
 * Maps an NLog level to a small severity number: levels are sorted once at initialization into a
 * dictionary, and each event looks up its level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("LogLevelOrdinal")]
    internal class LogLevelOrdinalLayoutRenderer : LayoutRenderer
    {
        /// <summary>
        /// Filled by InitializeLayoutRenderer, which must run before Append reads it.
        /// </summary>
        private IDictionary<LogLevel, int> ordinals;

        protected override void InitializeLayoutRenderer()
        {
            base.InitializeLayoutRenderer();
            // OrderBy uses LogLevel's own ordering, so Trace gets 0 and Fatal 5 whatever order
            // GetLogLevels yields them in.
            ordinals = GetLogLevels().OrderBy(level => level).Select((level, index) => new { Level = level, Ordinal = index }).ToDictionary(x => x.Level, x => x.Ordinal);
        }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            int ordinal;
            // Any level outside the six listed, such as LogLevel.Off, prints 99.
            if (!ordinals.TryGetValue(logEvent.Level, out ordinal))
            {
                ordinal = 99;
            }

            builder.Append(ordinal);
        }

        internal IEnumerable<LogLevel> GetLogLevels()
        {
            // These are "zero-based", with the last one being the most severe.
            yield return LogLevel.Trace;
            yield return LogLevel.Debug;
            yield return LogLevel.Info;
            yield return LogLevel.Warn;
            yield return LogLevel.Error;
            yield return LogLevel.Fatal;
        }
    }
}
