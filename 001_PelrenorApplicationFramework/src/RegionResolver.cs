using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;

namespace Pelrenor.ApplicationFramework
{
    /// <summary>
    /// Resolves named regions into the content controls of a parent element.
    /// </summary>
    [Export(typeof(IRegionResolver))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegionResolver : IRegionResolver
    {  
        /// <summary>
        /// The regions are kept in the order they were added, and resolution walks them in that
        /// same order.
        /// </summary>
        readonly ICollection<Region> _regions;
        private readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionResolver"/> class.
        /// </summary>
        public RegionResolver()
        {
            iLog.TraceFormat("** {0}()", this.GetType().Name);
            // Shared means a single resolver and region list serve every importer.
            _regions = new Collection<Region>();  
        }

        /// <summary>
        /// Gets or sets the parent element that contains visual representations of all of the regions
        /// that were added.
        /// </summary>
        /// <value>The parent element.</value>
        public FrameworkElement ParentElement { get; set; }

        /// <summary>
        /// Adds a region that is made up of a region name and a <see cref="IViewModel"/> creation function to the instance.
        /// </summary>
        /// <param name="region">The region name.</param>
        /// <param name="resolver">The resolver function used to actaully create our view.</param> 
        public void AddRegion(string region, Func<IViewModel> resolver)
        {
            iLog.Trace(">> AddRegion()");
            AddRegion(new Region(region, resolver));
            iLog.Trace("<< AddRegion()");
        }

        /// <summary>
        /// Adds a region that is made up of a region name and a <see cref="IViewModel"/> creation function to the instance.
        /// </summary>
        /// <param name="region">The region object with the necesssary properties set.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the region is specified as null.</exception>
        /// <exception cref="System.ArgumentException">The region's Name is null or empty.</exception>
        public void AddRegion(Region region)
        {
            iLog.Trace(">> AddRegion()");

            if (region == null) throw new ArgumentNullException("region");
            // A region needs a name because it is matched to a control by that name.
            if(String.IsNullOrEmpty(region.Name)) throw new ArgumentException("region.Name");

            iLog.DebugFormat("-- AddRegion() > region.Name:[{0}]", region.Name);

            // Duplicate names are not rejected; each region is resolved separately, and the first
            // control with that name wins.
            _regions.Add(region);
            iLog.Trace("<< AddRegion()");
        }

        /// <summary>
        /// Attempts to resolve all of the regions that have been added into this instance.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The <see cref="ParentElement"/> property must be set
        /// before calling this method.</exception>
        public void Resolve()
        {
            iLog.Trace(">> Resolve()");
            // ParentElement must be set before resolving, because every lookup searches from it.
            if (ParentElement == null)
                throw new InvalidOperationException("The parent element must be set before calling Resolve().");
            ResolveRegions();
            iLog.Trace("<< Resolve()");
        }

        /// <summary>
        /// Gets the regions.
        /// </summary>
        /// <value>The regions.</value>
        public IEnumerable<Region> Regions
        {
            get { return _regions; }
        }

        private IEnumerable<Region> UnresolvedRegions
        {
            get
            {
                // Regions that are already resolved are skipped, so calling Resolve again only
                // fills the ones that were missing.
                return _regions.Where(r => !r.IsResolved);
            }
        }

        private void ResolveRegions()
        {
            iLog.Trace(">> ResolveRegions()");
            // The query is lazy, and SetRegion marks regions as resolved while the loop runs, so
            // the set is filtered as it goes.
            foreach (var region in UnresolvedRegions)
            {
                ResolveRegion(region);
            }
            iLog.Trace("<< ResolveRegions()");
        }

        private void ResolveRegion(Region region)
        {
            iLog.Trace(">> ResolveRegion()");
            if (region == null) throw new ArgumentNullException("region");

            iLog.DebugFormat("-- ResolveRegion() > region.Name:[{0}]", region.Name);

            // Fist find all of the ContentControls that exist in the window.
            ContentControl regionVisual = FindRegion(region);

            // A region whose control is not found stays unresolved, so a later Resolve or Loaded
            // pass can fill it.
            if (regionVisual != null)
            {
                SetRegion(regionVisual, region);
            }

            iLog.Trace("<< ResolveRegion()");
        }

        private ContentControl FindRegion(Region region)
        {
            ContentControl regionVisual;
            iLog.Trace(">> FindRegion()");
            regionVisual = null;

            if (region is ShellRegion)
            {
                // Shell regions are found through the name scope with FindName, while other
                // regions are found by searching the visual tree.
                regionVisual = ParentElement.FindName(region.Name) as ContentControl;
            }
            else
            {
                // The visual search also looks inside each ContentControl, so regions of a layout
                // view shown in another region are found.
                regionVisual = FindContentControl(ParentElement, region.Name);
            }

            iLog.Trace("<< FindRegion()");
            return regionVisual;
        }

        private static ContentControl FindContentControl(DependencyObject element, string name)
        {
            foreach (ContentControl child in element.GetChildren<ContentControl>())
            {
                if (child.Name == name)
                    return child;

                ContentControl nested = FindContentControl(child, name);
                if (nested != null)
                    return nested;
            }

            return null;
        }

        private void SetRegion(ContentControl regionVisual, Region region)
        {
            iLog.Trace(">> SetRegion()");

            // A null resolver clears the control's content, but the region is still marked as
            // resolved.
            regionVisual.Content = region.Resolver != null ? region.Resolver() : null;

            region.IsResolved = true;
            region.Visual = regionVisual;

            // Content that has not loaded yet has no visual children, so nested regions inside it
            // can only be found after Loaded fires.
            if (!regionVisual.IsLoaded)
            {
                // resolve nested regions once the region visual has loaded
                RoutedEventHandler loaded = null;
                loaded = (sender,e) => 
                    {
                        // The handler removes itself first so that resolution runs only once for
                        // each control.
                        regionVisual.Loaded -= loaded;
                        ResolveRegions();
                    };
                regionVisual.Loaded += loaded;
            }
            iLog.Trace("<< SetRegion()");
        }
    }
}
