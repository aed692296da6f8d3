/*
 * Keeps the ordered list of license sources that the administrator shows, and mirrors every change
 * to it back into source storage. Loading is asynchronous: storage hands back the saved sources,
 * each one becomes a folder, local or server data model, and then the local license service is
 * probed for existence and then for running state. Each path ends with one
 * ILicenseServiceStatusChanged publication (except a failed source load) and a single OnDataLoaded
 * call, all on the Dispatcher. Once loading has run, any add, remove or move in the collection
 * causes a full Save, while replacing a source's settings in place needs an explicit Save after
 * reconfiguring.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Common.Logging;

using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.ApplicationFramework.SystemWrapper;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;

namespace Pelrenor.Licensing.Administrator.DataModels
{
    /// <summary>
    /// One shared MEF instance serves both as the sources model and as a settings persister, so
    /// every importer sees the same source list.
    /// </summary>
    [Export(typeof(ILicenseSourcesDataModel))]
    [Export(typeof(IPersistSettings))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class LicenseSourcesDataModel : DataModelBase, ILicenseSourcesDataModel, IPersistSettings
    {
        /// <summary>
        /// Used to create new source data models and status-change messages, so each resolve
        /// depends on how the container registers those exports.
        /// </summary>
        private CompositionContainer _container;
        /// <summary>
        /// Order matters: it is the saved order and the order that Promote, Demote and Move change.
        /// </summary>
        private ObservableCollection<ILicenseSourceDataModel> _sources;
        private readonly ISourceStorage _sourceStorage;
        private readonly IAsyncLicenseProvider _licenseProvider;
        private readonly IMessageBus _eventAggregator;
        private readonly IExceptionHelper _exceptionHelper;
        private ILicenseFolderProvider _licenseFolderProvider;
        private IIdentityHelper _identityHelper;

        /// <summary>
        /// ImportLicenseFile checks file existence through this wrapper; it starts as a FileWrap
        /// and can be replaced.
        /// </summary>
        public IFile File { get; set; }

        [ImportingConstructor]
        public LicenseSourcesDataModel(CompositionContainer container,
            [Import("LicensingAPI", typeof(ISourceStorage))] ISourceStorage sourceStorage,
            [Import(typeof(IAsyncLicenseProvider))] IAsyncLicenseProvider licenseProvider,
            IMessageBus eventAggregator,
            IExceptionHelper exceptionHelper,
            ILicenseFolderProvider licenseFolderProvider,
            IIdentityHelper identityHelper)
        {
            // Each dependency is required; a missing one fails construction at once rather than on
            // first use.
            iLog.TraceFormat("** {0}()", GetType().Name);
            if (sourceStorage == null) { throw new ArgumentNullException("sourceStorage"); }
            if (container == null) { throw new ArgumentNullException("container"); }
            if (licenseProvider == null) { throw new ArgumentNullException("licenseProvider"); }
            if (eventAggregator == null) { throw new ArgumentNullException("eventAggregator"); }
            if (exceptionHelper == null) { throw new ArgumentNullException("exceptionHelper"); }
            if (licenseFolderProvider == null) { throw new ArgumentNullException("licenseFolderProvider"); }
            if (identityHelper == null) { throw new ArgumentNullException("identityHelper"); }

            _container = container;
            _sourceStorage = sourceStorage;
            _licenseProvider = licenseProvider;
            _eventAggregator = eventAggregator;
            _exceptionHelper = exceptionHelper;
            _licenseFolderProvider = licenseFolderProvider;
            _identityHelper = identityHelper;

            // Starts empty with no CollectionChanged handler, so filling it during the first load
            // does not trigger saves.
            _sources = new ObservableCollection<ILicenseSourceDataModel>();
            File = new FileWrap();
        }

        protected override void DoLoadData()
        {
            iLog.Trace(">> DoLoadData()");
            // Returns at once; the list is filled later in LoadSourcesCallback.
            _sourceStorage.LoadSources((s, ex) => LoadSourcesCallback(s, ex));
            iLog.Trace("<< DoLoadData()");
        }

        /// <summary>
        /// Runs on whatever thread storage uses, so all collection work is marshalled to the
        /// Dispatcher before touching the ObservableCollection.
        /// </summary>
        private void LoadSourcesCallback(IEnumerable<ISource> sources, Exception ex)
        {
            iLog.Trace(">> LoadSourcesCallback()");

            SmartDispatcher.BeginInvoke(Dispatcher, () =>
            {
                iLog.Trace(">> LoadSourcesCallback().BeginInvoke");

                if (ex == null)
                {
                    foreach (ISource source in sources)
                    {
                        AddLicenseSourceInternal(source);
                    }

                    // fire and forget
                    _licenseProvider.DoesLicenseServerExistAsync(ModuleResources.ServiceName, InitializeOnDoesLicenseServerExistCompleted);
                }
                else
                {
                    iLog.Error("exception from _sourceStorage.LoadSources", ex);
                    // On a load failure the list stays empty and no service status is published,
                    // but loading is still reported finished.
                    OnDataLoaded();
                }

                // Attached only after the initial sources are added, so loading never writes back;
                // it is attached on the failure path too, so later edits still save.
                _sources.CollectionChanged += OnSourcesCollectionChanged;

                iLog.Trace("<< LoadSourcesCallback().BeginInvoke");
            });

            iLog.Trace("<< LoadSourcesCallback()");
        }

        /// <summary>
        /// When the service exists, the running check is started straight from the callback thread
        /// and its own callback finishes loading; only the missing-service branch publishes here.
        /// </summary>
        private void InitializeOnDoesLicenseServerExistCompleted(bool exists, Exception ex)
        {
            iLog.Trace(">> InitializeOnDoesLicenseServerExistCompleted()");

            if (exists)
            {
                _licenseProvider.IsLicenseServerRunningAsync(ModuleResources.ServiceName, IsLicenseServerRunningCallback);
            }
            else
            {
                SmartDispatcher.BeginInvoke(Dispatcher, () =>
                {
                    iLog.Trace(">> InitializeOnDoesLicenseServerExistCompleted().BeginInvoke");
                    if (ex != null)
                    {
                        iLog.Error("-- InitializeOnDoesLicenseServerExistCompleted() >", ex);
                    }

                    // A fresh status message is resolved from the container for each publication,
                    // then filled in and sent over the message bus.
                    var svcStatusChanged = _container.GetExportedValue<ILicenseServiceStatusChanged>();
                    svcStatusChanged.Exists = false;
                    svcStatusChanged.IsRunning = false;
                    _eventAggregator.Publish(svcStatusChanged);

                    OnDataLoaded();

                    iLog.Trace("<< InitializeOnDoesLicenseServerExistCompleted().BeginInvoke");
                });
            }

            iLog.Trace("<< InitializeOnDoesLicenseServerExistCompleted()");
        }

        public ObservableCollection<ILicenseSourceDataModel> Sources
        {
            get { return _sources; }
        }

        /// <summary>
        /// A null port means no fixed port: null gives HasPort false and Port 0, while 27000 gives
        /// HasPort true and Port 27000.
        /// </summary>
        public void ConfigureLicensePort(ushort? port)
        {
            iLog.Trace(">> ConfigureLicensePort");
            iLog.DebugFormat("Port = [{0}]", port);

            // Throws when no local source is in the list.
            var localDm = _sources.FirstOrDefault(s => s is ILocalLicenseSourceDataModel) as ILocalLicenseSourceDataModel;
            if (localDm == null)
            {
                throw new InvalidOperationException("LocalLicenseSourceDataModel does not exist.");
            }
            var oldSource = localDm.Source;
            // A new Source replaces the old one rather than editing it, so the old object can be
            // put back if reconfiguring fails.
            localDm.Source = new Source
            {
                Name = oldSource.Name,
                HasPort = port != null, 
                Port = port.HasValue ? port.Value : default(ushort), 
                IsFolder = oldSource.IsFolder
            };

            // Changing a member's Source does not raise CollectionChanged, so the success path
            // reloads the local model and then saves explicitly.
            Action onReconfigureSuccessful = () => localDm.LoadData(() => { Save(); });
            Action<Exception> onFailToReconfigure = (e) =>
            {
                _exceptionHelper.HandleError(e, "SetLicensePort", ModuleResources.ErrorConfiguringLicenseService);
                // Restores the previous settings so the model matches the service that failed to
                // change.
                localDm.Source = oldSource;
            };

            localDm.ReconfigureLicenseServer(onReconfigureSuccessful, onFailToReconfigure);

            iLog.Trace("<< ConfigureLicensePort");
        }

        public void ImportLicenseFile(string file)
        {
            iLog.Trace(">> ImportLicenseFile");

            if (string.IsNullOrWhiteSpace(file))
            {
                throw new ArgumentException("file parameter must contain a value");
            }
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(ModuleResources.ErrorLicenseFileNotFound, file);
            }
            iLog.DebugFormat("LicenseFile = [{0}]", file);

            // Non-concurrent files go into the license folder source; concurrent files go to the
            // local license service, which needs elevated rights.
            if (!_licenseFolderProvider.IsConcurrentFile(file))
            {
                string folder = _licenseFolderProvider.GetLicenseFolder();
                // Folder sources are matched by exact, case-sensitive name against the license
                // folder path.
                var folderDm = _sources.Where(s => s.Name == folder).FirstOrDefault();
                if (folderDm == null)
                {
                    var newSource = new Source
                    {
                        Name = folder,
                        IsFolder = true, 
                        HasPort = false,
                        Port = default(ushort)
                    };

                    // Adding goes through validation, loads the new model and, via
                    // CollectionChanged, saves; AddLicenseSource returns nothing, so the new model
                    // is looked up again by name.
                    AddLicenseSource(newSource);
                    folderDm = _sources.Where(s => s.Name == folder).FirstOrDefault();
                }
                folderDm.ImportLicenseFile(file);
            }
            else
            {
                // Without elevated rights the error is reported through the exception helper and
                // the method returns without throwing.
                if (!_identityHelper.HasElevatedPrivileges)
                {
                    _exceptionHelper.HandleError(null, "ImportLicenseFile", ModuleResources.ErrorRequireAdminPriv);
                    return;
                }

                var localDmExists = true;
                var localDm = _sources.FirstOrDefault(s => s is ILocalLicenseSourceDataModel) as ILocalLicenseSourceDataModel;
                if (localDm == null)
                {
                    localDmExists = false;
                    var source = new Source
                    {
                        Name = Environment.MachineName, 
                        HasPort = false, 
                        Port = default(ushort), 
                        IsFolder = false
                    };
                    // The created model is not added to the list yet; it joins only if
                    // reconfiguring succeeds.
                    localDm = CreateLocalLicenseService(source);
                }

                // The file is imported before the server is reconfigured, so the reconfigure step
                // works with the new license.
                localDm.ImportLicenseFile(file);

                Action onReconfigureSuccessful = () =>
                {
                    localDm.LoadData(() => { Save(); });
                };

                // If the local model was just created, the success action is swapped: adding it
                // raises CollectionChanged, which saves, so only a load with an empty completion
                // is needed.
                if (!_sources.Any(s => s is ILocalLicenseSourceDataModel))
                {
                    onReconfigureSuccessful = () =>
                    {
                        iLog.Debug("-- OpenLicenseFile.onReconfigureSuccessful() > adding source as license source");
                        _sources.Add(localDm);
                        localDm.LoadData(() => { });
                    };
                }

                Action<Exception> onFailToReconfigure = (e) =>
                {
                    _exceptionHelper.HandleError(e, "ImportLicenseFile", ModuleResources.ErrorConfiguringLicenseService);
                };

                localDm.ReconfigureLicenseServer(onReconfigureSuccessful, onFailToReconfigure);
            }

            iLog.Trace("<< ImportLicenseFile");
        }

        public void StartLicenseServer()
        {
            iLog.Trace(">> StartLicenseServer()");
            // These three operations resolve the local model from the container instead of
            // searching the list.
            var localDm = _container.GetExportedValue<ILocalLicenseSourceDataModel>();
            localDm.StartLicenseServer();
            iLog.Trace("<< StartLicenseServer()");
        }

        public void StopLicenseServer()
        {
            iLog.Trace(">> StopLicenseServer()");
            var localDm = _container.GetExportedValue<ILocalLicenseSourceDataModel>();
            localDm.StopLicenseServer();
            iLog.Trace("<< StopLicenseServer()");
        }

        public void RemoveLicenseServer()
        {
            iLog.Trace(">> RemoveLicenseServer()");
            var localDm = _container.GetExportedValue<ILocalLicenseSourceDataModel>();
            // Removal finishes asynchronously; OnLocalLicenseServerRemoved updates the list and
            // status afterwards.
            localDm.RemoveLicenseServer(OnLocalLicenseServerRemoved);
            iLog.Trace("<< RemoveLicenseServer()");
        }

        public void AddLicenseSource(ISource source)
        {
            iLog.Trace(">> AddLicenseSource()");
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            else if (String.IsNullOrWhiteSpace(source.Name))
            {
                throw new ArgumentException("source.Name must contain a value");
            }
            else if (source.HasPort && !PortHelper.IsValidPort(source.Port))
            {
                throw new ArgumentException("source.Port is out of range");
            }
            iLog.DebugFormat("-- AddLicenseSource() > name:[{0}], port:[{1}], hasPort:[{2}]", source.Name, source.Port, source.HasPort);

            // Adding to the collection raises CollectionChanged, so a successful add is saved
            // straight away once loading has attached the handler.
            AddLicenseSourceInternal(source);

            iLog.Trace("<< AddLicenseSource()");
        }

        public void RemoveLicenseSource(ILicenseSourceDataModel source)
        {
            iLog.Trace(">> RemoveLicenseSource()");

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            iLog.DebugFormat("-- RemoveLicenseSource() > name:[{0}]", source.Name);

            // Removing a source that is not in the list does nothing and does not save.
            _sources.Remove(source);

            iLog.Trace("<< RemoveLicenseSource()");
        }

        public void PromoteLicenseSource(ILicenseSourceDataModel source)
        {
            iLog.Trace(">> PromoteLicenseSource()");

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Promoting moves one step toward the front: a source at index 2 ends at index 1, and
            // index 0 is refused.
            int i = _sources.IndexOf(source);
            if (i == -1)
            {
                throw new ArgumentException("Source not found.");
            }
            else if (i == 0)
            {
                throw new InvalidOperationException("The first source cannot be promoted.");
            }

            MoveLicenseSource(source, i - 1);

            iLog.Trace("<< PromoteLicenseSource()");
        }

        public void DemoteLicenseSource(ILicenseSourceDataModel source)
        {
            iLog.Trace(">> DemoteLicenseSource()");

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Demoting moves one step toward the back; the item at Count - 1 is refused, so a list
            // of three refuses index 2.
            int i = _sources.IndexOf(source);
            if (i == -1)
            {
                throw new ArgumentException("Source not found.");
            }
            else if (i == _sources.Count - 1)
            {
                throw new InvalidOperationException("The last source cannot be demoted.");
            }

            MoveLicenseSource(source, i + 1);

            iLog.Trace("<< DemoteLicenseSource()");
        }

        public void MoveLicenseSource(ILicenseSourceDataModel source, int newIndex)
        {
            iLog.Trace(">> MoveLicenseSource()");

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            int i = _sources.IndexOf(source);
            if (i == -1)
            {
                throw new ArgumentException("Source not found.");
            }
            else if (newIndex < 0 || newIndex >= _sources.Count)
            {
                throw new ArgumentOutOfRangeException(String.Format(CultureInfo.CurrentUICulture,
                    "target index [{0}] must be between 0 and [{1}]", newIndex, Sources.Count));
            }

            // Moving to the same index is skipped, so no CollectionChanged is raised and no save
            // occurs.
            if (i != newIndex)
            {
                _sources.Move(i, newIndex);
            }

            iLog.Trace("<< MoveLicenseSource()");
        }

        public void Save()
        {
            iLog.Trace(">> Save()");

            // SaveIsPending stays true until the storage callback runs. It is cleared whether or
            // not the save failed; a failure is logged.
            var app = Application.Current as App;
            if (app != null)
            {
                app.SaveIsPending = true;
            }

            // The projection is a lazy LINQ Select, so the collection is read when storage
            // enumerates it, not at this line.
            var sources = _sources.Select(s =>
            {
                var licSource = s as IServerLicenseSourceDataModel;
                // Only server models keep their port; every other model, whatever its type, is
                // stored as a folder with no port and Port 0.
                var source = (licSource != null) 
                    ? new Source { Name = s.Name, Port = licSource.Port, HasPort = licSource.HasPort, IsFolder = false} 
                    : new Source { Name = s.Name, Port = 0, HasPort = false, IsFolder = true };
                return (ISource)source;
            });

            // The callback may run on another thread; it only clears the pending flag and logs.
            _sourceStorage.SaveSources(sources, (exception) =>
            {
                if (app != null)
                {
                    app.SaveIsPending = false;
                }
                if (exception != null)
                {
                    iLog.Error("-- SaveSources() callback >", exception);
                }
                iLog.Debug("-- SaveSources() callback");
            });

            iLog.Trace("<< Save()");
        }

        /// <summary>
        /// Every kind of collection change (add, remove, move, replace) saves the whole list.
        /// </summary>
        private void OnSourcesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// A failed check reports the service as existing but not running, since this callback is
        /// only reached after existence was confirmed.
        /// </summary>
        private void IsLicenseServerRunningCallback(bool isRunning, Exception ex)
        {
            iLog.Trace(">> IsLicenseServerRunningCallback()");
            
            SmartDispatcher.BeginInvoke(Dispatcher, () =>
            {
                iLog.Trace(">> IsLicenseServerRunningCallback.BeginInvoke()");
                if (ex != null)
                {
                    iLog.ErrorFormat("-- IsLicenseServerRunningCallback() >", ex);
                }
                var svcStatusChanged = _container.GetExportedValue<ILicenseServiceStatusChanged>();
                svcStatusChanged.Exists = true;
                svcStatusChanged.IsRunning = (ex == null) ? isRunning : false;
                _eventAggregator.Publish(svcStatusChanged);

                // Closes the load started in DoLoadData when the service exists.
                OnDataLoaded();
                iLog.Trace("<< IsLicenseServerRunningCallback.BeginInvoke()");
            });

            iLog.Trace("<< IsLicenseServerRunningCallback()");
        }

        /// <summary>
        /// Case-insensitive ordinal match against the machine name: "pc01" counts as local on a
        /// machine named "PC01".
        /// </summary>
        private static bool IsLicenseSourceLocal(string sourceName)
        {
            return (String.Compare(sourceName, LocalLicenseSourceName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        private static String LocalLicenseSourceName
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// Always loads the new model; used by both the initial load and AddLicenseSource.
        /// </summary>
        private ILicenseSourceDataModel AddLicenseSourceInternal(ISource source)
        {
            iLog.Trace(">> AddLicenseSourceInternal()");
            iLog.DebugFormat("-- AddLicenseSourceInternal() > name:[{0}], port:[{1}]", source.Name, source.Port);

            ILicenseSourceDataModel newItem = AddLicenseSourceInternal(source, true);

            iLog.Trace("<< AddLicenseSourceInternal()");

            return newItem;
        }

        private ILicenseSourceDataModel AddLicenseSourceInternal(ISource source, bool doLoadData)
        {
            iLog.Trace(">> AddLicenseSourceInternal()");
            iLog.DebugFormat("-- AddLicenseSourceInternal() > name:[{0}], port:[{1}], doLoadData:[{2}]", source.Name, source.Port, doLoadData);
            
            ILicenseSourceDataModel newItem = null;

            // IsFolder is tested before the name, so a folder whose name equals the machine name
            // is still a folder source.
            if (source.IsFolder)
            {
                newItem = _container.GetExportedValue<ILicenseSourceDataModel>();
            }
            else if (IsLicenseSourceLocal(source.Name))
            {
                newItem = CreateLocalLicenseService();
            }
            else
            {
                newItem = _container.GetExportedValue<IServerLicenseSourceDataModel>();
            }
            // The caller's Source is set for every kind, which is why the local model can be
            // created here without one.
            newItem.Source = source;
            // Added before loading, so the item appears in the list (and is saved) even while its
            // data is still loading.
            _sources.Add(newItem);
            if (doLoadData)
            {
                // The empty completion means nothing waits for this load to finish.
                newItem.LoadData(() => { });
            }
            iLog.Trace("<< AddLicenseSourceInternal()");
            return newItem;
        }

        private ILocalLicenseSourceDataModel CreateLocalLicenseService()
        {
            iLog.Trace(">> CreateLocalLicenseService()");
            // Passing null leaves the local model's Source untouched for the caller to set.
            var newItem = CreateLocalLicenseService(null);
            iLog.Trace("<< CreateLocalLicenseService()");
            return newItem;
        }

        private ILocalLicenseSourceDataModel CreateLocalLicenseService(ISource source)
        {
            iLog.Trace(">> CreateLocalLicenseService()");

            if (source != null)
            {
                iLog.DebugFormat("-- CreateLocalLicenseService() > name:[{0}], port:[{1}]", source.Name, source.Port);
            }

            var localService = _container.GetExportedValue<ILocalLicenseSourceDataModel>();
            if (source != null)
            {
                localService.Source = source;
            }
            iLog.Trace("<< CreateLocalLicenseService()");

            return localService;
        }

        /// <summary>
        /// Marshalled to the Dispatcher because the collection and status publication must be
        /// updated on the UI thread.
        /// </summary>
        private void OnLocalLicenseServerRemoved(ILocalLicenseSourceDataModel localDm, Exception ex)
        {
            iLog.Trace(">> OnLocalLicenseServerRemoved()");
            
            SmartDispatcher.BeginInvoke(Dispatcher, () =>
            {
                iLog.Trace(">> OnLocalLicenseServerRemoved.BeginInvoke()");

                if (ex == null)
                {
                    // Removing from the list saves the remaining sources through
                    // CollectionChanged.
                    _sources.Remove(localDm);

                    var sourceStatusChanged = _container.GetExportedValue<ILicenseServiceStatusChanged>();
                    sourceStatusChanged.Exists = false;
                    sourceStatusChanged.IsRunning = false;
                    _eventAggregator.Publish(sourceStatusChanged);
                }
                else
                {
                    // On failure the local source stays in the list and no status is published.
                    _exceptionHelper.HandleError(ex, "OnLocalLicenseServerRemoved", ModuleResources.ErrorRemovingLicenseService);
                }

                iLog.Trace("<< OnLocalLicenseServerRemoved.BeginInvoke()");
            });
            
            iLog.Trace("<< OnLocalLicenseServerRemoved()");
        }

        /// <summary>
        /// One logger shared by all instances, named after this class.
        /// </summary>
        static readonly ILog iLog = LogManager.GetCurrentClassLogger();
    }
}
