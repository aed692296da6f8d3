using System;
using System.ComponentModel.Composition;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Xceed.Wpf.Toolkit;

namespace Pelrenor.ApplicationFramework.ViewModels
{
    /// <summary>
    /// Exported as a shared part, so the container hands every importer the same popup and a single
    /// window state backs all callers.
    /// </summary>
    [Export(typeof(IPopupViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class PopupViewModel : ViewModelBase, IPopupViewModel
    {
        #region Variables

        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        private readonly IShell _shell;
        private readonly IPopupView _view;
        private string _title;
        private IViewModel _content;
        private WindowState _windowState;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public PopupViewModel(IShell shell, IPopupView view)
        {
            // Traces the concrete type name, so a subclass logs under its own name while the
            // logger stays this class's.
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (shell == null) { throw new ArgumentNullException("shell"); }
            if (view == null) { throw new ArgumentNullException("view"); }

            _shell = shell;
            _view = view;

            // The view binds to this instance from construction on; the view is imported alongside
            // it and is never replaced afterwards.
            _view.DataContext = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the title of the popup.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                // Assigning the same string raises no change notification.
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets the popup content.
        /// </summary>
        public IViewModel Content
        {
            get { return _content; }
            set
            {
                // Compares by reference, so handing over an equal but distinct view model still
                // counts as a change and is announced.
                if (!ReferenceEquals(_content, value))
                {
                    _content = value;
                    OnPropertyChanged("Content");

                    // NOTE The popup window must work in conjunction with the
                    //      content. When the content is cleared, the window
                    //      should be closed.
                    if (_content == null)
                    {
                        // Setting Closed here runs the WindowState setter, which may call the
                        // content's close action; by then the content is already null, so no close
                        // action runs from this path.
                        WindowState = WindowState.Closed;
                    }
                }
            }
        }

        #endregion

        #region Methods

        public void Show()
        {
            // The flag is set before the state changes so the WindowState setter sees the popup as
            // displayed.
            _shell.IsPopupDisplayed = true;
            WindowState = WindowState.Open;
        }

        /// <summary>
        /// Clearing the content also sets the window state to Closed; the shell flag is dropped
        /// only afterwards.
        /// </summary>
        public void Close()
        {
            // If the content is closing, the window should
            // be closed, which will clear the content.
            Content = null;
            // Dropping the flag after the content is gone stops a later Closed transition from
            // trying to close content again.
            _shell.IsPopupDisplayed = false;
        }

        /// <summary>
        /// Handle the window transitioning to the closing state.
        /// </summary>
        public WindowState WindowState
        {
            get { return _windowState; }
            set
            {
                // Only real transitions raise the notification and the close check, so repeating
                // Closed does nothing.
                if (_windowState != value)
                {
                    _windowState = value;
                    OnPropertyChanged("WindowState");

                    // NOTE If the popup is being closed and the content is currently
                    //      displayed, the close event must be raised on the content.
                    if (_shell.IsPopupDisplayed && _windowState == WindowState.Closed)
                    {
                        var lifetime = _content as IPopupLifetime;
                        // Content without IPopupLifetime, or with no close action assigned, is
                        // left as it is.
                        if (lifetime != null) { lifetime.Close(); }
                    }
                }
            }
        }

        #endregion
    }
}
