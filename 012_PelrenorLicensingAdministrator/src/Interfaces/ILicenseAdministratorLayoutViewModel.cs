/*
 * Application layout contract that splits the layout into three view model regions: toolbar,
 * license sources and workspace.
 */
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseAdministratorLayoutViewModel : IApplicationLayoutViewModel
    {
        IViewModel ToolbarRegion { get; }
        IViewModel LicenseSourcesRegion { get; }
        IViewModel WorkspaceRegion { get; }
    }
}
