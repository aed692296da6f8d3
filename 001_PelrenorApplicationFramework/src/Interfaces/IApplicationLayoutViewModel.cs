using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Window layout view model: it supplies the window's named regions, its title and icon, and
    /// the help actions.
    /// </summary>
    public interface IApplicationLayoutViewModel : IViewModel
    {
        /// <summary>
        /// Adds all regions to the regions resolver for this window.
        /// </summary>
        /// <param name="resolver">The resolver to which the regions are to be added.</param>
        void AddRegions(IRegionResolver resolver);

        /// <summary>
        /// Gets the application title.
        /// </summary>
        string ApplicationTitle { get; }

        /// <summary>
        /// Gets the application icon.
        /// </summary>
        Uri ApplicationIcon { get; }

        /// <summary>
        /// Opens the help contents from the layout's menu.
        /// </summary>
        void ShowHelpContents();

        void ShowHelpAbout();
    }
}
