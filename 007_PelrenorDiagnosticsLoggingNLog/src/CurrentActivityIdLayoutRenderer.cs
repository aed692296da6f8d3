/*
 * Renders the current activity GUID from the correlation context, formatted with the base class's
 * checked Format letter such as D or N.
 */
using System.Text;
using Pelrenor.Diagnostics.Logging.Context;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("CurrentActivityId")]
    public class CurrentActivityIdLayoutRenderer : GuidValueLayoutRendererBase
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            var valueString = CorrelationContext.Current.CurrentActivityId.ToString(Format);
            builder.Append(valueString);
        }
    }
}
