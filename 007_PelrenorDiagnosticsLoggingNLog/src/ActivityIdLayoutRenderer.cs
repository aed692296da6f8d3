/*
 * Renders the ambient Trace.CorrelationManager activity GUID in the inherited Format.
 */
using System.Diagnostics;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("ActivityId")]
    public class ActivityIdLayoutRenderer : GuidValueLayoutRendererBase
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // Format always holds an upper-case GUID format letter checked by the base setter.
            var valueString = Trace.CorrelationManager.ActivityId.ToString(Format);
            builder.Append(valueString);
        }
    }
}
