/*
 * Renders NLog layouts, built from text, against log events to check the custom layout renderers.
 * It covers the correlation values and their Guid formats, the trace activity id with the logical
 * operation stack, and per-event values such as the level ordinal, UTC time, application domain
 * name and exception chain.
 */
using System;
using System.Diagnostics;
using NLog;
using NLog.Layouts;
using Pelrenor.Diagnostics.Logging.Context;
using Xunit;

namespace Logging.Tests
{
    /// <summary>
    /// The renderers are registered by NLog.test.config's extensions element.
    /// </summary>
    public class LayoutRendererTests
    {
        /// <summary>
        /// xUnit calls the constructor before every test, so each test starts with NLog configured
        /// from the test config.
        /// </summary>
        public LayoutRendererTests() { Setup.NLogAdapter(); }

        private static string Render(string layout, LogEventInfo e)
        {
            // The layout text is parsed on every call, so each renderer is checked by the name a
            // config file would use.
            return new SimpleLayout(layout).Render(e);
        }

        [Fact]
        public void CorrelationRenderersWriteTheCurrentContext()
        {
            Guid app = Guid.NewGuid(), outer = Guid.NewGuid(), inner = Guid.NewGuid();
            var ctx = CorrelationContext.Current;
            ctx.ApplicationName = "App";
            ctx.ApplicationInstance = app;
            using (ctx.StartActivity(outer, "Outer"))
            using (ctx.StartActivity(inner, "Inner"))
            {
                // Format options map onto Guid.ToString: format=n gives the 32-digit form,
                // format=B gives the braced form, and no option gives the default hyphenated form
                // that string concatenation also uses.
                Assert.Equal("App|" + app.ToString("N") + "|Inner|" + inner + "|Outer|" + outer.ToString("B"),
                    Render("${ApplicationName}|${ApplicationId:format=n}|${CurrentActivityName}|${CurrentActivityId}|${ParentActivityName}|${ParentActivityId:format=B}", LogEventInfo.CreateNullEvent()));
                // An unknown Guid format falls back to D.
                Assert.Equal(inner.ToString("D"), Render("${CurrentActivityId:format=Q}", LogEventInfo.CreateNullEvent()));
            }
            // The application values live on the shared current context, so they are cleared for
            // the next test.
            ctx.ApplicationName = "";
            ctx.ApplicationInstance = Guid.Empty;
        }

        [Fact]
        public void TraceRenderersWriteActivityIdAndOperationStack()
        {
            Guid id = Guid.NewGuid();
            Trace.CorrelationManager.ActivityId = id;
            Trace.CorrelationManager.StartLogicalOperation("outer");
            Trace.CorrelationManager.StartLogicalOperation("inner");
            try
            {
                // The operation stack renders innermost first, joined by ">>", so starting outer
                // and then inner gives inner>>outer.
                Assert.Equal(id + "|inner>>outer", Render("${ActivityId}|${LogicalOperationStack}", LogEventInfo.CreateNullEvent()));
            }
            finally
            {
                // Each started operation is stopped and the activity id is cleared, because the
                // trace correlation manager keeps them on the thread for later tests.
                Trace.CorrelationManager.StopLogicalOperation();
                Trace.CorrelationManager.StopLogicalOperation();
                Trace.CorrelationManager.ActivityId = Guid.Empty;
            }
        }

        [Fact]
        public void EventRenderersWriteLevelUtcTimeDomainAndExceptionChain()
        {
            var inner = new ArgumentException("inner");
            var outer = new InvalidOperationException("outer", inner);
            var e = new LogEventInfo(LogLevel.Error, "x", "m") { TimeStamp = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), Exception = outer };
            // For an Error event the expected ordinal is 4. format=s renders the UTC stamp in
            // sortable form, the application domain name loses ".exe", and the chain is the outer
            // exception's text, then " => ", then the inner one's.
            Assert.Equal("4|2020-01-02T03:04:05|" + AppDomain.CurrentDomain.FriendlyName.Replace(".exe", "") + "|" + outer + " => " + inner,
                Render("${LogLevelOrdinal}|${UtcDate:format=s}|${AppDomain}|${exceptiondrilldown}", e));
            // An event at level Off with no exception is expected to render 99 and an empty chain.
            Assert.Equal("99|", Render("${LogLevelOrdinal}|${exceptiondrilldown}", new LogEventInfo(LogLevel.Off, "x", "m")));
        }
    }
}
