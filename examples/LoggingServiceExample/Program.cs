using System;
using Pelrenor.Diagnostics.Logging.Adapter;
using Pelrenor.Diagnostics.Logging.Context;
using Pelrenor.Diagnostics.Logging.Services;
using Pelrenor.Diagnostics.Logging.Services.WebHost;

namespace LoggingServiceExample
{
    /// <summary>
    /// Does the host's part that IIS does in production: opens the logging service from
    /// App.config, then logs from the client side through the logging service adapter. The
    /// service writes what it receives through Common.Logging and NLog to the console.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            using (var host = new LoggingServiceHost(typeof(LoggingService)))
            {
                host.Open();

                var adapter = new LoggerServiceLoggerFactoryAdapter();
                adapter.ServiceCallCompleted += (s, e) => Console.WriteLine("Batch sent; last message: " + e.LastMessage);
                var log = adapter.GetLogger("Example.Client");

                CorrelationContext.Current.ApplicationName = "LoggingServiceExample";
                CorrelationContext.Current.ApplicationInstance = Guid.NewGuid();
                using (CorrelationContext.Current.StartActivity("PlaceOrder"))
                {
                    log.Info("Order received");
                    log.Warn("Stock is low");
                    log.Error("Payment declined");
                }

                adapter.Flush();
                adapter.Shutdown();
                host.Close();
            }
        }
    }
}
