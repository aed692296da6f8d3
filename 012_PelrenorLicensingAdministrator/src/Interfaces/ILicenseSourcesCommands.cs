/*
 * Gathers sixteen commands: importing and opening license files, configuring the port, starting,
 * stopping and removing the local server, adding remote and node-locked sources, removing,
 * promoting and demoting sources, reviewing the usage summary and feature usage data, ShowSysId,
 * help contents and exit.
 */
using System.Windows.Input;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseSourcesCommands
    {
        ICommand ImportLicenseFileCommand { get; }
        ICommand OpenLicenseFileCommand { get; }
        ICommand ConfigureLicensePortCommand { get; }
        ICommand ExitCommand { get; }
        ICommand StartLocalLicenseServerCommand { get; }
        ICommand StopLocalLicenseServerCommand { get; }
        ICommand RemoveLocalLicenseServerCommand { get; }
        ICommand AddRemoteSourceCommand { get; }
        ICommand AddNodeLockedLicenseSourceCommand { get; }
        ICommand RemoveLicenseSourceCommand { get; }
        ICommand PromoteLicenseSourceCommand { get; }
        ICommand DemoteLicenseSourceCommand { get; }
        ICommand ReviewUsageSummaryCommand { get; }
        ICommand FeatureUsageDataCommand { get; }
        ICommand ShowSysIdCommand { get; }
        ICommand HelpContentsCommand { get; }
    }
}
