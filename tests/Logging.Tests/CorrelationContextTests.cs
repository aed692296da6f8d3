/*
 * Checks correlation contexts: nested activities on both the global and the logical context kinds,
 * and, through a self-hosted logging service, whether the client's application and activity values
 * arrive in the service. Each test undoes its changes to the shared context.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Pelrenor.Diagnostics.Logging.Services.Proxies;
using Pelrenor.Diagnostics.Logging.Context;
using Xunit;

namespace Logging.Tests
{
    public class CorrelationContextTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task NestedActivitiesRestoreThePreviousValues(bool global)
        {
            // CorrelationContext.Current is a static setting shared by the whole test run, so the
            // previous one is kept and put back at the end.
            ICorrelationContext previous = CorrelationContext.Current;
            ICorrelationContext ctx = CorrelationContext.Current = global ? (ICorrelationContext)new GlobalCorrelationContext() : new LogicalCorrelationContext();
            Guid before = ctx.CurrentActivityId, a = Guid.NewGuid(), b = Guid.NewGuid();
            using (ctx.StartActivity(a, "A"))
            {
                using (ctx.StartActivity(b, "B"))
                {
                    Assert.Equal(new object[] { b, "B", a, "A" }, new object[] { ctx.CurrentActivityId, ctx.CurrentActivityName, ctx.ParentActivityId, ctx.ParentActivityName });
                    // Reading the id inside Task.Run checks that a thread-pool thread sees the
                    // activity started here, for both kinds of context.
                    Assert.Equal(b, await Task.Run(() => ctx.CurrentActivityId));
                }
                // Disposing B's scope makes A current again and brings back the id that was
                // current before A as A's parent.
                Assert.Equal(new object[] { a, "A", before }, new object[] { ctx.CurrentActivityId, ctx.CurrentActivityName, ctx.ParentActivityId });
            }
            Assert.Equal(before, ctx.CurrentActivityId);
            CorrelationContext.Current = previous;
        }

        [Fact]
        public void TheBehaviorCarriesTheClientsValuesIntoTheService()
        {
            Setup.NLogAdapter();
            Uri uri;
            using (ServiceSetup.OpenHost(out uri, typeof(ContextRecordingService)))
            {
                var ctx = CorrelationContext.Current;
                Guid app = Guid.NewGuid(), outer = Guid.NewGuid(), inner = Guid.NewGuid();
                // These values are set on the shared current context, so they are cleared after
                // the call.
                ctx.ApplicationName = "ClientApp";
                ctx.ApplicationInstance = app;
                using (ctx.StartActivity(outer, "Outer"))
                using (ctx.StartActivity(inner, "Inner"))
                {
                    ServiceSetup.Client(uri).LogEvents(new ObservableCollection<LogEvent>());
                }
                ctx.ApplicationName = "";
                ctx.ApplicationInstance = Guid.Empty;
                // With Inner started inside Outer, the service is expected to see Inner as current
                // and Outer as parent; both sides join the Guids in their default format.
                Assert.Equal(string.Join("|", "ClientApp", app, "Inner", inner, "Outer", outer), ContextRecordingService.Seen);
            }
        }
    }
}
