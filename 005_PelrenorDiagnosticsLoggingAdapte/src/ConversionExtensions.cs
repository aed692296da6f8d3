/*
 * Turns configuration strings into typed values for the logging adapter, and Common.Logging levels
 * into the logging service's proxy level. Each parser rests on a TryParse, which also returns
 * false for null, so missing text gives the caller's default instead of an exception.
 */
using System;
using System.Globalization;
using CommonLogLevel = Common.Logging.LogLevel;
using LogLevel = Pelrenor.Diagnostics.Logging.Services.Proxies.LogLevel;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>
    /// Conversions of configuration text and levels; text that does not parse gives the default.
    /// </summary>
    public static class ConversionExtensions
    {
        public static CommonLogLevel ToLogLevel(this string value, CommonLogLevel defaultValue)
        {
            CommonLogLevel level;
            // Matching ignores case, so "warn" and "WARN" both give Warn; Enum.TryParse also
            // accepts numeric text, which gives the level with that underlying value.
            return Enum.TryParse(value, true, out level) ? level : defaultValue;
        }

        public static int ToInt32(this string value, int defaultValue)
        {
            int result;
            // NumberStyles.Integer with the invariant culture allows surrounding white space and a
            // leading sign but no group separators, so "1,000" gives the default.
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool ToBoolean(this string value, bool defaultValue)
        {
            bool result;
            // bool.TryParse accepts "true" or "false" in any case, but not "1" or "yes".
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// A plain number is milliseconds ("5000"); otherwise a TimeSpan text ("00:00:05").
        /// </summary>
        public static TimeSpan ToTimeSpan(this string value, long defaultMilliseconds)
        {
            long milliseconds;
            TimeSpan result;
            // The integer test runs first, so "5" means 5 milliseconds rather than the 5 days
            // TimeSpan.TryParse would read. "5000" gives 5 seconds; "00:00:05" is not an integer
            // and parses as a TimeSpan of 5 seconds; "abc" gives defaultMilliseconds.
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out milliseconds))
                return TimeSpan.FromMilliseconds(milliseconds);
            return TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out result) ? result : TimeSpan.FromMilliseconds(defaultMilliseconds);
        }

        /// <summary>Each Common.Logging level maps to the service level of the same name.</summary>
        public static LogLevel ToLoggingServiceLogLevel(this CommonLogLevel level)
        {
            switch (level)
            {
                case CommonLogLevel.All: return LogLevel.All;
                case CommonLogLevel.Trace: return LogLevel.Trace;
                case CommonLogLevel.Debug: return LogLevel.Debug;
                case CommonLogLevel.Info: return LogLevel.Info;
                case CommonLogLevel.Warn: return LogLevel.Warn;
                case CommonLogLevel.Error: return LogLevel.Error;
                case CommonLogLevel.Fatal: return LogLevel.Fatal;
                // Off and any value outside the listed ones give Off, so an unknown level disables
                // logging rather than enabling it.
                default: return LogLevel.Off;
            }
        }
    }
}
