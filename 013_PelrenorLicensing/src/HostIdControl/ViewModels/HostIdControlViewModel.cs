/*
 * Backs the host id view by turning the host id data model into four display rows: composite,
 * cloud EIP, cloud IID and hardware key. It also tracks the installed hardware key driver version
 * and whether an update is due. The constructor takes four separate rows from the composition
 * container, names them, assigns the data model and asks it to load. Assigning DataModel refreshes
 * every row and subscribes to the model's change events. Each later event either refreshes
 * everything (empty name) or updates the matching row, and is then raised again for the view.
 */
using System.Windows.Input;
using System.ComponentModel;
using System;
using Common.Logging;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using System.ComponentModel.Composition;

namespace Pelrenor.Licensing.HostIdControl.ViewModels
{
    /// <summary>
    /// Shared creation means one instance per container, so every importer of the view model
    /// interface sees the same rows and selection.
    /// </summary>
    [Export(typeof(IHostIdControlViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class HostIdControlViewModel : ViewModelBase, IHostIdControlViewModel
    {
        /// <summary>
        /// Source of the three commands; this class only passes them through.
        /// </summary>
        private IHostIdControlCommands _showHostIdCommands;

        private System.ComponentModel.Composition.Hosting.CompositionContainer _container;
        private IHostTypeId _compositeId;
        private IHostTypeId _hardwareKeyId;
        private IHostTypeId _amazonEIPId;
        private IHostTypeId _amazonIIDId;
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Display text for the installed driver, built from a resource format, not the model's raw
        /// version string.
        /// </summary>
        private String _hardwareKeyDriverVersion;
        private int _selectedIndex = 0;
        /// <summary>
        /// Guards Dispose so the data model is disposed at most once.
        /// </summary>
        private bool _disposed;

        [ImportingConstructor]
        public HostIdControlViewModel([Import]System.ComponentModel.Composition.Hosting.CompositionContainer container,
                                IHostIdControlDataModel hostIdControlDataModel,
                                IHostIdControlCommands commands)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            // All three dependencies are required; each null is rejected before any state is set.
            if (hostIdControlDataModel == null)
            {
                throw new ArgumentNullException("hostIdControlDataModel");
            }

            if (commands == null)
            {
                throw new ArgumentNullException("commands");
            }

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _showHostIdCommands = commands;
            _container = container;
            // HostTypeId is exported NonShared, so each of these four calls returns a distinct
            // row; with a shared export all four fields would point at one object and show the
            // same value.
            _compositeId = _container.GetExportedValue<IHostTypeId>();
            _hardwareKeyId = _container.GetExportedValue<IHostTypeId>();
            _amazonEIPId = _container.GetExportedValue<IHostTypeId>();
            _amazonIIDId = _container.GetExportedValue<IHostTypeId>();
            _compositeId.Name = HostIdResources.Label_CompositeId;
            _hardwareKeyId.Name = HostIdResources.Label_HardwareKeyId;
            _amazonEIPId.Name = HostIdResources.Label_AmazonCloud_EIP_ID;
            _amazonIIDId.Name = HostIdResources.Label_AmazonCloud_IID_ID;

            // Goes through the DataModel setter below, which writes model values into the rows and
            // subscribes to change events; the rows must already exist because that refresh writes
            // to them.
            DataModel = hostIdControlDataModel;
            // Starts loading with an empty completion callback; values the model then reports
            // through PropertyChanged are handled in OnDataModelPropertyChanged.
            DataModel.LoadData(() => {return;});
        }

        /// <summary>
        /// Iterator property: each read runs the yields again and returns the same four row objects
        /// in display order, composite first and hardware key last.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IHostTypeId> HostIdTypeItems
        {
            get
            {
                // As we enhance and add other hostId items to the app, simply return more items here.
                yield return _compositeId;
                yield return _amazonEIPId;
                yield return _amazonIIDId;
                yield return _hardwareKeyId;
            }
        }

        /// <summary>
        /// Indexes into that order, so 0 is the composite id; a full refresh resets it to 0.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // Equal values return early, so no redundant change notification is raised.
                if (_selectedIndex == value)
                {
                    return;
                }
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public Action Close { get; set; }

        /// <summary>
        /// Gets the command to close this instance of the view.  The Close Action gets used.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // Passed through unchanged from the injected command provider, as are the other
                // two commands.
                return _showHostIdCommands.CloseCommand;
            }
        }

        /// <summary>
        /// Gets the command to view more information (browse to url)
        /// </summary>
        public ICommand BrowseToUrlCommand
        {
            get
            {
                return _showHostIdCommands.BrowseToUrlCommand;
            }
        }

        /// <summary>
        /// Gets the command to install the hardware key driver
        /// </summary>
        public ICommand InstallDriverCommand
        {
            get
            {
                return _showHostIdCommands.InstallDriverCommand;
            }
        }

        /// <summary>
        /// True if the Driver page should be shown.  False if it should be hidden.
        /// </summary>
        public bool HardwareKeyEnabled
        {
            get
            {
                // Follows the hardware key row's presence; since no field backs it,
                // OnDataModelPropertyChanged raises HardwareKeyEnabled explicitly when that
                // presence changes.
                return _hardwareKeyId.IsPresent;
            }
        }

        public string HardwareKeyDriverVersion
        {
            get
            {
                return _hardwareKeyDriverVersion;
            }
            // The private setter notifies; UpdateCachedDataModelProperties writes the field
            // directly and relies on its own all-properties notification instead.
            private set
            {
                _hardwareKeyDriverVersion = value;
                OnPropertyChanged("HardwareKeyDriverVersion");
            }
        }

        public string DeliveredHardwareKeyDriverVersion
        {
            get
            {
                // Fixed resource value, also the reference that ReevaluateUpdateDriver compares
                // the installed version against.
                return HostIdResources.DeliveredHardwareKeyVersion;
            }
        }

        private bool _updateDriver;

        /// <summary>
        /// True when the delivered driver ranks above the installed one; within this class it is
        /// set only by ReevaluateUpdateDriver.
        /// </summary>
        public bool UpdateDriver
        {
            get
            {
                return _updateDriver;
            }
            set
            {
                if (_updateDriver == value)
                {
                    return;
                }
                _updateDriver = value;
                OnPropertyChanged("UpdateDriver");
            }
        }
        
        public override IDataModel DataModel
        {
            get
            {
                return base.DataModel;
            }
            set
            {
                // Assigning the same model again does nothing, so the handler is never subscribed
                // twice to it.
                if (base.DataModel == value)
                {
                    return;
                }

                {
                    // Unsubscribes from the previous model so its later changes no longer reach
                    // this view model.
                    var old = base.DataModel as IHostIdControlDataModel;
                    if(old != null)
                    {
                        old.PropertyChanged -= OnDataModelPropertyChanged;
                    }
                }

                // Only a host id data model is accepted; null or any other model type throws
                // InvalidCastException.
                var newModel = value as IHostIdControlDataModel;
                if(newModel == null)
                {
                    throw new InvalidCastException();
                }
                base.DataModel = newModel;

                // Writes the new model's values into the rows before subscribing, so the rows are
                // current before any change event arrives.
                UpdateCachedDataModelProperties();

                // base.DataModel now holds the new model, so this subscribes to it.
                base.DataModel.PropertyChanged += OnDataModelPropertyChanged;
            }
        }

        #region Support Methods

        /// <summary>
        /// Disposes the data model if it is disposable; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
      
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
        
            // The data model is treated as owned here, so it is disposed along with this view
            // model.
            if (disposing)
            {
                // Dispose of any owned disposable resources here...
                var disposable = DataModel as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            
            _disposed = true;
        }

        /// <summary>
        /// Default full refresh that also notifies the view.
        /// </summary>
        private void UpdateCachedDataModelProperties()
        {
            UpdateCachedDataModelProperties(true);
        }

        /// <summary>
        /// Full refresh: copies each id's presence and value from the model into its row, rebuilds
        /// the driver version text and resets the selection to the first row.
        /// </summary>
        private void UpdateCachedDataModelProperties(bool raiseOnPropertyChangedEvent)
        {
            // No null check is needed, because the DataModel setter only accepts a host id data
            // model.
            var dataModel = DataModel as IHostIdControlDataModel;

            // IsDetecting is left as it is here; only the individual Has notifications in
            // OnDataModelPropertyChanged clear it.
            _compositeId.IsPresent = dataModel.HasCompositeId;
            _compositeId.Value = dataModel.CompositeId;

            _hardwareKeyId.IsPresent = dataModel.HasHardwareKeyId;
            _hardwareKeyId.Value = dataModel.HardwareKeyId;

            _amazonEIPId.IsPresent = dataModel.HasAmazonEC2EIPId;
            _amazonEIPId.Value = dataModel.AmazonEC2EIPId;

            _amazonIIDId.IsPresent = dataModel.HasAmazonEC2IIDId;
            _amazonIIDId.Value = dataModel.AmazonEC2IIDId;

            // Writes the field directly, bypassing its notifying setter; the call also recomputes
            // UpdateDriver, which raises its own notification if it changes.
            _hardwareKeyDriverVersion = ComposeInstalledHardwareKeyDriverVersionString();
            
            // Written directly, so it raises no notification on its own; the empty-name
            // notification below covers it when requested.
            _selectedIndex = 0;
            if (raiseOnPropertyChangedEvent)
            {
                // An empty property name tells WPF bindings that every property on this object may
                // have changed.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Keeps the rows in step with the model: each model notification updates the matching row
        /// and is then raised again under the same name.
        /// </summary>
        private void OnDataModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            iLog.Trace(">> OnDataModelPropertyChanged");
            iLog.TraceFormat("-- args.PropertyName = [{0}]", args.PropertyName);

            // An empty or null name means the whole model changed, so everything is refreshed and
            // raised as a single all-properties notification instead of being raised again by
            // name.
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                UpdateCachedDataModelProperties();
            }
            else
            {
                // Names are matched exactly; an unmatched name still reaches the final
                // notification and is raised again unchanged.
                var dataModel = DataModel as IHostIdControlDataModel;
                if (dataModel != null)
                {
                    if (args.PropertyName == "HasCompositeId")
                    {
                        // A Has notification ends detection for that row, found or not. Example:
                        // HasCompositeId arriving false sets IsDetecting false and IsPresent
                        // false, which disables that row's copy command.
                        _compositeId.IsDetecting = false;
                        _compositeId.IsPresent = dataModel.HasCompositeId;
                    }
                    else if (args.PropertyName == "CompositeId")
                    {
                        _compositeId.Value = dataModel.CompositeId;
                    }
                    else if (args.PropertyName == "HasHardwareKeyId")
                    {
                        iLog.TraceFormat("-- HasHardwareKeyId - setting IsPresent to [{0}]", dataModel.HasHardwareKeyId);
                        _hardwareKeyId.IsDetecting = false;
                        _hardwareKeyId.IsPresent = dataModel.HasHardwareKeyId;
                        // HardwareKeyEnabled is derived from the row, so it needs its own
                        // notification besides the HasHardwareKeyId one raised below.
                        OnPropertyChanged("HardwareKeyEnabled");
                    }
                    else if (args.PropertyName == "HardwareKeyId")
                    {
                        _hardwareKeyId.Value = dataModel.HardwareKeyId;
                    }
                    else if (args.PropertyName == "HasAmazonEC2EIPId")
                    {
                        _amazonEIPId.IsDetecting = false;
                        _amazonEIPId.IsPresent = dataModel.HasAmazonEC2EIPId;
                    }
                    else if (args.PropertyName == "AmazonEC2EIPId")
                    {
                        _amazonEIPId.Value = dataModel.AmazonEC2EIPId;
                    }
                    else if (args.PropertyName == "HasAmazonEC2IIDId")
                    {
                        _amazonIIDId.IsDetecting = false;
                        _amazonIIDId.IsPresent = dataModel.HasAmazonEC2IIDId;
                    }
                    else if (args.PropertyName == "AmazonEC2IIDId")
                    {
                        _amazonIIDId.Value = dataModel.AmazonEC2IIDId;
                    }
                    else if (args.PropertyName == "HardwareKeyDriverVersion")
                    {
                        // Uses the notifying setter and, as a side effect, recomputes
                        // UpdateDriver.
                        HardwareKeyDriverVersion = ComposeInstalledHardwareKeyDriverVersionString();
                    }

                    // Raises the model's property name again so view bindings on the same name
                    // refresh too.
                    OnPropertyChanged(args.PropertyName);
                }
            }

            iLog.Trace("<< OnDataModelPropertyChanged");
        }

        /// <summary>
        /// Builds the label text: recomputes UpdateDriver first, then picks the update format or
        /// the plain format and inserts the model's raw version string.
        /// </summary>
        private String ComposeInstalledHardwareKeyDriverVersionString()
        {
            ReevaluateUpdateDriver();

            var dataModel = DataModel as IHostIdControlDataModel;

            // If the installed driver is older than the delivered one, show the update text.
            if (UpdateDriver)
            {
                return string.Format(HostIdResources.LabelFormat_InstalledDriverVersionUpdate, dataModel.HardwareKeyDriverVersion);
            }

            return string.Format(HostIdResources.LabelFormat_InstalledDriverVersion, dataModel.HardwareKeyDriverVersion);
        }

        /// <summary>
        /// Decides whether to offer a driver update by comparing the delivered version with the
        /// installed one.
        /// </summary>
        private void ReevaluateUpdateDriver()
        {
            var mismatch = false;
            var dataModel = DataModel as IHostIdControlDataModel;
            // A version equal to the not-installed status text is never compared, so UpdateDriver
            // stays false when no driver is installed.
            if (dataModel.HardwareKeyDriverVersion != HostIdResources.Status_NotInstalled)
            {
                var comparer = new VersionComparer();
                // Compares delivered against installed: a positive result offers an update, while
                // zero or negative leaves it off.
                mismatch = comparer.Compare(HostIdResources.DeliveredHardwareKeyVersion, dataModel.HardwareKeyDriverVersion) > 0;
            }

            // Goes through the setter, so a notification fires only when the flag actually
            // changes.
            UpdateDriver = mismatch;
        }
        #endregion
    }
}
