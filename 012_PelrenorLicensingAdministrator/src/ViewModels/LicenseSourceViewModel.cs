/*
 * Represents one license source as a tree node and mirrors its features as child feature view
 * models. Assigning DataModel detaches any previous model, wraps and inserts the new model's
 * features, and subscribes to its feature collection and property changes. Those changes later add
 * or remove children, or update Name and raise notifications through
 * UpdateCachedDataModelProperty. Selecting the node publishes a selection event on the message bus
 * and then either shows a usage summary in the workspace or clears it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;

using Common.Logging;

using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using System.Windows.Input;
using Pelrenor.Licensing.Administrator.Interfaces;


namespace Pelrenor.Licensing.Administrator.ViewModels
{

    /// <summary>
    /// A new instance is created for each import, so each source node keeps its own state and Id.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ILicenseSourceViewModel))]
    internal class LicenseSourceViewModel :
        ViewModelBase,
        ILicenseSourceViewModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This counter is shared by all instances and each constructor pre-increments it, so the
        /// first node gets Id 1, the second gets 2, and so on.
        /// </summary>
        private static Int32 _idSequence = 0;
        private Int32 _id;
        private readonly CompositionContainer _container;
        private readonly ILicenseSourcesCommands _commands;
        private readonly ILicenseSourcesDataModel _sourcesDM;
        private readonly IWorkspaceViewModel _workspaceVM;
        private ObservableCollection<IFeatureViewModel> _features;
        private string _name;
        private Boolean _isSelected;
        private Boolean _isExpanded;


        [ImportingConstructor]
        public LicenseSourceViewModel(
            CompositionContainer container,
            ILicenseSourcesCommands commands,
            ILicenseSourcesDataModel sourcesDM,
            IWorkspaceViewModel workspaceVM)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (container == null) { throw new ArgumentNullException("container"); }
            if (commands == null) { throw new ArgumentNullException("commands"); }
            if (sourcesDM == null) { throw new ArgumentNullException("sourcesDM"); }
            if (workspaceVM == null) { throw new ArgumentNullException("workspaceVM"); }

            _container = container;
            _commands = commands;
            _sourcesDM = sourcesDM;
            _workspaceVM = workspaceVM;

            _features = new ObservableCollection<IFeatureViewModel>();
            _id = ++_idSequence;
            // The remove command is taken from the injected commands object, so every node exposes
            // the command that object holds.
            RemoveCommand = _commands.RemoveLicenseSourceCommand;
        }

        public Int32 Id
        {
            get { return _id; }
        }

        public String Name
        {
            get { return _name; }
            set
            {
                // DisplayName is derived from _name, so it is raised together with Name; assigning
                // the current value raises nothing.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public String DisplayName
        {
            get
            {
                // The comparison is ordinal and ignores case. With the machine name HOST1, a
                // source named host1 displays as host1 followed by the local-node label, and any
                // other name is shown unchanged.
                if (String.Compare (Environment.MachineName, _name, StringComparison.OrdinalIgnoreCase) != 0) { return _name; }
                return _name + ModuleResources.LocalNodeLabel;
            }
        }

        public Uri Icon
        {
            get
            {
                // The network server image is the default. A folder source is checked first, and
                // only a non-folder local source gets the local server image; with no data model
                // the default is kept.
                String uriSpec = "/Pelrenor.Licensing.Administrator;component/Images/NetworkLicenseServer_48x48.png";
                ILicenseSourceDataModel dm = DataModel as ILicenseSourceDataModel;
                if (dm != null)
                {
                    if (dm.Source != null && dm.Source.IsFolder)
                    {
                        uriSpec = "/Pelrenor.Licensing.Administrator;component/Images/FolderOpen_24x24_72.png";
                    }
                    else if (dm is ILocalLicenseSourceDataModel)
                    {
                        uriSpec = "/Pelrenor.Licensing.Administrator;component/Images/LocalServer_48x48.png";
                    }
                }
                return new Uri(uriSpec, UriKind.Relative);
            }
        }

        public Boolean IsBusy
        {
            // With no data model the node reports not busy, and available below; otherwise both
            // values are read live from the model on each get.
            get { return DataModel == null ? false : ((ILicenseSourceDataModel)DataModel).IsBusy; }
        }

        public Boolean IsAvailable
        {
            get { return DataModel == null ? true : ((ILicenseSourceDataModel)DataModel).IsAvailable; }
        }

        public Boolean IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (Name == ModuleResources.LabelEmptyTreeView) { return; }  // This empty item cannot be selected.
                // A change raises IsSelected, then publishes the selection, then updates the
                // workspace, in that order.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                    FireItemSelectedEvent();
                    UpdateUsageViewModel();
                }
            }
        }

        public Boolean IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public ObservableCollection<IFeatureViewModel> Features
        {
            get { return _features; }
        }

        public ICommand RemoveCommand { get; private set; }


        private void FireItemSelectedEvent()
        {
            ISelectionEvent<ILicenseSourceViewModel> eventMsg =
                _container.GetExportedValue<ISelectionEvent<ILicenseSourceViewModel>>();
            // SelectedItem is null on deselection, so subscribers can tell a cleared selection
            // from a new one.
            eventMsg.SelectedItem = _isSelected ? this : null;
            IMessageBus bus = _container.GetExportedValue<IMessageBus>();
            bus.Publish<ISelectionEvent<ILicenseSourceViewModel>>(eventMsg);
        }

        public override IDataModel DataModel
        {
            get { return base.DataModel; }
            set
            {
                // Reassigning the same model does nothing. Any other value that is not an
                // ILicenseSourceDataModel, null included, throws InvalidCastException before the
                // old model is touched.
                if (base.DataModel != value)
                {
                    ILicenseSourceDataModel dm = value as ILicenseSourceDataModel;
                    if (dm == null) { throw new InvalidCastException(); }
                    ILicenseSourceDataModel oldDM = base.DataModel as ILicenseSourceDataModel;
                    if (oldDM != null)
                    {
                        // Handlers on the old model are removed first so it no longer pushes
                        // changes into this node, and its features leave the node.
                        oldDM.Features.CollectionChanged -= OnFeaturesCollectionChanged;
                        ((INotifyPropertyChanged)oldDM).PropertyChanged -= OnDataModelPropertyChanged;
                        _features.Clear();
                        oldDM = null;
                    }

                    base.DataModel = dm;
                    // Each feature of the new model is wrapped in its own view model and inserted
                    // with UserFriendlyName as the key selector.
                    _features.Insert(
                        dm.Features.Select(feature => WrapChildDataModel(feature)), 
                        i => i.UserFriendlyName);

                    dm.Features.CollectionChanged += OnFeaturesCollectionChanged;
                    ((INotifyPropertyChanged)dm).PropertyChanged += OnDataModelPropertyChanged;

                    // This fills _name from the new model and raises one notification for all
                    // properties.
                    UpdateCachedDataModelProperties();
                }
            }
        }

        private void OnDataModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCachedDataModelProperty(e.PropertyName);
        }

        protected void OnFeaturesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (iLog.IsTraceEnabled) { iLog.Trace(@">> OnFeaturesCollectionChanged()"); }

            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (IFeatureDataModel dm in e.NewItems.Cast<IFeatureDataModel>())
                {
                    IFeatureViewModel vm = WrapChildDataModel(dm);
                    _features.Insert(vm, f => f.UserFriendlyName);
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (IFeatureDataModel dm in e.OldItems.Cast<IFeatureDataModel>())
                {
                    var vms = _features;
                    // A removed feature is matched to the child whose DataModel equals it. Only
                    // the first match is removed, and a feature with no matching child is ignored.
                    var vm = vms.Where(v => v.DataModel.Equals(dm)).FirstOrDefault();
                    if (vm != null) { _features.Remove(vm); }
                }
            }
            // A Reset carries no item lists, so the children are cleared outright.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _features.Clear();
            }

            if (iLog.IsTraceEnabled) { iLog.Trace(@"<< OnFeaturesCollectionChanged()"); }
        }

        private IFeatureViewModel WrapChildDataModel(IFeatureDataModel feature)
        {
            IFeatureViewModel viewModel = null;

            iLog.Trace(@">> WrapDataModel()");

            // A null feature throws; otherwise a view model is resolved from the container and
            // given the feature as its DataModel.
            if (feature == null) { throw new ArgumentNullException("feature"); }
            iLog.DebugFormat(@"-- WrapDataModel() > name:[{0}]", feature.Name);

            viewModel = _container.GetExportedValue<IFeatureViewModel>();
            viewModel.DataModel = feature;

            iLog.Trace(@"<< WrapDataModel()");
            return viewModel;
        }


        private void UpdateCachedDataModelProperties()
        {
            UpdateCachedDataModelProperties(true);
        }


        /// <summary>
        /// This writes _name directly instead of going through the Name setter, so the single
        /// notification below covers Name, DisplayName and every other bound property, because an
        /// empty property name means all properties changed. It is only called from the DataModel
        /// setter, after the model is assigned.
        /// </summary>
        private void UpdateCachedDataModelProperties(Boolean raiseOnPropertyChangedEvent)
        {
            ILicenseSourceDataModel dm = DataModel as ILicenseSourceDataModel;

            _name = dm.Name;

            if (raiseOnPropertyChangedEvent) { OnPropertyChanged(String.Empty); }
        }


        private void UpdateCachedDataModelProperty(String propertyName)
        {
            iLog.Trace(@">> UpdateCachedDataModelProperty()");
            iLog.DebugFormat(@"-- UpdateCachedDataModelProperty() > propertyName:[{0}]", propertyName);

            ILicenseSourceDataModel dm = DataModel as ILicenseSourceDataModel;
            // Both Name and Source changes feed Name. A Name change copies the model's name, and a
            // Source change copies the source's name, or an empty string when there is no source.
            // The changed property name is then raised as well, which refreshes same-named
            // properties of this node such as IsBusy or IsAvailable.
            if (String.Compare(propertyName, "Name", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Name = dm.Name;
            }
            if (String.Compare(propertyName, "Source", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (dm.Source != null)
                {
                    Name = dm.Source.Name;
                }
                else
                {
                    Name = String.Empty;
                }
            }

            OnPropertyChanged(propertyName);
            iLog.Trace(@"<< UpdateCachedDataModelProperty()");
        }

        public void UpdateUsageViewModel ()
        {
            if (_isSelected)
            {
                IUsageSummaryDataModel usageDM = _container.GetExportedValue<IUsageSummaryDataModel> ();
                IUsageSummaryViewModel usageVM = _container.GetExportedValue<IUsageSummaryViewModel>();
                var sources = _sourcesDM.Sources;

                // The node's own model is looked up in the sources list by reference, and First
                // throws InvalidOperationException if the model is not in that list.
                ILicenseSourceDataModel source =
                    sources
                    .Where (s => s == DataModel as ILicenseSourceDataModel)
                    .First ();

                // A folder source clears the workspace. Any other source loads its summary into
                // the data model from the container, which is then handed to the usage view model
                // and shown.
                if (!source.Source.IsFolder)
                {
                    usageDM.LoadUsageSummary(source.Source);
                    usageVM.DataModel = usageDM;

                    _workspaceVM.Show(usageVM);
                }
                else
                {
                    _workspaceVM.Clear();
                }
            }
            else
            {
                _workspaceVM.Clear();
            }
        }
    }
}
