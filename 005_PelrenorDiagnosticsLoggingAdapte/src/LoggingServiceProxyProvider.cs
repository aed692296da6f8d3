using Pelrenor.Diagnostics.Logging.Services.Proxies;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>Hands out the WCF client the adapter sends through.</summary>
    public interface ILoggingServiceProxyProvider
    {
        /// <summary>A new client on each get, so a faulted one can be replaced.</summary>
        LoggingServiceClient LoggingService { get; }
    }

    /// <summary>
    /// A client from the program's configuration: the one client endpoint whose contract is
    /// Pelrenor.Diagnostics.Logging.Services.Proxies.ILoggingService.
    /// </summary>
    public class LoggingServiceProxyProvider : ILoggingServiceProxyProvider
    {
        public LoggingServiceClient LoggingService
        {
            get { return new LoggingServiceClient(); }
        }
    }
}
