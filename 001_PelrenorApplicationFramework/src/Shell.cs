/*
 * Serves as the application's main window and its IShell entry point, exported as a single shared
 * instance. Dependencies are imported lazily, so each view model or service is created only when
 * it is first used. The host calls Initialize to set the icon and title and to start the
 * notification presenter, then ResolveRegions to place views in the window, then Show. While a
 * popup is displayed the window refuses to close. After it closes, every exported IPersistSettings
 * saves its state.
 */
namespace Pelrenor.ApplicationFramework
{
    #region Using Directives
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;

    using Common.Logging;
    using Pelrenor.ApplicationFramework.Interfaces;
    using Pelrenor.ApplicationFramework.Support;
    #endregion


    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IShell))]
    public partial class Shell : Window, IShell
    {
        #region Fields
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        #endregion


        #region Imports
        [Import]
        private Lazy<IApplicationLayoutViewModel> _layoutViewModel;

        [Import]
        private Lazy<IPopupViewModel> _popupViewModel;

        [Import]
        private Lazy<INotificationPresenterViewModel> _notificationPresenterViewModel;

        [Import]
        private Lazy<IRegionResolver> _regionResolver;

        [Import]
        private Lazy<CompositionContainer> _container;

        /// <summary>
        /// Gathers every exported IPersistSettings part. SaveSettings calls Save on each in turn;
        /// an exception from one propagates, and the rest are not saved.
        /// </summary>
        [ImportMany]
        private System.Collections.Generic.IEnumerable<IPersistSettings> _persistSettings;

        [Import]
        private Lazy<IIdentityHelper> _identityHelper;
        #endregion


        #region Construction
        public Shell()
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            InitializeComponent();
        }
        #endregion


        #region Window Overrides
        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling here keeps the window open while IsPopupDisplayed is true; base.OnClosing
            // still runs, so Closing handlers see the cancelled state.
            if (IsPopupDisplayed)
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }
        #endregion


        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Runs after the window has closed, so the settings are saved only once the close has
            // actually gone through, never on a cancelled close.
            SaveSettings();
        }


        #region IShell
        void IShell.Initialize()
        {
            iLog.Trace(">> IShell.Initialize()");

            // Setup the application frame
            ApplicationIcon = _layoutViewModel.Value.ApplicationIcon;
            string title = _layoutViewModel.Value.ApplicationTitle;

            // When the process runs with administrator rights, the resource suffix is appended to
            // the layout's title, so the window title shows the mode.
            if (_identityHelper.Value.HasElevatedPrivileges)
                title += ModuleResources.TitleAdministratorMode;

            ApplicationTitle = title;

            // Setup internal support
            NotificationPresenter.Initialize(_container.Value);

            iLog.Trace(">> IShell.Initialize()");
        }

        void IShell.ResolveRegions()
        {
            iLog.Trace(">> IShell.ResolveRegions()");

            // Provide the region resolver with the parent element so, 
            // it can look for the regions, set the content controls, and make the visible.
            _regionResolver.Value.ParentElement = this;

            // Each resolver is a lambda that reads the Lazy's Value, so the view model is created
            // only when the region is resolved, not when it is added.
            _regionResolver.Value.AddRegion(
                new ShellRegion("PopupRegion",
                () => { return _popupViewModel.Value; })
            );

            _regionResolver.Value.AddRegion(
                new ShellRegion("NotificationRegion",
                () => { return _notificationPresenterViewModel.Value; })
            );

            _regionResolver.Value.AddRegion(
                new ShellRegion("LayoutRegion",
                () => { return _layoutViewModel.Value; })
            );

            // Allow Layout to add to shell
            _layoutViewModel.Value.AddRegions(_regionResolver.Value);

            // Resolve them all
            _regionResolver.Value.Resolve();

            iLog.Trace("<< IShell.ResolveRegions()");
        }

        void IShell.Show()
        {
            iLog.Trace(">> IShell.Show()");
            Show();
            iLog.Trace("<< IShell.Show()");
        }

        void IShell.Close()
        {
            iLog.Trace(">> IShell.Close()");
            Close();
            iLog.Trace("<< IShell.Close()");
        }

        void IShell.ShowHelpContents()
        {
            iLog.Trace(">> IShell.ShowHelpContents()");
            _layoutViewModel.Value.ShowHelpContents();
            iLog.Trace("<< IShell.ShowHelpContents()");
        }

        void IShell.ShowHelpAbout()
        {
            iLog.Trace(">> IShell.ShowHelpAbout()");
            _layoutViewModel.Value.ShowHelpAbout();
            iLog.Trace("<< IShell.ShowHelpAbout()");
        }

        /// <summary>
        /// Lets code that only holds IShell show or clear the popup state that OnClosing checks.
        /// </summary>
        bool IShell.IsPopupDisplayed
        {
            get { return IsPopupDisplayed; }
            set { IsPopupDisplayed = value; }
        }
        #endregion


        #region Properties
        /// <summary>
        /// Defaults to false, so the window can close until something marks a popup as shown.
        /// </summary>
        public static readonly DependencyProperty IsPopupDisplayedProperty =
            DependencyProperty.Register(
                "IsPopupDisplayed",
                typeof(bool),
                typeof(Shell),
                new UIPropertyMetadata(false));
        public bool IsPopupDisplayed
        {
            get { return (bool)GetValue(IsPopupDisplayedProperty); }
            set { SetValue(IsPopupDisplayedProperty, value); }
        }

        public static readonly DependencyProperty ApplicationIconProperty =
            DependencyProperty.Register(
                "ApplicationIcon",
                typeof(Uri),
                typeof(Shell),
                new UIPropertyMetadata(null));
        public Uri ApplicationIcon
        {
            get { return (Uri)GetValue(ApplicationIconProperty); }
            set { SetValue(ApplicationIconProperty, value); }
        }

        /// <summary>
        /// The placeholder default is shown only until Initialize sets the real title.
        /// </summary>
        public static readonly DependencyProperty ApplicationTitleProperty =
            DependencyProperty.Register(
                "ApplicationTitle",
                typeof(string),
                typeof(Shell),
                new UIPropertyMetadata("ApplicationTitle goes here"));
        public string ApplicationTitle
        {
            get { return (string)GetValue(ApplicationTitleProperty); }
            set { SetValue(ApplicationTitleProperty, value); }
        }
        #endregion


        private void SaveSettings()
        {
            iLog.Trace(">> SaveSettings()");

            // Let the persistors save their settings
            iLog.Trace("Begin: persist the settings");
            foreach (IPersistSettings persistSetting in _persistSettings)
            {
                persistSetting.Save();
            }
            iLog.Trace("End: persist the settings");

            iLog.Trace("<< SaveSettings()");
        }


        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);

            /// Allow for the window to be appear at its desired size first.
            /// If we don't do this, it's min width and height = 0
            /// (or whatever they were when the persisted state was saved)
            MinWidth = ActualWidth;
            // The window's first measured size becomes its minimum, so it cannot later shrink
            // below the size the content asked for.
            MinHeight = ActualHeight;
            // Clearing SizeToContent after the first layout stops the window from resizing itself
            // to its content, so sizes set later take effect.
            ClearValue(Window.SizeToContentProperty);
        }
    }
}
