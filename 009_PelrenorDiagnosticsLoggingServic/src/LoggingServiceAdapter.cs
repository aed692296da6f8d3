using Pelrenor.Diagnostics.Logging.Services.Contracts;
using System;
using System.Globalization;

namespace Pelrenor.Diagnostics.Logging.Services
{
    /// <summary>
    /// This class forms the bridge between service and non-service calls.
    /// It calls the real (non-service) implementation of the LogEvents method.
    /// </summary>
    public class LoggingServiceAdapter : ILoggingService
    {
        /// <summary>
        /// Call the real LogEvents method, passing it all of the events.
        /// </summary>
        /// <param name="logEvents">the LogEvents to be logged</param>
        public void LogEvents(Contracts.LogEvent[] logEvents)
        {
            try
            {
                new Action.LoggingAction().LogEvents(logEvents);
            }
            catch (ArgumentNullException exception)
            {
                // Resource lookups follow the calling thread's culture, so the message text is
                // localized per request.
                LoggingResources.Culture = CultureInfo.CurrentCulture;
                // The original exception is kept as the inner exception so the service layer can
                // still build its fault from it.
                throw new ArgumentNullException(LoggingResources.ArgumentNullError, exception);
            }
            catch (Exception exception)
            {
                LoggingResources.Culture = CultureInfo.CurrentCulture;
                // Any other failure is wrapped in a plain Exception, which the service maps to its
                // generic fault type.
                throw new Exception(LoggingResources.UnexpectedError, exception);
            }
        }
    }
}
