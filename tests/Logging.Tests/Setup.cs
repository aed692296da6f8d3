using Common.Logging;
using Common.Logging.Configuration;
using NLog.Targets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Logging.Tests
{
    internal static class Setup
    {
        /// <summary>
        /// Configures Common.Logging with the NLog adapter and its args, as a program's
        /// configuration does, and returns the memory target of NLog.test.config.
        /// </summary>
        internal static MemoryTarget NLogAdapter()
        {
            var args = new NameValueCollection();
            args.Add("configType", "FILE");
            args.Add("configFile", "NLog.test.config");
            LogManager.Configure(new LogConfiguration
            {
                FactoryAdapter = new FactoryAdapterConfiguration
                {
                    Type = "Pelrenor.Diagnostics.Logging.Adapter.NLog.NLogLoggerFactoryAdapter, Pelrenor.Diagnostics.Logging.Adapter.NLog",
                    Arguments = args
                }
            });
            Assert.NotNull(LogManager.Adapter);
            return NLog.LogManager.Configuration.FindTargetByName<MemoryTarget>("memory");
        }
    }
}
