/*
 * Holds the single view model shown in the application's shared workspace area; Show replaces it,
 * Clear empties it, and bindings learn of either change through CurrentContent.
 */
namespace Pelrenor.Licensing.Administrator.ViewModels {
    using System.ComponentModel.Composition;
    using Pelrenor.ApplicationFramework;
    using Pelrenor.ApplicationFramework.Interfaces;
    using Pelrenor.Licensing.Administrator.Interfaces;

    [Export(typeof(IWorkspaceViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class WorkspaceViewModel : ViewModelBase, IWorkspaceViewModel {
        #region Private Data
        private IViewModel _currentContent; 
        #endregion Private Data

        #region Constructor
        [ImportingConstructor]
        public WorkspaceViewModel() {
        } 
        #endregion Constructor

        #region Public Properties
        public IViewModel CurrentContent {
            get { return _currentContent; }
            private set {
                // Assigning the same instance again raises no change notification, so showing the
                // current content again does not refresh bindings.
                if (_currentContent != value) {
                    _currentContent = value;
                    OnPropertyChanged("CurrentContent");
                }
            }
        }
        #endregion Public Properties

        #region IWorkspaceViewModel
        public void Clear() {
            CurrentContent = null;
        }

        public void Show(IViewModel content) {
            CurrentContent = content;
        }
        #endregion IWorkspaceViewModel
    }
}
