/*
 * Helpers for the logging tests: a self-hosted logging service and matching clients, both with the
 * correlation behavior. There is also a service that records the correlation it receives, a
 * configuration the tests can fill and change, and a provider that counts the clients it hands
 * out.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LogLevel = Common.Logging.LogLevel;
using Pelrenor.Diagnostics.Logging.Adapter;
using Pelrenor.Diagnostics.Logging.Context;
using Pelrenor.Diagnostics.Logging.Services;
using Pelrenor.Diagnostics.Logging.Services.Proxies;
using Pelrenor.Diagnostics.Logging.Services.WebHost;

namespace Logging.Tests
{
    internal static class ServiceSetup
    {
        /// <summary>
        /// Self-hosts the logging service on a free loopback port, with the correlation behavior,
        /// as IIS would through LoggingServiceHostFactory.
        /// </summary>
        internal static LoggingServiceHost OpenHost(out Uri uri, Type serviceType = null)
        {
            // Port 0 lets the system choose a free loopback port, and the listener is stopped at
            // once so the host can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            uri = new Uri("http://127.0.0.1:" + port + "/LoggingService");
            // The caller owns the returned host and must dispose it; serviceType lets a test swap
            // in its own service for the default one.
            var host = new LoggingServiceHost(serviceType ?? typeof(LoggingService), uri);
            // The endpoint sits at the base address, with an empty relative address and the same
            // binding that the client uses.
            host.AddServiceEndpoint(typeof(Pelrenor.Diagnostics.Logging.Services.Contracts.ILoggingService), new BasicHttpBinding(), "")
                .EndpointBehaviors.Add(new CorrelationContextBehavior());
            host.Open();
            return host;
        }

        internal static LoggingServiceClient Client(Uri uri)
        {
            var client = new LoggingServiceClient(new BasicHttpBinding(), new EndpointAddress(uri));
            // The client needs the same behavior as the host, so that correlation values go out
            // with each call.
            client.Endpoint.EndpointBehaviors.Add(new CorrelationContextBehavior());
            return client;
        }
    }

    /// <summary>Keeps the correlation values that a request brought into the service.</summary>
    internal class ContextRecordingService : Pelrenor.Diagnostics.Logging.Services.Contracts.ILoggingService
    {
        /// <summary>
        /// Holds the values from the most recent call only, since each call overwrites it.
        /// </summary>
        internal static string Seen;

        public void LogEvents(Pelrenor.Diagnostics.Logging.Services.Contracts.LogEvent[] logEvents)
        {
            var ctx = CorrelationContext.Current;
            Seen = string.Join("|", ctx.ApplicationName, ctx.ApplicationInstance, ctx.CurrentActivityName, ctx.CurrentActivityId, ctx.ParentActivityName, ctx.ParentActivityId);
        }
    }

    internal class TestConfiguration : ILoggingConfiguration
    {
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
        public IDictionary<string, LogLevel> Levels { get; } = new Dictionary<string, LogLevel>();
        /// <summary>
        /// A logger with no entry in Levels falls back to RootLevel, which stays All unless a test
        /// sets it.
        /// </summary>
        public LogLevel RootLevel { get; set; } = LogLevel.All;
        public event EventHandler<LoggingConfigurationChangedEventArgs> LoggingConfigurationChanged;

        /// <summary>
        /// Fires the change event so that subscribers reread the settings. Call it only after an
        /// adapter has been built on this configuration, because with no subscriber the event field
        /// is null.
        /// </summary>
        public void Raise(LoggingConfigurationChangeTypes change)
        {
            LoggingConfigurationChanged(this, new LoggingConfigurationChangedEventArgs(change));
        }
    }

    internal class TestProvider : ILoggingServiceProxyProvider
    {
        private readonly Func<LoggingServiceClient> create;
        public int Calls;
        public LoggingServiceClient Last;

        public TestProvider(Func<LoggingServiceClient> create) { this.create = create; }

        public LoggingServiceClient LoggingService
        {
            // Calls is counted before create runs, so a factory that throws still counts a call
            // while Last keeps the previous client.
            get { Calls++; return Last = create(); }
        }
    }
}
