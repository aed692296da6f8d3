/*
 * Renders each event's timestamp converted to UTC, formatted with a configurable .NET date format
 * string and culture.
 */
using System.Globalization;
using System.Text;
using NLog;
using NLog.LayoutRenderers;
using NLog.Config;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("UtcDate")]
    internal class UtcDateLayoutRenderer : LayoutRenderer
    {
        /// <summary>
        /// Defaults are general date-time "G" in invariant culture, so output does not depend on
        /// the machine's locale.
        /// </summary>
        public UtcDateLayoutRenderer()
        {
            Format = "G";
            Culture = CultureInfo.InvariantCulture;
        }

        public CultureInfo Culture { get; set; }

        [DefaultParameter]
        public string Format { get; set; }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.Append(logEvent.TimeStamp.ToUniversalTime().ToString(Format, Culture));
        }
    }
}
