/*
 * View model presenting feature properties as named groups plus user details, with flags for
 * whether it is populated and whether it is busy.
 */
using System.Collections.Generic;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IPropertiesViewModel : IViewModel
    {
        IEnumerable<IPropertyGroup> PropertyGroups { get; }
        IEnumerable<IUserDetails> UserDetails { get; }

        bool IsPopulated { get; }
        bool IsBusy { get; }
    }
}
