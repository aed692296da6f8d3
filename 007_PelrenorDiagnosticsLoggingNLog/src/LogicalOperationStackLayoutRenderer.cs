/*
 * Renders Trace.CorrelationManager's logical operation stack as one string, entries joined by ">>"
 * in the order ToArray returns them, top first.
 */
using System.Diagnostics;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("LogicalOperationStack")]
    public class LogicalOperationStackLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.Append(string.Join(">>", Trace.CorrelationManager.LogicalOperationStack.ToArray()));
        }
    }
}
