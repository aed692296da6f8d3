using System;
using System.Collections.Generic;
using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Manages the processing of regions pertaining to an associated parent element.
    /// </summary>
    public interface IRegionResolver
    {
        /// <summary>
        /// Gets or sets the parent element.
        /// </summary>
        FrameworkElement ParentElement { get; set; }

        /// <summary>
        /// Adds a region to the parent element.
        /// </summary>
        /// <param name="region">The region name.</param>
        /// <param name="resolver">The view model resolver.</param>
        void AddRegion(string region, Func<IViewModel> resolver);

        /// <summary>
        /// Adds the specified regions to the parent element.
        /// </summary>
        /// <param name="region">The region.</param>
        void AddRegion(Region region);

        /// <summary>
        /// Resolves the regions for the parent element.
        /// </summary>
        void Resolve();

        /// <summary>
        /// Gets the collection of registered regions for this parent element.
        /// </summary>
        IEnumerable<Region> Regions { get; }
    }
}
