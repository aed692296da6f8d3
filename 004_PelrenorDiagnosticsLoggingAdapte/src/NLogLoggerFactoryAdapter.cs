/*
 * Extends Common.Logging's NLog factory adapter so every logger it creates is an NLogLogger, while
 * configuration from the properties stays with the base class.
 */
namespace Pelrenor.Diagnostics.Logging.Adapter.NLog
{
    using Common.Logging.Configuration;
    using Common.Logging;
    using LogManager = global::NLog.LogManager;

    public class NLogLoggerFactoryAdapter : Common.Logging.NLog.NLogLoggerFactoryAdapter
    {
        #region Constructors and Destructors

        public NLogLoggerFactoryAdapter(NameValueCollection properties)
            : base(properties)
        { }

        #endregion


        #region Methods

        protected override ILog CreateLogger(string name)
        {
            // NLog returns the logger for this name, which NLogLogger then wraps.
            return new NLogLogger(LogManager.GetLogger(name));
        }

        #endregion
    }
}
