/*
 * A titled, ordered list of Property entries that forms one section of the property sheet.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common.Logging;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    public sealed class PropertyGroup :
        IPropertyGroup
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger ();
        private List<Property> properties = new List<Property>();

        /// <summary>
        /// The parameterless constructor throws outside design mode, as in Property; the internal
        /// constructor sets the title.
        /// </summary>
        public PropertyGroup()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                throw new InvalidOperationException("Don't call this ctor when not in design mode.");
            }
        }

        internal PropertyGroup(String name)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            Name = name;
        }

        internal void ClearProperties()
        {
            properties.Clear();
        }

        /// <summary>
        /// Entries are appended, so the displayed order is the order of AddProperty calls, and
        /// duplicate names are kept.
        /// </summary>
        internal void AddProperty(String name, Object value)
        {
            Property prop = new Property(name, value);
            properties.Add(prop);
        }

        public String Name { get; internal set; }

        public IEnumerable<IProperty> Properties
        {
            // This returns the backing list itself, typed as IEnumerable<IProperty>, so later
            // AddProperty or ClearProperties calls are visible to readers.
            get { return properties; }
        }
    }

}
