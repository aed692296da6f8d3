/*
 * Creates the logging service host when the WCF activation pipeline asks for one.
 * CreateServiceHost logs the service type and each base address path when info logging is on, then
 * returns a new LoggingServiceHost for the same type and addresses. Any exception is logged as an
 * error and rethrown.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Common.Logging;


namespace Pelrenor.Diagnostics.Logging.Services.WebHost
{
    /// <summary>
    /// Factory Class to create instance of the LoggingServiceHost
    /// </summary>
    public class LoggingServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// Constructor for the LoggingServiceHostFactory
        /// </summary>
        public LoggingServiceHostFactory()
        {
            if (iLog.IsTraceEnabled)
            {
                iLog.Trace("** LoggingServiceHostFactory()");
            }
        }

        /// <summary>
        /// Method to create the LoggingServiceHost
        /// </summary>
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            try
            {
                if (iLog.IsTraceEnabled)
                {
                    iLog.Trace(">> CreateServiceHost()");
                }

                if (iLog.IsInfoEnabled)
                {
                    iLog.InfoFormat("-- CreateServiceHost > serviceType:[{0}]", serviceType.ToString());

                    // A null address array only skips this logging; it is still passed unchanged
                    // to the host constructor.
                    if (baseAddresses != null)
                    {
                        foreach (Uri uri in baseAddresses)
                        {
                            // AbsolutePath keeps only the path, so scheme, host and port do not
                            // appear in the log.
                            iLog.InfoFormat("-- CreateServiceHost > address:[{0}]", uri.AbsolutePath);
                        }
                    }
                }

                return new LoggingServiceHost(serviceType, baseAddresses);
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                // Unlike the other log calls, this one has no level check and runs on both the
                // success and failure paths.
                iLog.Debug("Exit CreateServiceHost ");
            }
        }

        /// <summary>
        /// Class level Common.Logging reference
        /// </summary>
        static readonly ILog iLog = LogManager.GetCurrentClassLogger();
    }
}
