/*
 * Checks the log4net pattern converters that write the trace activity id and call context slots,
 * by formatting one event through a PatternLayout.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Messaging;
using log4net.Core;
using log4net.Layout;
using Pelrenor.Diagnostics.Logging.Context;
using Pelrenor.Diagnostics.Logging.Log4Net;
using Xunit;

namespace Logging.Tests
{
    public class PatternConverterTests
    {
        [Fact]
        public void ConvertersWriteActivityIdAndCallContextSlots()
        {
            Guid id = Guid.NewGuid();
            Trace.CorrelationManager.ActivityId = id;
            CallContext.SetData("plain", "p");
            using (CorrelationContext.Current.StartActivity("Job"))
            {
                var layout = new PatternLayout();
                // Converters are registered by name before ConversionPattern is set, and
                // ActivateOptions must run before Format so that the pattern gets parsed.
                layout.AddConverter("activityid", typeof(ActivityIdLayoutConverter));
                layout.AddConverter("cc", typeof(CallContextLayoutConverter));
                layout.AddConverter("lcc", typeof(LogicalCallContextLayoutConverter));
                // The expected fields are the activity id, "p" from the plain slot, the activity
                // name from the logical slot that StartActivity fills, and empty text both for a
                // missing slot and for %lcc with no key.
                layout.ConversionPattern = "%activityid|%cc{plain}|%lcc{" + CorrelationContext.CurrentActivityNameSlot + "}|%cc{missing}|%lcc";
                layout.ActivateOptions();
                var writer = new StringWriter();
                layout.Format(writer, new LoggingEvent(new LoggingEventData { Message = "m", TimeStampUtc = DateTime.UtcNow }));
                Assert.Equal(id + "|p|Job||", writer.ToString());
            }
            // The slot and the activity id are cleared so they don't carry into other tests on
            // this thread.
            CallContext.FreeNamedDataSlot("plain");
            Trace.CorrelationManager.ActivityId = Guid.Empty;
        }
    }
}
