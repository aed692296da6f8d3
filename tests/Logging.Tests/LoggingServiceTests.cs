/*
 * Runs the logging service in a self-hosted WCF host. The host is expected to open and log a Warn
 * line from its host type, and failures reach the client as FaultException with a typed
 * LoggingServiceFault detail.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Pelrenor.Diagnostics.Logging.Services.Proxies;
using Xunit;

namespace Logging.Tests
{
    public class LoggingServiceTests
    {
        [Fact]
        public void HostOpensWhenTheDatabaseIsUnreachable()
        {
            var memory = Setup.NLogAdapter();
            Uri uri;
            using (var host = ServiceSetup.OpenHost(out uri))
            {
                Assert.Equal(CommunicationState.Opened, host.State);
                Assert.Contains(memory.Logs, l => l.StartsWith("Pelrenor.Diagnostics.Logging.Services.WebHost.LoggingServiceHost|Warn|"));
            }
        }

        [Fact]
        public void FailuresComeBackAsTypedFaults()
        {
            Setup.NLogAdapter();
            Uri uri;
            using (ServiceSetup.OpenHost(out uri))
            {
                var client = ServiceSetup.Client(uri);
                // A null batch comes back as an ArgumentNull fault rather than as a plain
                // communication error.
                var nullBatch = Assert.Throws<FaultException<LoggingServiceFault>>(() => client.LogEvents(null));
                Assert.Equal(LoggingServiceFault.LoggingServiceFaultType.ArgumentNull, nullBatch.Detail.Type);
                // This message is expected to make the service fail in a way it reports as an
                // Unknown fault.
                var unknown = Assert.Throws<FaultException<LoggingServiceFault>>(() => client.LogEvents(
                    new ObservableCollection<LogEvent> { new LogEvent { LoggerName = "x", Message = "___ForceUnknownException___" } }));
                Assert.Equal(LoggingServiceFault.LoggingServiceFaultType.Unknown, unknown.Detail.Type);
            }
        }
    }
}
