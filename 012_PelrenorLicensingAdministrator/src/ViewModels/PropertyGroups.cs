/*
 * A read-only collection of property groups. ReadOnlyCollection wraps the given list without
 * copying it, so changes to that list show through, and a null list throws ArgumentNullException.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.Logging;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    public sealed class PropertyGroups :
        ReadOnlyCollection<IPropertyGroup>
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger ();

        public PropertyGroups(IList<IPropertyGroup> groups) :
            base(groups)
        {
            iLog.TraceFormat("** {0}()", this.GetType().Name);
        }
    }

}
