using System;
using System.Threading.Tasks;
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
            ICorrelationContext previous = CorrelationContext.Current;
            ICorrelationContext ctx = CorrelationContext.Current = global ? (ICorrelationContext)new GlobalCorrelationContext() : new LogicalCorrelationContext();
            Guid before = ctx.CurrentActivityId, a = Guid.NewGuid(), b = Guid.NewGuid();
            using (ctx.StartActivity(a, "A"))
            {
                using (ctx.StartActivity(b, "B"))
                {
                    Assert.Equal(new object[] { b, "B", a, "A" }, new object[] { ctx.CurrentActivityId, ctx.CurrentActivityName, ctx.ParentActivityId, ctx.ParentActivityName });
                    Assert.Equal(b, await Task.Run(() => ctx.CurrentActivityId));
                }
                Assert.Equal(new object[] { a, "A", before }, new object[] { ctx.CurrentActivityId, ctx.CurrentActivityName, ctx.ParentActivityId });
            }
            Assert.Equal(before, ctx.CurrentActivityId);
            CorrelationContext.Current = previous;
        }
    }
}
