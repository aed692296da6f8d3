/*
 * Checks how the service adapter reads its settings: level lookup by dotted logger-name prefixes,
 * defaults, reparsing after a change event, and reading from the program's configuration file. The
 * provider returns no client, since these tests never send anything.
 */
using System;
using Common.Logging;
using Pelrenor.Diagnostics.Logging.Adapter;
using Xunit;

namespace Logging.Tests
{
    public class LoggerServiceSettingsTests
    {
        private static LoggerServiceLoggerFactoryAdapter Adapter(TestConfiguration config)
        {
            return new LoggerServiceLoggerFactoryAdapter(new TestProvider(() => null), config);
        }

        [Fact]
        public void LogLevelIsLookedUpThroughTheNamesPrefixes()
        {
            // Root is Error, A is Warn and A.B is Debug, and the longest matching prefix is
            // expected to win.
            var config = new TestConfiguration { RootLevel = LogLevel.Error };
            config.Levels["A"] = LogLevel.Warn;
            config.Levels["A.B"] = LogLevel.Debug;
            var adapter = Adapter(config);
            // A.B.C takes A.B's Debug and A.X takes A's Warn. AB falls back to the root's Error
            // because it does not start with A followed by a dot.
            Assert.Equal(new[] { LogLevel.Debug, LogLevel.Warn, LogLevel.Error },
                new[] { adapter.GetLogLevel("A.B.C"), adapter.GetLogLevel("A.X"), adapter.GetLogLevel("AB") });
            Assert.False(adapter.GetLogger("A.X").IsInfoEnabled);
            Assert.True(adapter.GetLogger("A.X").IsWarnEnabled);
        }

        [Fact]
        public void SettingsHaveDefaultsAndAreParsedAgainOnAChange()
        {
            var config = new TestConfiguration();
            var adapter = Adapter(config);
            Assert.Equal(new object[] { LogLevel.Off, 0, TimeSpan.Zero, true, true, false, false },
                new object[] { adapter.FlushLevel, adapter.BufferSize, adapter.BufferTime, adapter.FlushOnException, adapter.LogToDebugger, adapter.UseUtcTime, adapter.LoggingIsServiceDisabled });

            // A lower-case key and value are still read. "ten" is not a number, so BufferSize
            // keeps 0, and "1500" is read as milliseconds.
            config.Properties["flushlevel"] = "warn";
            config.Properties["BufferSize"] = "ten";
            config.Properties["BufferTime"] = "1500";
            config.Properties["FlushOnException"] = "false";
            config.Properties["UseUtcTime"] = "true";
            // Nothing is reparsed until the change event fires.
            config.Raise(LoggingConfigurationChangeTypes.Properties);
            Assert.Equal(new object[] { LogLevel.Warn, 0, TimeSpan.FromMilliseconds(1500), false, true },
                new object[] { adapter.FlushLevel, adapter.BufferSize, adapter.BufferTime, adapter.FlushOnException, adapter.UseUtcTime });
            // The same conversion also accepts the hours:minutes:seconds form, so "00:00:02" gives
            // two seconds.
            Assert.Equal(TimeSpan.FromSeconds(2), "00:00:02".ToTimeSpan(0));
        }

        [Fact]
        public void LoggingConfigurationReadsTheProgramsConfigurationFile()
        {
            var adapter = new LoggerServiceLoggerFactoryAdapter(new TestProvider(() => null), new LoggingConfiguration());
            Assert.Equal(5, adapter.BufferSize);
            // These values are expected from the test program's own configuration file: a buffer
            // of 5, Debug under the Example.Chatty prefix and Warn for Example.
            Assert.Equal(new[] { LogLevel.Debug, LogLevel.Warn }, new[] { adapter.GetLogLevel("Example.Chatty.Part"), adapter.GetLogLevel("Example") });
        }
    }
}
