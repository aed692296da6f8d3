/*
 * A named sequence of IProperty items; IPropertiesViewModel exposes a sequence of these.
 */
using System.Collections.Generic;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IPropertyGroup
    {
        string Name { get; }
        IEnumerable<IProperty> Properties { get; }
    }
}
