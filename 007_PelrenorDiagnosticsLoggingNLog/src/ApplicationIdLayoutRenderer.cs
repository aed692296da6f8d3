/*
 * A shared base stores a checked GUID format letter for GUID-valued renderers, and one subclass
 * prints the correlation context's application instance GUID with it.
 */
using System.ComponentModel;
using System.Text;
using Pelrenor.Diagnostics.Logging.Context;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    public abstract class GuidValueLayoutRendererBase : LayoutRenderer
    {
        private int estimatedSize;
        private string format;

        public GuidValueLayoutRendererBase()
        {
            // Set to 36, the length of Guid.Empty in its default D form.
            estimatedSize = System.Guid.Empty.ToString().Length;
            Format = "D";
        }

        [DefaultValue("D")]
        public string Format
        {
            get { return format; }
            set
            {
                // Input is upper-cased so "b" and "B" both select the braced form; any letter
                // other than N, D, B, P or X falls back to "D".
                var upperValue = value.ToUpperInvariant();
                switch (upperValue)
                {
                    case "N":
                    case "D":
                    case "B":
                    case "P":
                    case "X":
                        format = upperValue;
                        break;
                    default:
                        format = "D";
                        break;
                }
            }
        }
    }

    [LayoutRenderer("ApplicationId")]
    public class ApplicationIdLayoutRenderer : GuidValueLayoutRendererBase
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // Format goes straight to Guid.ToString, so only the accepted letters reach it.
            var valueString = CorrelationContext.Current.ApplicationInstance.ToString(Format);
            builder.Append(valueString);
        }
    }
}
