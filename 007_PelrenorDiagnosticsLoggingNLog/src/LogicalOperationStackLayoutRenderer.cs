using System.Diagnostics;
using System.Text;
using NLog;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    /// <summary>
    /// Writes the logical operation stack joined by "&gt;&gt;", starting from the top of the stack.
    /// </summary>
    [LayoutRenderer("LogicalOperationStack")]
    public class LogicalOperationStackLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.Append(string.Join(">>", Trace.CorrelationManager.LogicalOperationStack.ToArray()));
        }

        protected override int GetEstimatedBufferSize(LogEventInfo logEvent)
        {
            if (Trace.CorrelationManager.LogicalOperationStack.Count == 0)
            {
                return 0;
            }

            // Estimate is the stack depth times the length of the top entry, for example 3 entries
            // with a 10-character top give 30.
            return Trace.CorrelationManager.LogicalOperationStack.Count * Trace.CorrelationManager.LogicalOperationStack.Peek().ToString().Length;
        }
    }
}
