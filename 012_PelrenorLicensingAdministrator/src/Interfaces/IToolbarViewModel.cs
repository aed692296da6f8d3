/*
 * Toolbar view model with fourteen commands, largely matching ILicenseSourcesCommands but without
 * OpenLicenseFile and ReviewUsageSummary. Some names also differ: AddRemoteServerCommand,
 * AddNodelockedLicenseSourceCommand and ConfigureLicenseServerPortCommand, so bindings must use
 * these exact names.
 */
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IToolbarViewModel : IViewModel
    {
        ICommand ImportLicenseFileCommand { get; }
        ICommand ExitCommand { get; }
        ICommand AddRemoteServerCommand { get; }
        ICommand AddNodelockedLicenseSourceCommand { get; }
        ICommand PromoteLicenseSourceCommand { get; }
        ICommand DemoteLicenseSourceCommand { get; }
        ICommand RemoveLicenseSourceCommand { get; }
        ICommand ConfigureLicenseServerPortCommand { get; }
        ICommand StartLocalLicenseServerCommand { get; }
        ICommand StopLocalLicenseServerCommand { get; }
        ICommand RemoveLocalLicenseServerCommand { get; }
        ICommand ShowSysIdCommand { get; }
        ICommand HelpContentsCommand { get; }
        ICommand FeatureUsageDataCommand { get; }
    }
}
