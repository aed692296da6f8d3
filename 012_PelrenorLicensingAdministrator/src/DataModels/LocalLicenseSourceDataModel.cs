/*
 * Manages a license server that runs as a local service on this machine, building on the server
 * data model it extends. Start, stop, remove and reconfigure each raise the base's pending-request
 * count and hand the work to the asynchronous license provider. Each then finishes in a callback
 * that marshals onto the Dispatcher, where it lowers the count, updates availability, reports
 * errors through the exception helper and publishes a status-changed event on the message bus. A
 * successful start or restart reloads the data before publishing, and removal chains stop, then
 * remove, then the caller's callback.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.HostIdControl.Interfaces;

namespace Pelrenor.Licensing.Administrator.DataModels
{
    /// <summary>
    /// Shared creation policy makes the composition container hand out one instance, so every
    /// importer of the interface sees the same state and pending-request count.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ILocalLicenseSourceDataModel))]
    internal class LocalLicenseSourceDataModel : ServerLicenseSourceDataModel,
        ILocalLicenseSourceDataModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bus on which message-box warnings and service status-changed events are published.
        /// </summary>
        private readonly IMessageBus _eventAggregator;
        private readonly IExceptionHelper _exceptionHelper;

        /// <summary>
        /// The base constructor receives the remaining dependencies and runs before these checks;
        /// only the two dependencies kept by this class are null-checked here.
        /// </summary>
        [ImportingConstructor]
        public LocalLicenseSourceDataModel(CompositionContainer container, IMessageBus eventAggregator,
            ILicenseSourcesDataModel sources, IAsyncLicenseProvider licenseProvider,
            ILicensingAPI licensingAPI, ILicenseFolderProvider licenseFolderProvider,
            IExceptionHelper exceptionHelper)
            : base(container, sources, licenseProvider, licensingAPI, licenseFolderProvider)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            if (exceptionHelper == null)
            {
                throw new ArgumentNullException("exceptionHelper");
            }
            _eventAggregator = eventAggregator;
            _exceptionHelper = exceptionHelper;
        }


        /// <summary>
        /// The port check runs before the base load, so a mismatch warning is published ahead of
        /// any data the base loads.
        /// </summary>
        protected override void DoLoadData()
        {
            ValidatePortNumber();
            base.DoLoadData();
        }

        /// <summary>
        /// Function to validate whether the port number of the license source updated through the Admin tool matches with that in the service registry
        /// If the port number is different, user is notified with a warning message.
        /// </summary>
        private void ValidatePortNumber()
        {
            iLog.Trace(">> RetrieveCurrentConfiguration()");
            // With no source there is nothing to compare, so no warning is raised.
            if (_source == null)
            {
                return;
            }

            ushort? serverPort;
            // When the provider cannot read the service's port, the comparison is skipped
            // entirely.
            if (_licenseFolderProvider.TryGetLicenseServerPort(out serverPort))
            {
                // A mismatch is one side having a port and the other not, or both having different
                // ports; e.g. source port 27000 with service port 27001 warns, while both lacking
                // a port does not.
                if (_source.HasPort != serverPort.HasValue ||
                    (_source.HasPort && serverPort.GetValueOrDefault() != _source.Port))
                {
                    // The warning is a new message-box event from the container, initialized with
                    // a warn/OK style key and published on the bus; loading carries on afterwards.
                    _container.NewMessageBoxEvent().Initialize("warnOK", ModuleResources.ConfiguredPortIsDifferent)
                              .Publish(_eventAggregator);
                }
            }

            iLog.Trace("<< RetrieveCurrentConfiguration()");
        }


        /// <summary>
        /// Read from the folder provider on every access rather than cached, as is the log file
        /// name below.
        /// </summary>
        public string LicenseFolder { get { return _licenseFolderProvider.GetLicenseFolder(); } }

        public string LicenseLogFileName { get { return _licenseFolderProvider.GetLicenseLogFile(); } }


        /// <summary>
        /// Clears Initialized and raises the pending count before starting; the chosen callback
        /// lowers it again. With a source, a successful start reloads data before publishing
        /// status; without one, status is published at once.
        /// </summary>
        public void StartLicenseServer()
        {
            iLog.Trace(">> StartLicenseServer()");


            Initialized = false;
            IncrementAsyncRequestCount();


            Action<Exception> startOnLicenseServerStartedWrapper;
            if (_source != null)
            {
                startOnLicenseServerStartedWrapper = StartOnLicenseServerStarted;
            }
            else
            {
                startOnLicenseServerStartedWrapper = StartOrReconfigureWithNoDataLoad;
            }

            _licenseProvider.StartLicenseServerAsync(ModuleResources.ServiceName, startOnLicenseServerStartedWrapper);

            iLog.Trace("<< StartLicenseServer()");
        }

        /// <summary>
        /// The private overload clears features and raises the count, and
        /// StopOnLicenseServerStopped lowers it and publishes exists-but-not-running.
        /// </summary>
        public void StopLicenseServer()
        {
            iLog.Trace(">> StopLicenseServer()");
            StopLicenseServer(StopOnLicenseServerStopped);
            iLog.Trace("<< StopLicenseServer()");
        }

        /// <summary>
        /// Removal stops the service first and asks for removal only if the stop succeeds; the
        /// caller's callback gets this model and the error, or null on success. A null callback
        /// throws before any state changes.
        /// </summary>
        public void RemoveLicenseServer(Action<ILocalLicenseSourceDataModel, Exception> callback)
        {
            iLog.Trace(">> RemoveLicenseServer()");
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            Action<Exception> callbackWrapper = e =>
            {
                iLog.Trace(">> RemoveLicenseServer.callbackWrapper()");
                RemoveOnLicenseServerStopped(e, callback);
                iLog.Trace("<< RemoveLicenseServer.callbackWrapper()");
            };
            StopLicenseServer(callbackWrapper);

            iLog.Trace("<< RemoveLicenseServer()");
        }


        /// <summary>
        /// Unlike the start and stop flows, this completion wrapper does not go through the
        /// Dispatcher, so it runs on whatever thread the provider calls it on. Success publishes
        /// exists and running as true, failure publishes both as false, then the matching caller
        /// action runs.
        /// </summary>
        public void ReconfigureLicenseServer(Action onSuccess, Action<Exception> onFailure)
        {
            iLog.Trace(">> ReconfigureLicenseServer()");
            Features.Clear();
            Initialized = false;
            IncrementAsyncRequestCount();

            Action<Exception> callbackWrapper = e =>
            {
                try
                {
                    var exists = e == null;
                    RaiseLicenseServerStatusChangedEvent(exists, exists);
                    if (e == null)
                    {
                        onSuccess();
                    }
                    else
                    {
                        onFailure(e);
                    }
                }
                catch (Exception ex)
                {
                    // An exception from either caller action is logged and swallowed, so the
                    // finally block still releases the pending count.
                    iLog.Error("-- ReconfigureLicenseServer.callbackWrapper() >", ex);
                }
                finally
                {
                    DecrementAsyncRequestCount();
                }
            };

            // port is not part of the parent configuration dialog
            var port = _source.HasPort ? _source.Port : (ushort?)null;

            // Folder and log file names come from the folder provider, and the port is null when
            // the source has none.
            _licenseProvider.ConfigureLicenseServerAsync(ModuleResources.ServiceName, LicenseFolder, LicenseLogFileName, port, callbackWrapper);

            iLog.Trace("<< ReconfigureLicenseServer()");
        }

        /// <summary>
        /// Fetches the status event from the composition container and sets both flags just before
        /// publishing it on the bus.
        /// </summary>
        private void RaiseLicenseServerStatusChangedEvent(bool exists, bool isRunning)
        {
            var evt = _container.GetExportedValue<ILicenseServiceStatusChanged>();
            evt.Exists = exists;
            evt.IsRunning = isRunning;
            _eventAggregator.Publish(evt);
        }

        /// <summary>
        /// First step of a reconfigure chain. On a creation error it reports and releases the count
        /// on the Dispatcher. Otherwise it stops the service if it is running, or calls the stopped
        /// handler directly with null, so both cases continue the same way.
        /// </summary>
        private void ReconfigureOnLocalLicenseServerCreated(Exception e)
        {
            iLog.Trace(">> ReconfigureOnLocalLicenseServerCreated()");
            if (e != null)
            {
                Dispatcher.BeginInvoke(() =>
                    {
                        DecrementAsyncRequestCount();
                        IsAvailable = false;
                        _exceptionHelper.HandleError(e, "ReconfigureOnLocalLicenseServerCreated", ModuleResources.ErrorCreatingLicenseService);
                    });
            }
            else
            {
                if (_licenseProvider.IsLicenseServerRunning(ModuleResources.ServiceName))
                {
                    _licenseProvider.StopLicenseServerAsync(ModuleResources.ServiceName, ReconfigureOnLicenseServerStopped);
                }
                else
                {
                    ReconfigureOnLicenseServerStopped(null);
                }
            }
            iLog.Trace("<< ReconfigureOnLocalLicenseServerCreated()");
        }

        /// <summary>
        /// A stop error ends the chain with the count released and the model marked unavailable;
        /// otherwise file names and port are reset before the restart.
        /// </summary>
        private void ReconfigureOnLicenseServerStopped(Exception e)
        {
            iLog.Trace(">> ReconfigureOnLicenseServerStopped()");
            if (e != null)
            {
                Dispatcher.BeginInvoke(() =>
                    {
                        DecrementAsyncRequestCount();
                        IsAvailable = false;
                        _exceptionHelper.HandleError(e, "ReconfigureOnLicenseServerStopped", ModuleResources.ErrorStoppingLicenseService);
                    });
            }
            else
            {
                // If resetting the names or port throws, the error is reported and the count
                // released, and the chain ends there, as every other failure branch does.
                try
                {
                    _licenseProvider.ResetLicenseAndLogFileNames(ModuleResources.ServiceName, LicenseFolder, LicenseLogFileName);
                    // port is not part of the parent configuration dialog
                    var port = _source.HasPort ? _source.Port : (ushort?)null;
                    _licenseFolderProvider.SetLicenseServerPort(port);
                }
                catch (Exception ex)
                {
                    ReconfigureOnLicenseServerReconfiguredError(ex);
                    return;
                }

                // Once reset, the service is restarted so it is not left stopped after a
                // reconfiguration.
                _licenseProvider.StartLicenseServerAsync(ModuleResources.ServiceName, ReconfigureOnLicenseServerStarted);
            }
            iLog.Trace("<< ReconfigureOnLicenseServerStopped()");
        }

        /// <summary>
        /// Failure ending for the reset step: on the Dispatcher it releases the count, marks the
        /// model unavailable and reports a configuration error.
        /// </summary>
        private void ReconfigureOnLicenseServerReconfiguredError(Exception e)
        {
            iLog.Trace(">> ReconfigureOnLicenseServerReconfiguredError()");
            Dispatcher.BeginInvoke(() =>
                {
                    DecrementAsyncRequestCount();
                    IsAvailable = false;
                    _exceptionHelper.HandleError(e, "ReconfigureOnLicenseServerReconfiguredError", ModuleResources.ErrorConfiguringLicenseService);
                });
            iLog.Trace("<< ReconfigureOnLicenseServerReconfiguredError()");
        }

        /// <summary>
        /// Final step. On success the data is reloaded, and StartOrReconfigureOnDataLoaded releases
        /// the count, so it must not also be lowered here on that path or it would be released
        /// twice.
        /// </summary>
        private void ReconfigureOnLicenseServerStarted(Exception e)
        {
            iLog.Trace(">> ReconfigureOnLicenseServerStarted()");
            Dispatcher.BeginInvoke(() =>
            {
                if (e != null)
                {
                    DecrementAsyncRequestCount();
                    IsAvailable = false;
                    _exceptionHelper.HandleError(e, "ReconfigureOnLicenseServerStarted", ModuleResources.ErrorStartingLicenseService);
                }
                else
                {
                    LoadData(StartOrReconfigureOnDataLoaded);
                }
            });
            iLog.Trace("<< ReconfigureOnLicenseServerStarted()");
        }

        /// <summary>
        /// Completion for both start and reconfigure after a reload: publishes exists and running,
        /// then releases the single count taken when the flow began.
        /// </summary>
        private void StartOrReconfigureOnDataLoaded()
        {
            iLog.Trace(">> StartOrReconfigureOnDataLoaded()");
            RaiseLicenseServerStatusChangedEvent(true, true);
            DecrementAsyncRequestCount();
            iLog.Trace("<< StartOrReconfigureOnDataLoaded()");
        }


        /// <summary>
        /// Used when starting without a source. No reload happens, so the count is released here
        /// whether or not the start failed; on failure IsAvailable is left as it was, unlike the
        /// other error paths.
        /// </summary>
        private void StartOrReconfigureWithNoDataLoad(Exception ex)
        {
            iLog.Trace(">> StartOrReconfigureWithNoDataLoad()");
            iLog.DebugFormat("-- StartOrReconfigureWithNoDataLoad() > ex:[{0}]", ex != null ? ex.ToString() : "<null>");
            Dispatcher.BeginInvoke(() =>
            {
                if (ex == null)
                {
                    RaiseLicenseServerStatusChangedEvent(true, true);
                }
                else
                {
                    _exceptionHelper.HandleError(ex, "StartOrReconfigureWithNoDataLoad", ModuleResources.ErrorStartingLicenseService);
                }
                DecrementAsyncRequestCount();
            });
            iLog.Trace("<< StartOrReconfigureWithNoDataLoad()");
        }

        /// <summary>
        /// Used when a source exists. A successful start triggers a reload, which later releases
        /// the count; a failure releases it immediately and marks the model unavailable.
        /// </summary>
        private void StartOnLicenseServerStarted(Exception ex)
        {
            iLog.Trace(">> StartOnLicenseServerStarted()");
            iLog.DebugFormat("-- StartOnLicenseServerStarted() > ex:[{0}]", ex != null ? ex.ToString() : "<null>");
            Dispatcher.BeginInvoke(() =>
                {
                    if (ex == null)
                    {
                        LoadData(StartOrReconfigureOnDataLoaded);
                    }
                    else
                    {
                        DecrementAsyncRequestCount();
                        IsAvailable = false;
                        _exceptionHelper.HandleError(ex, "StartOnLicenseServerStarted", ModuleResources.ErrorStartingLicenseService);
                    }
                });
            iLog.Trace("<< StartOnLicenseServerStarted()");
        }

        /// <summary>
        /// Common first step of stop and remove: clears features and Initialized and raises the
        /// count that the given callback's flow must release.
        /// </summary>
        private void StopLicenseServer(Action<Exception> callback)
        {
            iLog.Trace(">> StopLicenseServer()");
            Features.Clear();
            Initialized = false;
            IncrementAsyncRequestCount();

            _licenseProvider.StopLicenseServerAsync(ModuleResources.ServiceName, callback);

            iLog.Trace("<< StopLicenseServer()");
        }

        /// <summary>
        /// Marks the model unavailable after every stop attempt; success publishes that the service
        /// exists but is not running.
        /// </summary>
        private void StopOnLicenseServerStopped(Exception ex)
        {
            iLog.Trace(">> StopOnLicenseServerStopped()");
            Dispatcher.BeginInvoke(() =>
                {
                    DecrementAsyncRequestCount();
                    IsAvailable = false;
                    if (ex == null)
                    {
                        RaiseLicenseServerStatusChangedEvent(true, false);
                    }
                    else
                    {
                        _exceptionHelper.HandleError(ex, "StopOnLicenseServerStopped", ModuleResources.ErrorStoppingLicenseService);
                    }
                });
            iLog.Trace("<< StopOnLicenseServerStopped()");
        }

        /// <summary>
        /// On a stop error the chain ends with the count released and the caller told of the error.
        /// On success the count stays raised while removal is requested, and the status update is
        /// queued on the Dispatcher separately from the removal.
        /// </summary>
        private void RemoveOnLicenseServerStopped(Exception ex, Action<ILocalLicenseSourceDataModel, Exception> callback)
        {
            iLog.Trace(">> RemoveOnLicenseServerStopped()");
            if (ex != null)
            {
                Dispatcher.BeginInvoke(() =>
                    {
                        DecrementAsyncRequestCount();
                        IsAvailable = false;
                        _exceptionHelper.HandleError(ex, "RemoveOnLicenseServerStopped", ModuleResources.ErrorStoppingLicenseService);
                        callback(this, ex);
                    });
            }
            else
            {
                Dispatcher.BeginInvoke(() =>
                    {
                         IsAvailable = false;
                        // Reports the service as still existing but stopped, since removal has
                        // only been requested at this point.
                        RaiseLicenseServerStatusChangedEvent(true, false);
                    });
                Action<Exception> callbackWrapper = e =>
                {
                    iLog.Trace(">> RemoveOnLicenseServerStopped.callbackWrapper()");
                    RemoveOnLicenseServerRemoved(e, callback);
                    iLog.Trace("<< RemoveOnLicenseServerStopped.callbackWrapper()");
                };
                _licenseProvider.RemoveLicenseServerAsync(ModuleResources.ServiceName, callbackWrapper);
            }
            iLog.Trace("<< RemoveOnLicenseServerStopped()");
        }

        /// <summary>
        /// Ends removal: releases the count taken by the stop, marks the model unavailable, reports
        /// any error, and always invokes the caller's callback, with null on success.
        /// </summary>
        private void RemoveOnLicenseServerRemoved(Exception ex, Action<ILocalLicenseSourceDataModel, Exception> callback)
        {
            iLog.Trace(">> RemoveOnLicenseServerRemoved()");
            Dispatcher.BeginInvoke(() =>
                {
                    DecrementAsyncRequestCount();
                    IsAvailable = false;
                    if (ex != null)
                    {
                        _exceptionHelper.HandleError(ex, "RemoveOnLicenseServerRemoved", ModuleResources.ErrorRemovingLicenseService);
                    }
                    callback(this, ex);
                });
            iLog.Trace("<< RemoveOnLicenseServerRemoved()");
        }
    }
}
