/*
 * Builds three commands once in the constructor, each a RelayCommand wrapping a lambda over an
 * injected dependency, and the properties are assigned only there. Under the shared creation
 * policy the container hands out one instance, so every binding shares these same command objects.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.HostIdControl.DataModels;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Stubs.HardwareKey;

namespace Pelrenor.Licensing.HostIdControl.Commands
{
    /// <summary>
    /// Close runs the on-close action the hosting program supplies; BrowseToUrl opens the
    /// more-information address; InstallDriver installs the delivered driver and has the data model
    /// read the driver version again.
    /// </summary>
    [Export(typeof(IHostIdControlCommands))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class HostIdControlCommands : IHostIdControlCommands
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        [ImportingConstructor]
        public HostIdControlCommands([Import("HostIdControlOnCloseAction")] Lazy<IHostIdControlOnCloseActionProvider> onCloseActionProvider,
                                     IProcess process, HardwareKeyDriver hardwareKeyDriver, HostIdControlDataModel dataModel)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            // Value is read inside the lambda, so the on-close provider is created on the first
            // Close rather than when this class is composed.
            CloseCommand = new RelayCommand(() => onCloseActionProvider.Value.OnCloseAction());
            BrowseToUrlCommand = new RelayCommand(() => process.Start(HostIdResources.MoreInformationUrl));
            InstallDriverCommand = new RelayCommand(() =>
            {
                hardwareKeyDriver.Install(HostIdResources.DeliveredHardwareKeyVersion);
                // Runs after Install so that the model reads the new version and raises
                // HardwareKeyDriverVersion, and reversing the two calls would show the previous
                // version.
                dataModel.ReadHardwareKeyDriverVersion();
            });
        }

        public ICommand CloseCommand { get; private set; }

        public ICommand BrowseToUrlCommand { get; private set; }

        public ICommand InstallDriverCommand { get; private set; }
    }
}
