/*
 * Checks the logging action that replays service batches into Common.Logging, and the adapters it
 * works with. These are the NLog adapter set up from Common.Logging configuration, the exerciser
 * adapter, and a capturing adapter for the plain path. Each test sets up the static adapter
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using Common.Logging.Simple;
using Pelrenor.Diagnostics.Logging.Action;
using Pelrenor.Diagnostics.Logging.Adapter;
using Pelrenor.Diagnostics.Logging.Adapter.NLog;
using Pelrenor.Diagnostics.Logging.Context;
using Contracts = Pelrenor.Diagnostics.Logging.Services.Contracts;
using Xunit;

namespace Logging.Tests
{
    public class LoggingActionTests
    {
        [Fact]
        public void NLogAdapterIsBuiltFromCommonLoggingConfiguration()
        {
            var memory = Setup.NLogAdapter();
            var log = LogManager.GetLogger("Plain.Logger");
            Assert.IsType<NLogLogger>(log);
            // The Trace line falls below the config's rule for this logger, so only the Info line
            // reaches the memory target.
            log.Trace("below the rule's level");
            // Braces in a message without arguments are written as they stand, not read as a
            // format.
            log.Info("{braces} stay");
            Assert.StartsWith("Plain.Logger|Info|{braces} stay|", memory.Logs.Single());
        }

        [Fact]
        public void ExerciserAdapterFormatsTheMessageAtEveryLevel()
        {
            LogManager.Adapter = new LoggingExerciserLoggerFactoryAdapter();
            var log = LogManager.GetLogger("Any.Logger");
            int formatted = 0;
            // Each call to the callback counts one formatting, so 6 means the message was
            // formatted at all six levels, Trace and Debug included.
            Action<FormatMessageHandler> message = m => m("{0}", ++formatted);
            log.Trace(message); log.Debug(message); log.Info(message); log.Warn(message); log.Error(message); log.Fatal(message);
            Assert.Equal(6, formatted);
        }

        [Fact]
        public void BatchReachesNLogWithTheEventsOwnTimePropertiesAndCorrelation()
        {
            var memory = Setup.NLogAdapter();
            Guid activity = Guid.NewGuid();
            // The event brings its own UTC time, thread id and properties, and these are expected
            // in the output instead of the replay's own time and thread.
            var le = new Contracts.LogEvent
            {
                DateTime = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), Level = Contracts.LogLevel.Warn,
                LoggerName = "Client.Logger", Message = "hello", ApplicationName = "ClientApp",
                CurrentActivityName = "Job", CurrentActivityId = activity, ManagedThreadId = "7",
                Properties = new Dictionary<string, string> { { "k", "v" } }
            };

            // The second event has no LoggerName, so it goes to the fixed LoggerNameNotPopulated
            // logger.
            new LoggingAction().LogEvents(new[] { le, new Contracts.LogEvent { Level = Contracts.LogLevel.Error, Message = "nameless" } });

            Assert.Equal("Client.Logger|Warn|hello|2020-01-02T03:04:05|ClientApp|Job|" + activity + "|7|v", memory.Logs[0]);
            Assert.StartsWith("Pelrenor.Diagnostics.Logging.Services.LoggerNameNotPopulated|Error|nameless|", memory.Logs[1]);
            // The event's application name must not be left on the current context after the
            // batch.
            Assert.Equal("", CorrelationContext.Current.ApplicationName);
        }

        [Fact]
        public void PlainLoggerGetsTheMessageAtTheMappedLevel()
        {
            var capture = new CapturingLoggerFactoryAdapter();
            LogManager.Adapter = capture;
            // Level All is not mapped to a write, so only the Fatal event is captured.
            new LoggingAction().LogEvents(new[]
            {
                new Contracts.LogEvent { LoggerName = "Plain", Level = Contracts.LogLevel.Fatal, Message = "m1" },
                new Contracts.LogEvent { LoggerName = "Plain", Level = Contracts.LogLevel.All, Message = "not written" }
            });
            var e = capture.LoggerEvents.Single();
            Assert.Equal(new object[] { "Plain", LogLevel.Fatal, "m1" }, new object[] { e.Source.Name, e.Level, e.MessageObject });
            // A null batch throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new LoggingAction().LogEvents(null));
        }
    }
}
