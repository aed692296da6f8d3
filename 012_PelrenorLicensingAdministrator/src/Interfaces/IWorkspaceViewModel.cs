/*
 * Workspace region that displays content through Show, empties it through Clear and reports the
 * current view model as CurrentContent.
 */
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IWorkspaceViewModel : IViewModel
    {
        void Clear();
        void Show(IViewModel content);

        IViewModel CurrentContent { get; }
    }
}
