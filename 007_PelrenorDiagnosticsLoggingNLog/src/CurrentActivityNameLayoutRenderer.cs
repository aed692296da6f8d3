/*
 * Appends the current activity name from the correlation context as-is; StringBuilder.Append
 * writes nothing when that name is null.
 */
using System.Text;
using Pelrenor.Diagnostics.Logging.Context;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("CurrentActivityName")]
    internal class CurrentActivityNameLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.Append(CorrelationContext.Current.CurrentActivityName);
        }
    }
}
