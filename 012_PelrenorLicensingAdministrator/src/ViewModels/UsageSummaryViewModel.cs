using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Common.Logging;

using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
	/// <summary>
	/// NonShared, so each importer gets its own summary and its own subscription to a data model.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export(typeof(IUsageSummaryViewModel))]
	internal class UsageSummaryViewModel : ViewModelBase, IUsageSummaryViewModel
	{
		// Constants/Enumerations
		private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

		// Member variables
		private IEnumerable<IUsageDetail> _usageDetails = EmptyUsageDetails();
		private bool _isPopulated;

		#region Constructor
		[ImportingConstructor]
		public UsageSummaryViewModel()
		{
			iLog.TraceFormat("** {0}()", GetType().Name);
		}
		#endregion

		public IEnumerable<IUsageDetail> UsageDetails
		{
			get { return _usageDetails; }
			private set
			{
				// Set if we are not already set to the value
				if (_usageDetails == value) return;

				// A null value is replaced by an empty sequence, so bindings never see null.
				_usageDetails = (value == null ? EmptyUsageDetails() : value);
				OnPropertyChanged("UsageDetails");
			}
		}
		public bool IsPopulated
		{
			get { return _isPopulated; }
			set
			{
				if (_isPopulated == value) return;
				_isPopulated = value;
				OnPropertyChanged("IsPopulated");
			}
		}
		public bool IsBusy
		{
			get
			{
				IUsageSummaryDataModel dataModel = DataModel as IUsageSummaryDataModel;
				if (dataModel == null) return false;
				return dataModel.IsBusy;
			}
		}

		#region Overridden methods
		public override IDataModel DataModel
		{
			get
			{
				return base.DataModel;
			}
			set
			{
				iLog.Trace(">> SetDataModel()");
				// Are we already set to the incoming data model?
				if (DataModel == value) return;

				// Remove the event wireup
				IUsageSummaryDataModel usageDataModel = base.DataModel as IUsageSummaryDataModel;
				if (usageDataModel != null)
				{
					// Unhooks the old model first so that a replaced model stops refreshing this
					// view.
					usageDataModel.PropertyChanged -= OnDataModelPropertyChanged;
					usageDataModel = null;
				}

				// Assign now, if possible - either an instance or null
				if (value != null)
				{
					IUsageSummaryDataModel dataModel = value as IUsageSummaryDataModel;
					if (dataModel == null) throw new InvalidCastException("The incoming data model is of the wrong type.");
					base.DataModel = dataModel;
					dataModel.PropertyChanged += OnDataModelPropertyChanged;
				}
				else
					base.DataModel = null;
				// Runs even when the model is set to null, which leaves an empty list that is
				// still marked as populated.
				UpdateCachedDataModelProperties();
				iLog.Trace("<< SetDataModel()");
			}
		}
		#endregion

		#region Helper methods
		/// <summary>
		/// Called when one of the underlying data model's properties changes
		/// so that this VM can raise appropriate change notifications
		/// </summary>
		private void OnDataModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			iLog.TraceFormat(">> DataModelPropertyChanged - property == [{0}]", args.PropertyName);
			// A "Properties" change rebuilds the details; an "IsBusy" change is passed on as this
			// view model's own.
			if (args.PropertyName == "Properties")
			{
				// Reset cached properties
				UsageDetails = GetUsageDetails();
				// Specify that the view model contains data
				IsPopulated = true;
			}
			else if (args.PropertyName == "IsBusy")
				OnPropertyChanged("IsBusy");
			iLog.Trace("<< DataModelPropertyChanged");
		}

		//
		// Updates any cached properties from the underlying model.
		// This is called when the underlying model is updated.
		//
		private void UpdateCachedDataModelProperties(bool raiseOnPropertyChangedEvent = true)
		{
			// The backing field is set directly to skip the setter's single-property notification;
			// the empty name below refreshes every binding at once.
			_usageDetails = GetUsageDetails();
			if (raiseOnPropertyChangedEvent)
				OnPropertyChanged("");
			// Specify that the view model contains data
			IsPopulated = true;
		}

		private IEnumerable<IUsageDetail> GetUsageDetails()
		{
			IUsageSummaryDataModel dataModel = DataModel as IUsageSummaryDataModel;
			IEnumerable<IUsageDetail> usageDetails = (dataModel != null && dataModel.UsageDetails != null ? dataModel.UsageDetails : EmptyUsageDetails());
			// Sorting ignores case, so "alpha" and "Beta" keep that order. The sort is deferred
			// and is redone each time the result is enumerated.
			return usageDetails.OrderBy(d => d.FeatureName, StringComparer.OrdinalIgnoreCase);
		}

		private static IEnumerable<IUsageDetail> EmptyUsageDetails()
		{
			return Enumerable.Empty<IUsageDetail>();
		}
		#endregion

	}
}
