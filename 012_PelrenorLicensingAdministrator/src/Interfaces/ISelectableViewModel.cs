/*
 * View model with a settable selection flag, extended by the source and feature view models.
 */
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ISelectableViewModel : IViewModel
    {
        bool IsSelected { get; set; }
    }
}
