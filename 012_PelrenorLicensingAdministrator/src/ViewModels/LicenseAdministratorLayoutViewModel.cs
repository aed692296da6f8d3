/*
 * Supplies the shell with the License Administration layout: three named regions backed by lazily
 * imported toolbar, license-sources and workspace view models, plus the window title, icon, help
 * and about actions. MEF fills the [Import] fields after the parameterless constructor runs, so
 * members that use them work only once composition completes. Each Lazy creates its view model on
 * the first Value and then hands the same instance to both the region properties and the resolver.
 */
using System;
using System.ComponentModel.Composition;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    /// <summary>
    /// Manages the layout for the License Administration application.
    /// </summary>
    [Export(typeof(IApplicationLayoutViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LicenseAdministratorLayoutViewModel : ViewModelBase, ILicenseAdministratorLayoutViewModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        [Import]
        private Lazy<IToolbarViewModel> _toolbarViewModel;
        [Import]
        private Lazy<ILicenseSourcesViewModel> _sourcesViewModel;
        [Import]
        private Lazy<IWorkspaceViewModel> _workspaceViewModel;
        [Import]
        private Lazy<IHelpProvider> _helpProvider;
        [Import]
        private Lazy<IMessageBox> _messageBox;

        public LicenseAdministratorLayoutViewModel()
        {
            iLog.TraceFormat("** {0}()", GetType().Name);
        }

        public IViewModel ToolbarRegion { get { return _toolbarViewModel.Value; } }

        public IViewModel LicenseSourcesRegion { get { return _sourcesViewModel.Value; } }

        public IViewModel WorkspaceRegion { get { return _workspaceViewModel.Value; } }


        /// <summary>
        /// Registers factories, not instances: each lambda reads Lazy.Value only when the resolver
        /// calls it. The region names are the same strings as the property names.
        /// </summary>
        public void AddRegions(IRegionResolver resolver)
        {
            iLog.Trace(">> ResolveRegions()");

            // argument validtion
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            // Add to layout
            resolver.AddRegion("ToolbarRegion", () => _toolbarViewModel.Value);
            resolver.AddRegion("LicenseSourcesRegion", () => _sourcesViewModel.Value);
            resolver.AddRegion("WorkspaceRegion", () => _workspaceViewModel.Value);
            
            iLog.Trace("<< ResolveRegions()");
        }

        public string ApplicationTitle { get { return ModuleResources.ApplicationTitle; } }

        /// <summary>
        /// Pack URI relative to the Pelrenor.Licensing.Administrator assembly; the image must be
        /// built as a Resource in it.
        /// </summary>
        public Uri ApplicationIcon { get { return new Uri("/Pelrenor.Licensing.Administrator;component/Images/157_GetPermission_24x24_72.png", UriKind.Relative); } }

        public void ShowHelpContents()
        {
            iLog.Trace(">> ShowHelpContents()");

            // Both the help file and the topic tag come from module resources.
            _helpProvider.Value.ShowHelp(ModuleResources.HelpFile_LicenseAdministration, ModuleResources.HelpTag_LAOverview);

            iLog.Trace("<< ShowHelpContents()");
        }

        public void ShowHelpAbout()
        {
            iLog.Trace(">> ShowHelpAbout()");

            string version = GetType().Assembly.GetName().Version.ToString();
            _messageBox.Value.Show(ApplicationTitle + " " + version, ApplicationTitle);

            iLog.Trace("<< ShowHelpAbout()");
        }
    }
}
