/*
 * Renders the parent activity GUID from the correlation context, using the base class Format
 * letter; unknown letters were already turned into "D".
 */
using System.Text;
using Pelrenor.Diagnostics.Logging.Context;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("ParentActivityId")]
    public class ParentActivityIdLayoutRenderer : GuidValueLayoutRendererBase
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            var valueString = CorrelationContext.Current.ParentActivityId.ToString(Format);
            builder.Append(valueString);
        }
    }
}
