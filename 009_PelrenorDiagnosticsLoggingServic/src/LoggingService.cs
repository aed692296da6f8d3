using Pelrenor.Diagnostics.Logging.Services.Contracts;
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Pelrenor.Diagnostics.Logging.Services
{
    /// <summary>
    /// This class handles service calls from clients and attempts to call real (non-service) implementaions of the logging methods.
    /// Both this service and the non-service methods it calls can throw exceptions that cannot be deserialized by the client.
    /// The service must reformat the exceptions into LoggingServiceFaults (which can be serialized) and set them as the fault contract.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class LoggingService : ILoggingService
    {
        /// <summary>
        /// Call the real LogEvents method, passing it all of the events.
        /// If an ArgumentNullException is thrown then catch it and reformat it into a more general LoggingServiceFaultException that is set as the fault contract.
        /// If any other exception is thrown then catch it and reformat it into a LoggingServiceFaultException that is set as the fault contract.
        /// The fault is only thrown when the ServiceExceptionsThrown app setting is "true".
        /// </summary>
        /// <param name="logEvents">the LogEvents to be logged</param>
        public void LogEvents(Contracts.LogEvent[] logEvents)
        {
            try
            {
                // A new adapter per call matches the per-call instance mode; no state is kept
                // between requests.
                new LoggingServiceAdapter().LogEvents(logEvents);
            }
            catch (ArgumentNullException exception)
            {
                // The adapter rethrows argument-null failures as ArgumentNullException, so this
                // catch must stay ahead of the general one or null input would be reported as a
                // generic fault.
                FaultException<LoggingServiceFault> faultException = LoggingServiceFault.NewFaultException(LoggingServiceFault.LoggingServiceFaultType.ArgumentNull, exception, false);
                // The setting must be exactly "true", compared case-sensitively; a missing key
                // gives null, so the fault is swallowed and the call returns normally to the
                // client.
                if (ConfigurationManager.AppSettings["ServiceExceptionsThrown"] == "true")
                {
                    throw faultException;
                }
            }
            catch (Exception exception)
            {
                // Anything else, including the wrapped exception from the adapter, becomes a
                // generic fault built with true where the argument-null case passes false.
                FaultException<LoggingServiceFault> faultException = LoggingServiceFault.NewFaultException(LoggingServiceFault.LoggingServiceFaultType.Unknown, exception, true);
                if (ConfigurationManager.AppSettings["ServiceExceptionsThrown"] == "true")
                {
                    throw faultException;
                }
            }
        }
    }
}
