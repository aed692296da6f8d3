/*
 * Represents one feature in the license sources tree, caching Name and UserFriendlyName from the
 * IFeatureDataModel assigned through DataModel. Changing IsSelected publishes a selection event on
 * the message bus. Every assignment, even of an unchanged value, refreshes the properties pane:
 * when the feature is selected, the source whose Features contain it is found, a fresh properties
 * data model is loaded for the pair and shown in the workspace; otherwise both are cleared. The
 * usage data command repeats that refresh and is enabled only while the feature is selected.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.ComponentModel.Composition.Hosting;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Interfaces;
using Common.Logging;
using System.ServiceProcess;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    [Export(typeof(IFeatureViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class FeatureViewModel : ViewModelBase, IFeatureViewModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        [ImportingConstructor]
        public FeatureViewModel(CompositionContainer container, ILicenseSourcesViewModel sourcesVM, IWorkspaceViewModel workspaceVM, IPropertiesViewModel propertiesVM)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (container == null) { throw new ArgumentNullException("container"); }
            if (sourcesVM == null) { throw new ArgumentNullException("sourcesVM"); }
            if (workspaceVM == null) { throw new ArgumentNullException("workspaceVM"); }
            if (propertiesVM == null) { throw new ArgumentNullException("propertiesVM"); }

            _container = container;
            _sourcesVM = sourcesVM;
            _workspaceVM = workspaceVM;
            _propertiesVM = propertiesVM;

            // The counter is shared by all instances, so the first feature gets Id 1 and the next
            // gets 2.
            _id = ++_idSequence;

            // The predicate reads _isSelected each time it is queried, so the command's enabled
            // state follows the selection.
            ReviewUsageDataCommand = new RelayCommand(OnReviewUsageData, () => _isSelected);
        }

        private readonly CompositionContainer _container;
        private readonly ILicenseSourcesViewModel _sourcesVM;
        private readonly IPropertiesViewModel _propertiesVM;
        private readonly IWorkspaceViewModel _workspaceVM;

        private static int _idSequence = 0;
        private int _id;
        private string _name;
        private string _userFriendlyName;
        private bool _isSelected;

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string UserFriendlyName
        {
            get { return _userFriendlyName; }
            set
            {
                if (_userFriendlyName != value)
                {
                    _userFriendlyName = value;
                    OnPropertyChanged("UserFriendlyName");
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");

                    // The event is published only when the flag actually changes.
                    FireItemSelectedEvent();
                }
                // This sits outside the change check, so setting IsSelected to true twice reloads
                // and shows the properties twice.
                UpdatePropertiesViewModel();
            }
        }

        public ICommand ReviewUsageDataCommand { get; private set; }

        private void FireItemSelectedEvent()
        {
            // The event object comes from the container; SelectedItem is this feature when it is
            // selected and null when deselected.
            ISelectionEvent<IFeatureViewModel> evt = _container.GetExportedValue<ISelectionEvent<IFeatureViewModel>>();

            evt.SelectedItem = _isSelected ? this : null;

            IMessageBus bus = _container.GetExportedValue<IMessageBus>();
            bus.Publish(evt);
        }

        public override IDataModel DataModel
        {
            get { return base.DataModel; }
            set
            {
                if (base.DataModel != value)
                {
                    // As in the setter above, a wrong type or null is rejected before the base
                    // model changes.
                    if (!(value is IFeatureDataModel))
                    {
                        throw new InvalidCastException();
                    }

                    base.DataModel = value;

                    UpdateCachedDataModelProperties();
                }
            }
        }

        private void UpdateCachedDataModelProperties()
        {
            UpdateCachedDataModelProperties(true);
        }

        private void UpdateCachedDataModelProperties(bool raiseOnPropertyChangedEvent)
        {
            var feature = DataModel as IFeatureDataModel;

            // Fields are set directly so that the single notification below covers both names.
            _name = feature.Name;
            _userFriendlyName = feature.UserFriendlyName;

            if (raiseOnPropertyChangedEvent)
            {
                // An empty property name signals that all properties changed.
                OnPropertyChanged(string.Empty);
            }
        }

        private void UpdatePropertiesViewModel()
        {
            if (_isSelected)
            {
                // First throws InvalidOperationException when no source lists this feature; the as
                // cast yields null if that source's model is not an ILicenseSourceDataModel.
                var source = _sourcesVM.Sources.Where(s => s.Features.Contains(this)).First().DataModel as ILicenseSourceDataModel;
                var propertiesDataModel = _container.GetExportedValue<IPropertiesDataModel>();

                // The properties view model receives the new data model before LoadProperties
                // fills it with the feature's and source's data.
                _propertiesVM.DataModel = propertiesDataModel;

                propertiesDataModel.LoadProperties(DataModel as IFeatureDataModel, source);

                _workspaceVM.Show(_propertiesVM);
            }
            else
            {
                // Deselecting detaches the data model and empties the workspace.
                _propertiesVM.DataModel = null;
                _workspaceVM.Clear();
            }
        }

        private void OnReviewUsageData()
        {
            iLog.Trace(">> OnReviewUsageData()");
            // This reuses the selection refresh, which shows properties only while the feature is
            // selected, as the command's predicate requires.
            UpdatePropertiesViewModel();
            iLog.Trace("<< OnReviewUsageData()");
        }
    }
}
