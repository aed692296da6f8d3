// Stand-in for the base adapter of the Common.Logging.NLog package, which no registry serves here.
// Only what Pelrenor.Diagnostics.Logging.Adapter.NLog calls: the constructor from the adapter's
// configuration arguments (configType INLINE or FILE, configFile) and the abstract CreateLogger.
// Caching of loggers is Common.Logging's own AbstractCachingLoggerFactoryAdapter.
namespace Common.Logging.NLog
{
    using System;
    using System.IO;
    using Common.Logging.Configuration;
    using Common.Logging.Factory;
    using global::NLog.Config;

    public abstract class NLogLoggerFactoryAdapter : AbstractCachingLoggerFactoryAdapter
    {
        /// <summary>
        /// INLINE (the default) leaves NLog to read its own section of the program's configuration
        /// file; FILE loads the NLog configuration file that configFile names, relative paths from
        /// the program's base directory.
        /// </summary>
        protected NLogLoggerFactoryAdapter(NameValueCollection properties)
            : base(true)
        {
            string configType = ArgUtils.GetValue(properties, "configType", "INLINE").ToUpperInvariant();
            string configFile = ArgUtils.GetValue(properties, "configFile", string.Empty);
            if (configType == "FILE")
            {
                // XmlLoggingConfiguration throws when the file is missing.
                global::NLog.LogManager.Configuration =
                    new XmlLoggingConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile));
            }
        }
    }
}
