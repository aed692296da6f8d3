/*
 * Backs the license administrator's commands, routing each action to the shared license sources
 * data model, the shell, popups, dialogs or message-box events. The class keeps its own copy of
 * the current tree selection and of the local license service's state. Both are written only by
 * handlers for events it subscribes to on the message bus, and the CanExecute tests read those
 * fields. When an event changes them, the handler asks the affected commands to re-query
 * CanExecute. Removals publish a yes/no message-box event whose callback does the removal. Before
 * a local server is stopped or removed, a selection on it or one of its features is cleared.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    /// <summary>
    /// Exported with a shared creation policy, so a single instance per composition container
    /// serves every importer of ILicenseSourcesCommands and receives the bus events once.
    /// </summary>
    [Export(typeof(ILicenseSourcesCommands))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class LicenseSourcesCommands : ILicenseSourcesCommands
    {
        /// <summary>
        /// Methods bracket their work with "&gt;&gt;" and "&lt;&lt;" trace lines on this class
        /// logger.
        /// </summary>
        static private readonly ILog iLog =
            LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used to resolve view models, popups, dialogs and selection events on demand, each time a
        /// command runs, rather than holding them as fields.
        /// </summary>
        private CompositionContainer _container;
        private IMessageBus _eventAggregator;
        private ILicenseSourcesDataModel _sourcesDM;

        private IShell _shell;

        /// <summary>
        /// Written only from license service status events. It stays false until the first such
        /// event arrives, so all four local-server commands start disabled.
        /// </summary>
        bool _doesLocalLicenseServerExist;
        /// <summary>
        /// Also written only from status events. Start and Stop test it with opposite sense, so at
        /// most one of them is enabled at a time.
        /// </summary>
        bool _isLocalLicenseServerRunning;
        /// <summary>
        /// The current tree selection, which may be a license source or a feature view model, or
        /// null when nothing is selected. Source and feature selection events both overwrite it, so
        /// the most recent event of either kind wins.
        /// </summary>
        ISelectableViewModel _selectedItem;

        /// <summary>
        /// This injected dialog instance is reused, and its extension, filter and title are set
        /// again before each display.
        /// </summary>
        IOpenFileDialog _openFileDialog;

        /// <summary>
        /// Get/set the Environment being used
        /// Provided to allow for unit test to use a fake environment
        /// </summary>
        public IEnvironment Environment { get; set; }

        /// <summary>
        /// MEF supplies the arguments, and the host ID command is matched by its contract name.
        /// Every argument is checked before any field is set or any bus subscription is made, so a
        /// rejected construction leaves no handlers registered.
        /// </summary>
        [ImportingConstructor]
        public LicenseSourcesCommands(CompositionContainer container,
            IMessageBus eventAggregator,
            ILicenseSourcesDataModel sources, 
            IShell shell,
            [Import("HostIdLauncherCommand")] ICommand hostIdLauncherCommand,
            IOpenFileDialog openFileDialog)
        {
            iLog.TraceFormat("** {0}()", this.GetType().Name);

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (sources == null)
            {
                throw new ArgumentNullException("sources");
            }

            if (shell == null)
            {
                throw new ArgumentNullException("shell");
            }

            if (hostIdLauncherCommand == null)
            {
                throw new ArgumentNullException("hostIdLauncherCommand");
            }

            if (openFileDialog == null)
            {
                throw new ArgumentNullException("openFileDialog");
            }

            this._container = container;
            this._eventAggregator = eventAggregator;
            this._sourcesDM = sources;
            this._shell = shell;
            this._openFileDialog = openFileDialog;

            // Defaults to the real environment. A test can replace the property after
            // construction, and the folder browser reads it for its starting path.
            this.Environment = new ApplicationFramework.SystemWrapper.EnvironmentWrap();

            this.ImportLicenseFileCommand =
                new RelayCommand(OnImportLicenseFile);

            this.ExitCommand =
                new RelayCommand(OnExit);

            this.AddRemoteSourceCommand =
                new RelayCommand(OnAddRemoteServer);

            this.AddNodeLockedLicenseSourceCommand =
                new RelayCommand(OnAddNodelockedLicenseFolder);

            this.RemoveLicenseSourceCommand =
                new RelayCommand(
                    OnRemoveLicenseSource,
                    RemoveLicenseSourceCanExecute);

            this.PromoteLicenseSourceCommand =
                new RelayCommand(
                    OnPromoteLicenseSource,
                    PromoteLicenseSourceCanExecute);

            this.DemoteLicenseSourceCommand =
                new RelayCommand(
                    OnDemoteLicenseSource,
                    DemoteLicenseSourceCanExecute);

            this.ReviewUsageSummaryCommand =
                new RelayCommand(
                    OnReviewUsageSummary,
                    ReviewUsageSummaryCanExecute);

            // The four local license service commands are PrivilegedCommand instances, and their
            // CanExecute tests read the status flags.
            this.ConfigureLicensePortCommand =
                new PrivilegedCommand(
                    OnConfigureLicensePort,
                    ConfigureLicensePortCanExecute);

            this.StartLocalLicenseServerCommand =
                new PrivilegedCommand(
                    OnStartLicenseServer,
                    StartLicenseServerCanExecute);

            this.StopLocalLicenseServerCommand =
                new PrivilegedCommand(
                    OnStopLicenseServer,
                    StopLicenseServerCanExecute);

            this.RemoveLocalLicenseServerCommand =
                new PrivilegedCommand(
                    OnRemoveLicenseServer,
                    RemoveLicenseServerCanExecute);

            this.FeatureUsageDataCommand =
                new RelayCommand(
                    OnFeatureUsageData,
                    FeatureUsageDataCanExecute);

            // The host ID command is exposed as injected, with no CanExecute test of its own here.
            this.ShowSysIdCommand = hostIdLauncherCommand;

            this.HelpContentsCommand =
                new RelayCommand(OnHelpContents);

            // Subscriptions come last because the handlers call RaiseCanExecuteChanged on commands
            // that must already exist.
            _eventAggregator.Subscribe<ILicenseServiceStatusChanged>(
                new Action<ILicenseServiceStatusChanged>(OnLicenseServiceStatusChanged));

            _eventAggregator.Subscribe<ISelectionEvent<ILicenseSourceViewModel>>(
                new Action<ISelectionEvent<ILicenseSourceViewModel>>(OnLicenseSourceSelected));

            _eventAggregator.Subscribe<ISelectionEvent<IFeatureViewModel>>(
                new Action<ISelectionEvent<IFeatureViewModel>>(OnFeatureSelected));
        }

        public ICommand ImportLicenseFileCommand { get; protected set; }

        public ICommand ConfigureLicensePortCommand { get; protected set; }

        public ICommand OpenLicenseFileCommand { get; protected set; }

        public ICommand ExitCommand { get; protected set; }


        public ICommand AddNodeLockedLicenseSourceCommand { get; protected set; }

        public ICommand AddRemoteSourceCommand { get; protected set; }

        public ICommand RemoveLicenseSourceCommand { get; protected set; }

        public ICommand PromoteLicenseSourceCommand { get; protected set; }

        public ICommand DemoteLicenseSourceCommand { get; protected set; }

        public ICommand ReviewUsageSummaryCommand { get; protected set; }

        public ICommand FeatureUsageDataCommand { get; protected set; }

        public ICommand StartLocalLicenseServerCommand { get; protected set; }

        public ICommand StopLocalLicenseServerCommand { get; protected set; }

        public ICommand RemoveLocalLicenseServerCommand { get; protected set; }

        public ICommand ShowSysIdCommand { get; protected set; }

        public ICommand HelpContentsCommand { get; protected set; }

        /// <summary>
        /// Opens the port dialog pre-filled from the first local source. Its CanExecute requires
        /// such a source, and the method still throws if none is found.
        /// </summary>
        private void OnConfigureLicensePort()
        {
            iLog.Trace(">> OnConfigureLicensePort()");

            var configureLicensePortVM =
                _container.GetExportedValue<IConfigureLicensePortViewModel>();

            ushort? port = null;

            // Only the first local source in the list is used.
            var localDM = (
                from s in _sourcesDM.Sources
                where s is ILocalLicenseSourceDataModel
                select s).FirstOrDefault() as ILocalLicenseSourceDataModel;
            
            if (localDM == null)
            {
                throw new InvalidOperationException(
                    "LocalLicenseSourceDataModel does not exist");
            }

            // A source without a port gives null, so the dialog receives no port rather than 0.
            // Port and CurrentPort start with the same value.
            port = localDM.HasPort ? (ushort?)localDM.Port : null;

            configureLicensePortVM.Port = port;
            configureLicensePortVM.CurrentPort = port;
            configureLicensePortVM.IsLocalLicenseServerRunning =
                _isLocalLicenseServerRunning;

            var popup =
                _container.GetExportedValue<IPopupViewModel>();

            // Runs when the port view model closes. It captures localDM and the view model from
            // this call, so it acts on the source found when the dialog was opened.
            configureLicensePortVM.Close = () =>
            {
                iLog.Trace(">> PopupLifetimeClosed()");

                popup.Close();
                popup.DataModel = null;

                // Only an explicit true result applies the change; false or null just closes the
                // popup.
                if (configureLicensePortVM.Result == true)
                {
                    iLog.Trace("-- ConfigureLicenseServerVM.Result == true");
                    // A selected feature of the local source is deselected before reconfiguring. A
                    // selected source node or a feature of another source is left as it is.
                    var featureVM = _selectedItem as IFeatureViewModel;
                    if (featureVM != null)
                    {
                        if ((localDM != null) &&
                            (localDM.Features.Contains(featureVM.DataModel)))
                        {
                            featureVM.IsSelected = false;
                        }
                    }

                    _sourcesDM.ConfigureLicensePort(
                        configureLicensePortVM.Port);
                }

                iLog.Trace("<< PopupLifetimeClosed()");
            };

            popup.Title = ModuleResources.ConfigureLicenseServicePortTitle;
            popup.Content = configureLicensePortVM;
            popup.Show();

            iLog.Trace("<< OnConfigureLicensePort()");
        }

        /// <summary>
        /// Requires both that a status event reported the service as existing and that the sources
        /// list holds a local source.
        /// </summary>
        private bool ConfigureLicensePortCanExecute()
        {
            iLog.Trace(">> ConfigureLicensePortCanExecute()");

            var doesLocalExist =
                _doesLocalLicenseServerExist &&
                _sourcesDM.Sources.Any(
                s => s is ILocalLicenseSourceDataModel);

            iLog.TraceFormat("ConfigureLicensePortCanExecute = [{0}]", doesLocalExist);
            iLog.Trace("<< ConfigureLicensePortCanExecute()");

            return doesLocalExist;
        }

        /// <summary>
        /// The import runs only when the dialog returns true; cancelling, whether false or null,
        /// changes nothing.
        /// </summary>
        private void OnImportLicenseFile()
        {
            iLog.Trace(">> OnImportLicenseFile()");

            _openFileDialog.DefaultExt = ".lic";
            _openFileDialog.Filter = ModuleResources.ImportFileDlgFilter;
            _openFileDialog.Title = ModuleResources.ImportFileDlgTitle;

            var result = _openFileDialog.ShowDialog();
            if (result == true)
            {
                _sourcesDM.ImportLicenseFile(_openFileDialog.FileName);
            }

            iLog.Trace("<< OnImportLicenseFile()");
        }

        private void OnExit()
        {
            iLog.Trace(">> OnExit()");

            _shell.Close();

            iLog.Trace("<< OnExit()");
        }

        private void OnHelpContents()
        {
            iLog.Trace(">> OnHelpContents()");

            _shell.ShowHelpContents();

            iLog.Trace("<< OnHelpContents()");
        }

        private void OnStartLicenseServer()
        {
            iLog.Trace(">> OnStartLicenseServer()");

            _sourcesDM.StartLicenseServer();

            iLog.Trace("<< OnStartLicenseServer()");
        }

        /// <summary>
        /// Enabled only when the service exists and is not running.
        /// </summary>
        private bool StartLicenseServerCanExecute()
        {
            return _doesLocalLicenseServerExist && !_isLocalLicenseServerRunning;
        }

        /// <summary>
        /// The selection is cleared before stopping, so no node of the local server stays selected.
        /// </summary>
        private void OnStopLicenseServer()
        {
            iLog.Trace(">> OnStopLicenseServer()");

            UnselectLocalServerNodeOrChild();
            _sourcesDM.StopLicenseServer();

            iLog.Trace("<< OnStopLicenseServer()");
        }
        
        /// <summary>
        /// Enabled only when the service exists and is running.
        /// </summary>
        private bool StopLicenseServerCanExecute()
        {
            return _doesLocalLicenseServerExist && _isLocalLicenseServerRunning;
        }

        /// <summary>
        /// This only publishes a confirmation event. The removal runs from its response callback,
        /// and only for an affirmative response.
        /// </summary>
        private void OnRemoveLicenseServer()
        {
            iLog.Trace(">> OnRemoveLicenseServer()");

            _container.NewMessageBoxEvent()
                .Initialize(
                    "confirmYesNo",
                    string.Format(
                        CultureInfo.CurrentUICulture,
                        ModuleResources.RemoveLocalLicenseServerPrompt,
                        ModuleResources.ServiceName),
                    response =>
                    {
                        if (response.IsAffirmative())
                        {
                            OnConfirmRemoveLicenseServer();
                        }
                    })
                .Publish(_eventAggregator);

            iLog.Trace("<< OnRemoveLicenseServer()");
        }

        /// <summary>
        /// Unlike the stop path, this clears the selection by setting IsSelected directly instead
        /// of publishing a null selection event.
        /// </summary>
        private void OnConfirmRemoveLicenseServer()
        {
            iLog.Trace(">> OnConfirmRemoveLicenseServer()");
            
            if (IsSelectedItemLocalServerNodeOrChildOf())
            {
                _selectedItem.IsSelected = false;
            }
                        
            _sourcesDM.RemoveLicenseServer();
            
            iLog.Trace("<< OnConfirmRemoveLicenseServer()");
        }

        private bool RemoveLicenseServerCanExecute()
        {
            return _doesLocalLicenseServerExist;
        }

        /// <summary>
        /// The selected view model is captured when the prompt is built, so an affirmative response
        /// removes that source even if the selection changes while the prompt is open.
        /// </summary>
        private void OnRemoveLicenseSource()
        {
            iLog.Trace(">> OnRemoveLicenseSource()");

            var vm = _selectedItem as ILicenseSourceViewModel;
            
            _container.NewMessageBoxEvent()
                .Initialize(
                    "confirmYesNo",
                    string.Format(
                        CultureInfo.CurrentUICulture,
                        ModuleResources.RemovePrompt, vm.DisplayName),
                    response =>
                    {
                        if (response.IsAffirmative())
                        {
                            OnConfirmRemoveLicenseSource(vm);
                        }
                    })
                .Publish(_eventAggregator);

            iLog.Trace("<< OnRemoveLicenseSource()");
        }

        /// <summary>
        /// The source is deselected before the data model removes it.
        /// </summary>
        private void OnConfirmRemoveLicenseSource(ILicenseSourceViewModel vm)
        {
            iLog.Trace(">> OnConfirmRemoveLicenseSource()");

            vm.IsSelected = false;

            _sourcesDM.RemoveLicenseSource(
                vm.DataModel as ILicenseSourceDataModel);

            iLog.Trace("<< OnConfirmRemoveLicenseSource()");
        }

        /// <summary>
        /// Enabled for any selected source except the local one, which has its own remove command.
        /// </summary>
        private bool RemoveLicenseSourceCanExecute()
        {
            return (_selectedItem is ILicenseSourceViewModel) &&
                !(_selectedItem.DataModel is ILocalLicenseSourceDataModel);
        }

        /// <summary>
        /// Clears the selection by publishing a null selection event of the matching kind, which
        /// this class's own handlers subscribe to. A null source or a null selection returns
        /// without doing anything. A source node matches by data model reference, and a feature
        /// matches when it is in the source's Features.
        /// </summary>
        private void UnselectItemOrChild(ILicenseSourceDataModel licenseSourceDM)
        {
            if (licenseSourceDM == null)
            {
                return;
            }

            if (_selectedItem == null)
            {
                return;
            }

            if ((_selectedItem is ILicenseSourceViewModel) &&
                (_selectedItem.DataModel as ILicenseSourceDataModel ==
                 licenseSourceDM))
            {
                ISelectionEvent<ILicenseSourceViewModel> seLocal =
                    _container.GetExportedValue<ISelectionEvent<ILicenseSourceViewModel>>();
                seLocal.SelectedItem = null;
                _eventAggregator.Publish(seLocal);
            }
            else if ((_selectedItem is IFeatureViewModel) &&
                     (licenseSourceDM.Features.Contains(
                         (_selectedItem.DataModel as IFeatureDataModel))))
            {
                ISelectionEvent<IFeatureViewModel> seLocal =
                    _container.GetExportedValue<ISelectionEvent<IFeatureViewModel>>();

                seLocal.SelectedItem = null;
                _eventAggregator.Publish(seLocal);
            }
        }

        /// <summary>
        /// Returns early unless the selection is the local server or one of its features. Otherwise
        /// it clears the selection for the first local source.
        /// </summary>
        private void UnselectLocalServerNodeOrChild()
        {
            if (!IsSelectedItemLocalServerNodeOrChildOf())
            {
                return;
            }

            UnselectItemOrChild(
                (from s in _sourcesDM.Sources
                 where s is ILocalLicenseSourceDataModel
                 select s).FirstOrDefault());
        }

        /// <summary>
        /// Returns false when the list holds no local source; otherwise it checks against the first
        /// one.
        /// </summary>
        private bool IsSelectedItemLocalServerNodeOrChildOf()
        {
            iLog.Trace(">> IsSelectedItemLocalServerNodeOrChildOf()");

            var localDM =
                (from s in _sourcesDM.Sources
                 where s as ILocalLicenseSourceDataModel != null
                 select s).FirstOrDefault();

            if (localDM == null)
            {
                return false;
            }

            iLog.Trace("<< IsSelectedItemLocalServerNodeOrChildOf()");

            return IsSelectedItemServerNodeOrChildOf(localDM);
        }

        /// <summary>
        /// A null selection gives false, and a selected source node matches only by reference to
        /// the same data model. A selected feature matches when it is in the source's Features. Any
        /// other selected type throws ArgumentException.
        /// </summary>
        private bool IsSelectedItemServerNodeOrChildOf(
            ILicenseSourceDataModel licenseSourceDM)
        {
            iLog.Trace(">> IsSelectedItemServerNodeOrChildOf()");

            if (licenseSourceDM == null)
            {
                throw new ArgumentNullException("licenseSourceDM");
            }

            if (_selectedItem == null)
            {
                return false;
            }

            var serverOrSourceVM =
                _selectedItem as ILicenseSourceViewModel;

            if (serverOrSourceVM != null)
            {
                return serverOrSourceVM.DataModel == licenseSourceDM;
            }

            var featureVM = _selectedItem as IFeatureViewModel;
            if (featureVM == null)
            {
                throw new ArgumentException(
                    "The selected item is an unexpected type.");
            }
            iLog.Trace("<< IsSelectedItemServerNodeOrChildOf()");

            return licenseSourceDM.Features.Contains(featureVM.DataModel);
        }

        /// <summary>
        /// Forwards to the selected feature's own review command with a null parameter.
        /// FeatureUsageDataCanExecute enables this only while a feature is selected.
        /// </summary>
        private void OnFeatureUsageData()
        {
            iLog.Trace(">> OnFeatureUsageData()");

            ((_selectedItem as IFeatureViewModel).ReviewUsageDataCommand as
                ICommand).Execute(null);

            iLog.Trace("<< OnFeatureUsageData()");
        }

        private bool FeatureUsageDataCanExecute()
        {
            return (_selectedItem is IFeatureViewModel);
        }

        /// <summary>
        /// Asks the data model to move the selected source up. A selection that is not a source, or
        /// has no source data model, does nothing.
        /// </summary>
        private void OnPromoteLicenseSource()
        {
            iLog.Trace(">> OnPromoteLicenseSource()");

            var vm = _selectedItem as ILicenseSourceViewModel;
            if (vm != null)
            {
                var lDM = vm.DataModel as ILicenseSourceDataModel;
                if (lDM != null)
                {
                    _sourcesDM.PromoteLicenseSource(lDM);
                }
            }

            iLog.Trace("<< OnPromoteLicenseSource()");
        }

        /// <summary>
        /// Disabled when the selected source is already first. For sources [A, B, C], A cannot be
        /// promoted and C cannot be demoted. With a single source, both commands are disabled.
        /// </summary>
        private bool PromoteLicenseSourceCanExecute()
        {
            var vm = _selectedItem as ILicenseSourceViewModel;
            if (vm == null) return false;

            var lDM = vm.DataModel as ILicenseSourceDataModel;
            if (lDM == null) return false;

            return _sourcesDM.Sources.FirstOrDefault() != lDM;
        }

        /// <summary>
        /// The demote counterpart of OnPromoteLicenseSource, with the same checks on the selection.
        /// </summary>
        private void OnDemoteLicenseSource()
        {
            iLog.Trace(">> OnDemoteLicenseSource()");
            
            var vm = _selectedItem as ILicenseSourceViewModel;
            if (vm != null)
            {
                var lDM = vm.DataModel as ILicenseSourceDataModel;
                if (lDM != null)
                {
                    _sourcesDM.DemoteLicenseSource(lDM);
                }
            }

            iLog.Trace("<< OnDemoteLicenseSource()");
        }

        /// <summary>
        /// Disabled when the selected source is already last in the list.
        /// </summary>
        private bool DemoteLicenseSourceCanExecute()
        {
            var vm = _selectedItem as ILicenseSourceViewModel;
            if (vm == null) return false;

            var lDM = vm.DataModel as ILicenseSourceDataModel;
            if (lDM == null) return false;

            return _sourcesDM.Sources.LastOrDefault() != lDM;
        }

        /// <summary>
        /// Asks the selected source view model to refresh its usage view.
        /// </summary>
        private void OnReviewUsageSummary()
        {
            iLog.Trace(">> OnReviewUsageSummary()");

            (_selectedItem as ILicenseSourceViewModel).UpdateUsageViewModel();

            iLog.Trace("<< OnReviewUsageSummary()");
        }

        /// <summary>
        /// Enabled only while a license source, not a feature, is selected.
        /// </summary>
        private bool ReviewUsageSummaryCanExecute()
        {
            return (_selectedItem is ILicenseSourceViewModel);
        }

        /// <summary>
        /// Shows an editor for a freshly resolved server data model. The close callback only hides
        /// the popup and clears its DataModel; this method never adds to the sources list itself.
        /// </summary>
        private void OnAddRemoteServer()
        {
            iLog.Trace(">> OnAddRemoteServer()");

            var vm = _container.GetExportedValue<IEditableLicenseSourceViewModel>();
            var dm = _container.GetExportedValue<IServerLicenseSourceDataModel>();

            vm.DataModel = dm;

            var popup = _container.GetExportedValue<IPopupViewModel>();

            vm.Close = () =>
            {
                popup.Close();
                popup.DataModel = null;
            };
            popup.Title = ModuleResources.TitleAddConcurrentLicenseSource;
            popup.Content = vm;
            popup.Show();

            iLog.Trace("<< OnAddRemoteServer()");
        }
                
        /// <summary>
        /// Asks for a folder and adds it as a node-locked source. The dialog repeats until a
        /// non-blank, unused folder is chosen or the user cancels. Cancelling leaves folder empty,
        /// so nothing is added.
        /// </summary>
        private void OnAddNodelockedLicenseFolder()
        {
            iLog.Trace(">> OnAddNodelockedLicenseFolder()");

            var fbd = _container.NewFolderBrowserDialog();
            fbd.Description = ModuleResources.BrowseForLicenseFolderLabel;

            // The starting path is taken from the Environment property, so a test environment
            // controls it.
            fbd.SelectedPath =
                Environment.GetFolderPath(
                System.Environment.SpecialFolder.MyComputer);

            fbd.ShowNewFolderButton = false;

            var folder = string.Empty;
            
            // A blank path returned with a true result keeps folder blank and reopens the dialog.
            while (string.IsNullOrWhiteSpace(folder) &&
                   (fbd.ShowDialog() == true))
            {
                folder = fbd.SelectedPath;
                iLog.TraceFormat(
                    "-- SelectedPath = [{0}]",
                    folder);

                // Names are compared ordinally, ignoring case. For example, with a source named
                // C:\Licenses, picking c:\licenses matches, shows the warning and resets folder so
                // the dialog reappears.
                if (_sourcesDM.Sources.Any(s => string.Compare(s.Name, folder, StringComparison.OrdinalIgnoreCase ) == 0))
                {
                    iLog.TraceFormat("-- [{0}] exists.  Redisplay browser starting at this folder", folder);
                    
                    _container.NewMessageBoxEvent()
                        .Initialize(
                            "warnOK",
                            ModuleResources.NodelockedFolderAlreadyExists)
                        .Publish(_eventAggregator);

                    folder = string.Empty;
                }
            }

            if (!string.IsNullOrWhiteSpace(folder))
            {
                iLog.TraceFormat(
                    "-- Got a good folder, add a new source to the collection = [{0}]",
                    folder);

                // A folder source has no port, so HasPort is false and Port is 0.
                var newDM =
                    new Source
                        {
                            Name = folder,
                            IsFolder = true,
                            HasPort = false,
                            Port = 0
                        };
                _sourcesDM.AddLicenseSource(newDM);
            }

            iLog.Trace("<< OnAddNodelockedLicenseFolder()");
        }

        /// <summary>
        /// A null selection tells the previous item to deselect before the field is cleared. A
        /// non-null selection replaces the field without touching the old item.
        /// </summary>
        private void OnLicenseSourceSelected(ISelectionEvent<ILicenseSourceViewModel> payload)
        {
            if ((payload.SelectedItem == null) && (_selectedItem != null))
            {
                // deselect the previously selected item
                _selectedItem.IsSelected = false;
            }

            _selectedItem = payload.SelectedItem;

            // Every command that reads _selectedItem is refreshed, since a source selection also
            // ends a feature selection.
            RemoveLicenseSourceCommand.RaiseCanExecuteChanged();
            PromoteLicenseSourceCommand.RaiseCanExecuteChanged();
            DemoteLicenseSourceCommand.RaiseCanExecuteChanged();
            ReviewUsageSummaryCommand.RaiseCanExecuteChanged();
            FeatureUsageDataCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Follows the same null handling as OnLicenseSourceSelected.
        /// </summary>
        private void OnFeatureSelected(ISelectionEvent<IFeatureViewModel> payload)
        {
            if ((payload.SelectedItem == null) && (_selectedItem != null))
            {
                // deselect the previously selected item
                _selectedItem.IsSelected = false;
            }

            _selectedItem = payload.SelectedItem;
            // The source commands read _selectedItem too, so a feature selection refreshes them
            // as well.
            FeatureUsageDataCommand.RaiseCanExecuteChanged();
            RemoveLicenseSourceCommand.RaiseCanExecuteChanged();
            PromoteLicenseSourceCommand.RaiseCanExecuteChanged();
            DemoteLicenseSourceCommand.RaiseCanExecuteChanged();
            ReviewUsageSummaryCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Both flags are overwritten from each status event. Only the four local-server commands
        /// are refreshed, since the selection commands do not read these flags.
        /// </summary>
        private void OnLicenseServiceStatusChanged(ILicenseServiceStatusChanged payload)
        {
            _doesLocalLicenseServerExist = payload.Exists;
            _isLocalLicenseServerRunning = payload.IsRunning;

            this.StartLocalLicenseServerCommand.RaiseCanExecuteChanged();
            this.StopLocalLicenseServerCommand.RaiseCanExecuteChanged();
            this.RemoveLocalLicenseServerCommand.RaiseCanExecuteChanged();
            this.ConfigureLicensePortCommand.RaiseCanExecuteChanged();
        }
    }
}
