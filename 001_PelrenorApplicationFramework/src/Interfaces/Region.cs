namespace Pelrenor.ApplicationFramework.Interfaces
{
    #region Using Directives
    using System;
    using System.Windows.Controls;
    #endregion


    /// <summary>
    /// Represents a named region and provides information about how to resolve the region.
    /// </summary>
    public class Region
    {

        //
        // Construction
        //
        public Region(string name, Func<IViewModel> resolver)
        {
            // Name must match the x:Name of a ContentControl in the parent element's XAML.
            Name = name;
            Resolver = resolver;
            // Regions start unresolved; the flag is then settable by code outside this class.
            IsResolved = false;
        }


        //
        // Properties
        //
        /// <summary>
        /// Gets the name of the region as found in XAML.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Indicates if the region has been resolved. 
        /// </summary>
        /// <remarks>
        /// This was added to enable us to ignore a region that has been user-closed.
        /// </remarks>
        public bool IsResolved { get; set; }

        /// <summary>
        /// Gets a reference to a method to resolve the region's content.
        /// </summary>
        public Func<IViewModel> Resolver { get; private set; }

        /// <summary>
        /// Gets or sets the ContentControl used to display the region's content.
        /// </summary>
        public ContentControl Visual { get; set; }

    }

    /// <summary>
    /// Marks the regions that the shell itself registers, as distinct from those the layout adds.
    /// </summary>
    internal class ShellRegion : Region
    {
        /// <summary>
        /// Create an instance of a region.
        /// </summary>
        /// <param name="name">Name of region.</param>
        /// <param name="resolver">Method to resolve content.</param>
        public ShellRegion(string name, Func<IViewModel> resolver)
            : base(name, resolver)
        {
        }
    }
}
