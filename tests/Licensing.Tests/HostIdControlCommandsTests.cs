/*
 * Drives the host-id control commands with the test class itself composed in as the process
 * starter and as the close-action provider. Every process start and every run of the close action
 * therefore append to _calls for the assertions. xUnit builds a new instance for each test, so
 * each test gets a fresh container from LicensingApiTests.Compose and an empty _calls. The
 * HardwareKey collection keeps these tests from running alongside the data-model tests, because
 * this class sets a process-wide environment variable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows.Threading;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.HostIdControl;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Xunit;

namespace Licensing.Tests
{
    [Collection("HardwareKey")]
    public class HostIdControlCommandsTests : IProcess, IHostIdControlOnCloseActionProvider
    {
        private readonly List<string> _calls = new List<string>();
        private readonly CompositionContainer _container = LicensingApiTests.Compose();
        private readonly IHostIdControlCommands _commands;

        public HostIdControlCommandsTests()
        {
            var batch = new CompositionBatch();
            batch.AddExportedValue<IProcess>(this);
            // The provider is exported under the contract name "HostIdControlOnCloseAction", which
            // the importing part must name to find it.
            batch.AddExportedValue<IHostIdControlOnCloseActionProvider>("HostIdControlOnCloseAction", this);
            _container.Compose(batch);
            _commands = _container.GetExportedValue<IHostIdControlCommands>();
        }

        public Action OnCloseAction
        {
            // Each read returns a new delegate that records "closed" when run.
            get { return () => _calls.Add("closed"); }
        }

        public void Start(string path)
        {
            // Records the started path, which is a URL in the browse test.
            _calls.Add(path);
        }

        public void Start(string path, string args)
        {
            _calls.Add(path + " " + args);
        }

        [Fact]
        public void InstallDriverInstallsTheDeliveredDriverAndTheModelReadsItsVersion()
        {
            // The variable is set only around LoadData and cleared right after, so it does not
            // outlive the load.
            Environment.SetEnvironmentVariable("PELRENOR_HARDWARE_KEY", "DONGLE-1234");
            var model = _container.GetExportedValue<IHostIdControlDataModel>();
            var loading = new DispatcherFrame();
            model.LoadData(() => loading.Continue = false);
            // Pushing the frame runs the dispatcher until LoadData's callback clears Continue, so
            // the model is loaded when this returns.
            Dispatcher.PushFrame(loading);
            Environment.SetEnvironmentVariable("PELRENOR_HARDWARE_KEY", null);
            Assert.Equal(Tuple.Create(true, "DONGLE-1234"), Tuple.Create(model.HasHardwareKeyId, model.HardwareKeyId));
            // Subscribing after the load means only changes made by the command are recorded.
            model.PropertyChanged += (s, e) => _calls.Add(e.PropertyName);

            _commands.InstallDriverCommand.Execute(null);

            Assert.Equal(HostIdResources.DeliveredHardwareKeyVersion, model.HardwareKeyDriverVersion);
            // Exactly one property change and no process start: the install updates only the
            // driver version.
            Assert.Equal(new[] { "HardwareKeyDriverVersion" }, _calls);
        }

        [Fact]
        public void BrowseToUrlOpensTheMoreInformationAddress()
        {
            _commands.BrowseToUrlCommand.Execute(null);

            // The URL is started with the one-argument Start, with no arguments appended.
            Assert.Equal(new[] { HostIdResources.MoreInformationUrl }, _calls);
        }

        [Fact]
        public void CloseRunsTheHostsOnCloseAction()
        {
            _commands.CloseCommand.Execute(null);

            // Close invokes the host's action once and starts no process.
            Assert.Equal(new[] { "closed" }, _calls);
        }
    }
}
