/*
 * Holds the property sheet for the currently selected feature. It listens on the message bus for
 * feature selections and stays busy and unpopulated until the data model reports its properties. A
 * Properties change rebuilds the grouped property list and the sorted user details, then sets
 * IsPopulated and clears IsBusy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Windows;

using Common.Logging;

using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{

    /// <summary>
    /// One shared instance serves every import, so all consumers see the same sheet and flags.
    /// </summary>
    [Export(typeof(IPropertiesViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class PropertiesViewModel :
        ViewModelBase,
        IPropertiesViewModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger ();
        private IMessageBus _eventAggregator;
        /// <summary>
        /// This starts as an empty list, so bindings can enumerate it before the first load.
        /// IEnumerable covariance lets a List of PropertyGroup stand in for the interface type.
        /// </summary>
        private IEnumerable<IPropertyGroup> _propertyGroups = new List<PropertyGroup>();
        private Boolean _isUserDetailExpanded;
        private IEnumerable<IUserDetails> _userDetails;
        private Boolean _isPopulated;
        private Boolean _isBusy;

        [ImportingConstructor]
        public PropertiesViewModel(IPropertiesDataModel dataModel, IMessageBus eventAggregator)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            // The model goes through the DataModel setter, which attaches its change handler,
            // before the subscription below can deliver a selection.
            if (dataModel == null) { throw new ArgumentNullException("DataModel"); }
            if (eventAggregator == null) { throw new ArgumentNullException("eventAggregator"); }
            DataModel = dataModel;

            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe<ISelectionEvent<IFeatureViewModel>>(OnNewFeatureSelected);
        }

        public IEnumerable<IPropertyGroup> PropertyGroups
        {
            get { return _propertyGroups; }
            internal set
            {
                if (_propertyGroups != value)
                {
                    _propertyGroups = value;
                    OnPropertyChanged("PropertyGroups");
                }
            }
        }

        public Boolean IsUserDetailExpanded
        {
            get { return _isUserDetailExpanded; }
            set
            {
                if (_isUserDetailExpanded != value)
                {
                    _isUserDetailExpanded = value;
                    OnPropertyChanged("IsUserDetailExpanded");
                }
            }
        }

        public IEnumerable<IUserDetails> UserDetails
        {
            get { return _userDetails; }
            internal set
            {
                if (_userDetails != value)
                {
                    _userDetails = value;
                    OnPropertyChanged("UserDetails");
                }
            }
        }

        public Boolean IsPopulated
        {
            get { return _isPopulated; }
            set
            {
                if (_isPopulated != value)
                {
                    _isPopulated = value;
                    OnPropertyChanged("IsPopulated");
                }
            }
        }

        public Boolean IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        public override IDataModel DataModel
        {
            get { return base.DataModel; }
            set
            {
                // Assigning the same model does nothing. The old model's handler is removed first
                // so that it stops rebuilding this sheet, and a non-null value that is not an
                // IPropertiesDataModel throws InvalidCastException at the cast.
                if (base.DataModel == value) { return; }

                IPropertiesDataModel oldDM = base.DataModel as IPropertiesDataModel;
                if (oldDM != null)
                {
                    ((INotifyPropertyChanged)oldDM).PropertyChanged -= OnDataModelPropertyChanged;
                    oldDM = null;
                }

                if (value != null)
                {
                    IPropertiesDataModel dm = (IPropertiesDataModel)value;
                    base.DataModel = dm;
                    ((INotifyPropertyChanged)base.DataModel).PropertyChanged += OnDataModelPropertyChanged;
                }
                else
                {
                    // When the model is cleared, IsBusy is cleared too, because no Properties
                    // change can arrive to end the busy state.
                    base.DataModel = null;
                    IsBusy = false;
                }
                // Every model change leaves the sheet unpopulated until the new model reports its
                // properties.
                IsPopulated = false;
            }
        }

        private void OnDataModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Other property names are ignored. Each Properties change builds new groups instead
            // of editing the existing ones.
            if (args.PropertyName == "Properties")
            {
                IPropertiesDataModel dm = DataModel as IPropertiesDataModel;

                var groups = new List<IPropertyGroup>();

                // The first group is titled with the version's string form and holds nine entries
                // in the order they are added; the second holds the three older-version counts.
                var group = new PropertyGroup(dm.Version.ToString());
                group.AddProperty(ModuleResources.PropFeatureNameLabel, dm.Name);
                group.AddProperty(ModuleResources.PropNumAvailableLabel, dm.LicensesAvailable);
                group.AddProperty(ModuleResources.PropLicencesInUseLabel, dm.LicensesInUse);
                group.AddProperty(ModuleResources.PropExpirationLabel, dm.Expiration);
                group.AddProperty(ModuleResources.PropTotalLicensesLabel, dm.LicensesIssued);
                group.AddProperty(ModuleResources.PropReservedLicensesLabel, dm.ReservedLicenses);
                group.AddProperty(ModuleResources.PropOverdraftLicensesLabel, dm.OverdraftLicenses);
                group.AddProperty(ModuleResources.PropFeatureCodeLabel, dm.FeatureCode);
                group.AddProperty(ModuleResources.PropIssueDateLabel, dm.IssueDate);
                groups.Add(group);

                group = new PropertyGroup(ModuleResources.PropOlderVersionsLabel);
                group.AddProperty(ModuleResources.PropOlderLicensesInUseLabel, dm.OlderVersionsInUse);
                group.AddProperty(ModuleResources.PropOlderOverdraftLabel, dm.OlderVersionsOverdraft);
                group.AddProperty(ModuleResources.PropTotalOlderLicensesLabel, dm.OlderVersionsIssued);
                groups.Add(group);

                // Each rebuild creates a new PropertyGroups instance, so the reference always
                // differs, the setter's check passes and PropertyGroups is raised.
                PropertyGroups = new PropertyGroups(groups);
                // When the model has no user details, the current UserDetails value stays as it
                // is; otherwise the details are ordered by name, ordinal and ignoring case.
                if (dm.UserDetails != null)
                {
                    UserDetails = dm.UserDetails.OrderBy (d => d.Name, StringComparer.OrdinalIgnoreCase);
                }
                IsPopulated = true;
                IsBusy = false;
            }
        }

        private void OnNewFeatureSelected(ISelectionEvent<IFeatureViewModel> selectedItem)
        {
            IsPopulated = false;
            // Selecting a feature gives IsPopulated false and IsBusy true until that feature's
            // Properties change arrives. A deselection, where SelectedItem is null, gives false
            // for both.
            IsBusy = selectedItem != null && selectedItem.SelectedItem != null;
        }


        /// <summary>
        /// Calls to this method are compiled only into DEBUG builds. Even then it returns early
        /// unless running in a designer, where it fills PropertyGroups with fixed sample groups.
        /// </summary>
        [Conditional("DEBUG")]
        private void _AddDesignTimeData()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return;
            }

            PropertyGroup group = new PropertyGroup(ModuleResources.PropCurrentVersionLabel);
            group.AddProperty("Feature Name", "OBRALIA Engine Process");
            group.AddProperty("Num Available", 1599L);
            group.AddProperty("Licenses in Use", 1L);
            group.AddProperty("Expiration", new DateTime(2013, 3, 31));
            group.AddProperty("Total Licenses", 1600L);
            group.AddProperty("Reserved Licenses", 0L);
            group.AddProperty("Feature Code", "eeprocess");
            group.AddProperty("Issue Date", new DateTime(2012, 3, 19));

            PropertyGroup older = new PropertyGroup(ModuleResources.PropOlderVersionsLabel);
            older.AddProperty("Older Licenses in Use", 0L);
            older.AddProperty("Total Older Licenses", 0L);

            var groups = new List<IPropertyGroup>();
            groups.Add(group);
            groups.Add(older);

            PropertyGroups = new PropertyGroups(groups);
        }
    }

}
