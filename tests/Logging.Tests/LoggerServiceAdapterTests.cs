/*
 * Drives the adapter that sends log batches to a logging service hosted in-process. The tests
 * check when a batch is sent, whether a faulted client is replaced, whether a failing provider
 * disables the service, and whether late calls after disposal throw. A handler on
 * ServiceCallCompleted posts each batch's last message to a blocking queue, and the tests wait on
 * that queue to know that a batch has arrived.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Common.Logging;
using Pelrenor.Diagnostics.Logging.Adapter;
using Pelrenor.Diagnostics.Logging.Context;
using Xunit;

namespace Logging.Tests
{
    public class LoggerServiceAdapterTests
    {
        /// <summary>
        /// There is one queue per test instance, fed with the last message of each completed batch.
        /// </summary>
        private readonly BlockingCollection<string> completed = new BlockingCollection<string>();

        private string NextCompleted()
        {
            string last;
            // The wait of up to 20 seconds leaves room for a batch that is sent only once the
            // buffer time runs out.
            Assert.True(completed.TryTake(out last, 20000), "no batch reached the service");
            return last;
        }

        [Fact]
        public void BatchesReachTheSelfHostedServiceWithTheClientsCorrelation()
        {
            // The service runs in this process and writes what it receives through NLog, so the
            // memory target shows the service's side of each batch.
            var memory = Setup.NLogAdapter();
            Uri uri;
            using (var host = ServiceSetup.OpenHost(out uri))
            {
                var config = new TestConfiguration();
                config.Properties["BufferSize"] = "3";
                config.Properties["FlushLevel"] = "Error";
                config.Properties["BufferTime"] = "2000";
                var adapter = new LoggerServiceLoggerFactoryAdapter(new TestProvider(() => ServiceSetup.Client(uri)), config);
                adapter.ServiceCallCompleted += (s, e) => completed.Add(e.LastMessage);
                var log = adapter.GetLogger("Client.Logger");
                Guid activity = Guid.NewGuid();
                CorrelationContext.Current.ApplicationName = "ClientApp";
                using (CorrelationContext.Current.StartActivity(activity, "ClientJob"))
                {
                    // Three Info lines fill the buffer of size 3, so one batch goes out and its
                    // last message is a3.
                    log.Info("a1"); log.Info("a2"); log.Info("a3");
                    Assert.Equal("a3", NextCompleted());
                    // Error meets the flush level, so b1 goes out alone.
                    log.Error("b1");
                    Assert.Equal("b1", NextCompleted());
                    // An Info line with an exception is sent at once, which matches
                    // FlushOnException being on by default.
                    log.Info("c1", new InvalidOperationException("boom"));
                    Assert.Equal("c1", NextCompleted());
                    // d1 meets no size, level or exception trigger, so only the 2000 ms buffer
                    // time can send it.
                    log.Info("d1");
                    Assert.Equal("d1", NextCompleted());
                    log.Info("e1");
                    // e1 is still buffered when Shutdown runs, and Shutdown sends it.
                    adapter.Shutdown();
                    Assert.Equal("e1", NextCompleted());
                }
                CorrelationContext.Current.ApplicationName = "";
                // The message is the third '|' field of the memory target's lines. The a1 line
                // must carry the client's application, activity name and id, which reach the
                // service through the correlation behavior.
                Assert.Contains(memory.Logs, l => l.StartsWith("Client.Logger|Info|a1|") && l.Contains("|ClientApp|ClientJob|" + activity + "|"));
                Assert.Equal(new[] { "a1", "a2", "a3", "b1", "c1", "d1", "e1" }, memory.Logs.Where(l => l.StartsWith("Client.Logger|")).Select(l => l.Split('|')[2]));
            }
        }

        [Fact]
        public void FaultedClientIsReplacedAndAFailedResetDisablesTheService()
        {
            Setup.NLogAdapter();
            Uri uri;
            using (var host = ServiceSetup.OpenHost(out uri))
            {
                bool fail = false;
                var provider = new TestProvider(() => { if (fail) throw new InvalidOperationException(); return ServiceSetup.Client(uri); });
                var adapter = new LoggerServiceLoggerFactoryAdapter(provider, new TestConfiguration());
                adapter.ServiceCallCompleted += (s, e) => completed.Add(e.LastMessage);
                var log = adapter.GetLogger("Client.Logger");
                // By this point the adapter has asked the provider for a client, and Last is the
                // client it holds.
                int calls = provider.Calls;

                // Aborting the held client leaves it faulted, so sending "replaced" needs exactly
                // one more client from the provider.
                provider.Last.Abort();
                log.Info("replaced");
                Assert.Equal("replaced", NextCompleted());
                Assert.Equal(calls + 1, provider.Calls);

                // From here on the provider throws, so the adapter cannot replace the next aborted
                // client and is expected to turn the service off.
                fail = true;
                provider.Last.Abort();
                log.Info("lost");
                Assert.True(adapter.LoggingIsServiceDisabled);
                adapter.Shutdown();
            }
        }

        [Fact]
        public void FlushAndShutdownAfterDisposeDoNotThrow()
        {
            var config = new TestConfiguration();
            config.Properties["BufferSize"] = "5";
            // This test hosts no service at that address. A buffer of 5 keeps "buffered" pending,
            // so Flush and Shutdown after Dispose still have something to send; the test passes if
            // neither call throws.
            var adapter = new LoggerServiceLoggerFactoryAdapter(new TestProvider(() => ServiceSetup.Client(new Uri("http://127.0.0.1:9/LoggingService"))), config);
            adapter.GetLogger("Client.Logger").Info("buffered");
            adapter.Dispose();
            adapter.Flush();
            adapter.Shutdown();
        }
    }
}
