using System.Configuration;

namespace Pelrenor.ApplicationFramework.Configuration
{
    /// <summary>
    /// Reads values from the application configuration's appSettings.
    /// </summary>
    public static class AppSettingsUtil
    {
        /// <summary>
        /// The setting's value, or the default value when the setting is missing or empty.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
