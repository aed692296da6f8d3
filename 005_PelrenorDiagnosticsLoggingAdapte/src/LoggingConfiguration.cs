using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using Common.Logging;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>
    /// Reads the adapter's settings and logger levels once from the program's configuration file,
    /// from two NameValueSectionHandler sections: "loggerServiceProperties" (setting name and value)
    /// and "loggerServiceLevels" (logger name or dotted prefix and level; the key "root" sets the
    /// level of every other logger, All when missing).
    /// </summary>
    public class LoggingConfiguration : ILoggingConfiguration
    {
        public const string PropertiesSection = "loggerServiceProperties";
        public const string LevelsSection = "loggerServiceLevels";

        public LoggingConfiguration()
        {
            Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Levels = new Dictionary<string, LogLevel>(StringComparer.OrdinalIgnoreCase);
            RootLevel = LogLevel.All;

            var properties = ConfigurationManager.GetSection(PropertiesSection) as NameValueCollection;
            if (properties != null)
            {
                foreach (string key in properties)
                {
                    Properties[key] = properties[key];
                }
            }

            var levels = ConfigurationManager.GetSection(LevelsSection) as NameValueCollection;
            if (levels != null)
            {
                foreach (string key in levels)
                {
                    var level = levels[key].ToLogLevel(LogLevel.All);
                    if (key.Equals("root", StringComparison.OrdinalIgnoreCase))
                        RootLevel = level;
                    else
                        Levels[key] = level;
                }
            }
        }

        public IDictionary<string, string> Properties { get; private set; }
        public IDictionary<string, LogLevel> Levels { get; private set; }
        public LogLevel RootLevel { get; private set; }

        /// <summary>
        /// The file is read once, so this configuration never raises the event.
        /// </summary>
        public event EventHandler<LoggingConfigurationChangedEventArgs> LoggingConfigurationChanged
        {
            add { }
            remove { }
        }
    }
}
