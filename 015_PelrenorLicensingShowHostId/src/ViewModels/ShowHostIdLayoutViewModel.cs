namespace Pelrenor.Licensing.ShowHostId.ViewModels
{
	using System;
    using System.ComponentModel.Composition;
	using Pelrenor.ApplicationFramework;
	using Pelrenor.ApplicationFramework.Interfaces;
	using Pelrenor.Licensing.HostIdControl.Interfaces;

    using Common.Logging;
	
	/// <summary>
	/// Implementation of an IApplicationLayoutViewModel.
	/// </summary>
	/// <remarks>
	/// To display additional view components use the IRegionResolver 
	/// within this interface to register a region in the AddRegions
	/// method.
	/// </remarks>
	[PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IApplicationLayoutViewModel))]
	public class ShowHostIdLayoutViewModel : ViewModelBase, IApplicationLayoutViewModel
	{
        /// <summary>
        /// The current instance of <see cref="ILog"/>.
        /// </summary>
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// MEF sets this field after the constructor has run, so it is still null inside the
        /// constructor. Lazy defers creating the host-id view model until Value is first read.
        /// </summary>
        [Import]
        private Lazy<IHostIdControlViewModel> _showHostIdViewModel;

        /// <summary>
        /// Provides a new instance of the <see cref="Pelrenor.Licensing.ShowHostId.ViewModels.ShowHostIdLayoutViewModel"/> class.
        /// </summary>
        public ShowHostIdLayoutViewModel()
        {
            iLog.TraceFormat("** {0}()", GetType().Name);
        }
        
		/// <summary>
		/// Allows the registration of content presenters against this IViewModel.
		/// </summary>
		/// <param name="resolver"></param>
        public void AddRegions(IRegionResolver resolver)
        {
            iLog.Trace(">> AddRegions()");
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

			// The factory runs only when the region asks for content, so the view model is
			// composed at that moment. Lazy.Value returns the same instance on every later call.
			resolver.AddRegion("MainRegion", () => _showHostIdViewModel.Value);

            iLog.Trace("<< AddRegions()");
        }	
	
		/// <summary>
		/// Gets the main window application title.
		/// </summary>
        public string ApplicationTitle
        {
            get { return ShowHostId.ModuleResources.ApplicationTitle; }
        }
        
		/// <summary>
		/// Gets the main application window icon.
		/// </summary>
        public Uri ApplicationIcon
        {
            // A new Uri is built on each read. It points into this assembly, so the image must be
            // compiled as a resource at exactly that path.
            get { return new Uri("/Pelrenor.Licensing.ShowHostId;component/Images/keys.png", UriKind.Relative); }
        }

        #region IApplicationLayoutViewModel interface members

        public void ShowHelpContents()
        {
            throw new NotImplementedException("ShowHelpContents");
        }

        public void ShowHelpAbout()
        {
            throw new NotImplementedException("ShowHelpAbout");
        }

        #endregion
    }
}
