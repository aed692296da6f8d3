/*
 * Writes the correlation manager's current activity ID into log4net pattern layout output when a
 * logging event is formatted.
 */
namespace Pelrenor.Diagnostics.Logging.Log4Net
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using log4net.Core;
    using log4net.Layout.Pattern;

    public class ActivityIdLayoutConverter : PatternLayoutConverter
    {
        protected override void Convert(TextWriter writer, LoggingEvent loggingEvent)
        {
            // Reads the ID from the context where rendering runs and writes it in Guid's default
            // hyphenated format.
            writer.Write(Trace.CorrelationManager.ActivityId.ToString());
        }
    }
}
