/*
 * Loads a usage summary for one license source and exposes it for data binding. LoadUsageSummary
 * stores the source, resets Initialized and calls the base class's LoadData. The DoLoadData
 * override marks the model busy and asks the licensing API for the source's features. The reply is
 * handled on the dispatcher thread, where the features are reduced to one UsageDetail per feature
 * name, or an error notification is posted. Change notifications, OnDataLoaded and clearing IsBusy
 * follow in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Providers;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.HostIdControl.Interfaces;

namespace Pelrenor.Licensing.Administrator.DataModels
{
	/// <summary>
	/// Represents the data model for the use summary.
	/// </summary>
	[Export(typeof(IUsageSummaryDataModel)), PartCreationPolicy(CreationPolicy.NonShared)]
	internal class UsageSummaryDataModel : DataModelBase, IUsageSummaryDataModel
	{
		private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
		private readonly ILicensingAPI _licensingAPI;
		/// <summary>
		/// Null until LoadUsageSummary runs; while it is null, DoLoadData sends no request.
		/// </summary>
		private ISource _source;
		private IEnumerable<IUsageDetail> _usageDetails;
		private bool _isBusy;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="licensingAPI">Instance of <see cref="ILicensingAPI"/></param>
		/// <exception cref="ArgumentNullException"><paramref name="licensingAPI"/> is <see langword="null"/>.</exception>
		[ImportingConstructor]
		public UsageSummaryDataModel(ILicensingAPI licensingAPI)
		{
			if (licensingAPI == null)
			{
				throw new ArgumentNullException("licensingAPI");
			}

			iLog.TraceFormat("** {0}()", GetType().Name);

			_licensingAPI = licensingAPI;
		}

		/// <summary>
		/// Loads/Populates the usage details for the given source.
		/// </summary>
		/// <param name="source">Instance of <see cref="ISource"/></param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
		public void LoadUsageSummary(ISource source)
		{
			iLog.Trace(m => m(">> LoadProperties()"));

			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			iLog.TraceFormat("-- LoadProperties Source.Name = [{0}], Source.IsFolder = [{1}], Source.HasPort = [{2}], Source.Port = [{3}]",
				source.Name, source.IsFolder, source.HasPort, source.Port);

			// The source must be stored before LoadData, because DoLoadData reads _source rather
			// than taking a parameter.
			_source = source;
			Initialized = false;
			LoadData(() => { });

			iLog.Trace(m => m("<< LoadProperties()"));
		}

		/// <summary>
		/// Gets the current source.
		/// </summary>
		public ISource Source
		{
			get
			{
				return _source;
			}
		}

		/// <summary>
		/// Gets the usage details.
		/// </summary>
		public IEnumerable<IUsageDetail> UsageDetails
		{
			get
			{
				return _usageDetails;
			}
			private set
			{
				_usageDetails = value;
				OnPropertyChanged("UsageDetails");
			}
		}

		/// <summary>
		/// Gets a value indicating whether the usage details are been retrieved for a given source.
		/// </summary>
		public bool IsBusy
		{
			get
			{
				return _isBusy;
			}
			private set
			{
				// This guard raises IsBusy notifications only on a real change, whereas the
				// UsageDetails setter notifies on every assignment.
				if (_isBusy == value)
				{
					return;
				}

				_isBusy = value;
				base.OnPropertyChanged("IsBusy");
			}
		}

		#region DataModelBase

		/// <summary>
		/// Carries out the specific work to load the usage details.
		/// </summary>
		protected override void DoLoadData()
		{
			iLog.Trace(m => m(">> DoLoadData()"));

			IsBusy = true;
			if (_source != null)
			{
				// The API may invoke this callback on another thread, so the callback marshals its
				// work before touching bound properties.
				_licensingAPI.GetFeatureInformation(_source, (features, ex) => GetFeatureInformationCallback(features, ex));
			}

			iLog.Trace(m => m("<< DoLoadData()"));
		}

		#endregion

		private void GetFeatureInformationCallback(IEnumerable<IFeature> features, Exception ex)
		{
			iLog.Trace(m => m(">> GetFeatureInformationCallback()"));

			// Unfortunately, our HostIdControl's API doesn't marshal to our UI's thread; we need to do it manually.
			this.Dispatcher.BeginInvoke(() =>
			{
				iLog.Trace(m => m(">> GetFeatureInformationCallback.BeginInvoke"));

				// On error, UsageDetails keeps its previous value and only a notification is
				// added.
				if (ex == null)
				{
					UsageDetails = BuildDetails(features);
				}
				else
				{
					iLog.Error(m => m("-- GetFeatureInformationCallback() >"), ex);
					NotificationPresenter.AddNotification(NotificationType.Error,
																string.Format(CultureInfo.CurrentUICulture, ModuleResources.ErrorRetrievingUsageSummaryForLicenseSource, _source.Name));
				}

				// IsBusy is cleared last, so observers see it drop only after the details and the
				// data-loaded signal are in place.
				OnPropertyChanged("Properties");
				base.OnDataLoaded();
				IsBusy = false;
				iLog.Trace(m => m("<< GetFeatureInformationCallback.BeginInvoke"));
			});

			iLog.Trace(m => m("<< GetFeatureInformationCallback()"));
		}

		private static IEnumerable<IUsageDetail> BuildDetails(IEnumerable<IFeature> features)
		{
			iLog.Trace(m => m(">> BuildDetails()"));

			// A null feature list yields an empty sequence, so UsageDetails is never set to null
			// from here.
			if (features == null)
			{
				return Enumerable.Empty<IUsageDetail>();
			}

			// Node-locked features are left out of every total below.
			var filteredFeatures = features.Where(f => f.IsNodeLocked == false);

			// This only clears the parameter variable; the deferred filteredFeatures query still
			// enumerates the original sequence.
			features = null;

			if (iLog.IsDebugEnabled)
			{
				foreach (var f in filteredFeatures.OrderBy(f => f.Name).ThenByDescending(f => f.Version, new VersionComparer()))
				{
					iLog.DebugFormat("[{0}], [{1}], [{2}], available [{3}], in use [{4}], expiration [{5}]",
						f.Name, f.UserFriendlyName, f.Version, f.MaxNumberOfLicensesAvailable, f.TotalNumberOfLicensesInUse, f.Expiration);
				}
			}

			var comparer = new VersionComparer();
			// Each name's group is sorted by version descending, so g.First() holds the newest
			// version. Entries whose version equals it under the comparer count as current, and
			// all others count as older. For example, versions 2.0 (total 5, in use 3), 2.0 (total
			// 2, in use 1) and 1.0 (total 4, in use 0) give a current total of 7, 4 in use, an
			// older total of 4, and Versions "2.0; 1.0".
			var brewedFeatures = from f in filteredFeatures.OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase).ThenByDescending(f => f.Version, comparer)
								 group f by f.Name into g
								 let currentVersion = g.First().Version
								 let currentVersionFeatures = from f in g where comparer.Equals(f.Version, currentVersion) select f
								 let olderVersionFeatures = from f in g where !comparer.Equals(f.Version, currentVersion) select f
								 select new
								 {
									 // The display name comes from the newest-version entry.
									 // Expirations lists each distinct expiry date in ascending
									 // order as dd-MMM-yyyy, with the summed available count in
									 // parentheses only when that sum is above zero.
									 Feature = g.Key,
									 Name = g.First().UserFriendlyName,
									 CurrentVersion = currentVersion,
									 CurrentVersionInUse = (ushort)currentVersionFeatures.Sum(f => f.TotalNumberOfLicensesInUse),
									 CurrentVersionOverdraft = (ushort)currentVersionFeatures.Sum(f => f.NumberOfOverdraftLicenses),
									 CurrentVersionTotal = (ushort)currentVersionFeatures.Sum(f => f.MaxNumberOfLicensesAvailable),
									 OlderVersionsInUse = (ushort)olderVersionFeatures.Sum(f => f.TotalNumberOfLicensesInUse),
									 OlderVersionsOverdraft = (ushort)olderVersionFeatures.Sum(f => f.NumberOfOverdraftLicenses),
									 OlderVersionsTotal = (ushort)olderVersionFeatures.Sum(f => f.MaxNumberOfLicensesAvailable),
									 Versions = string.Join("; ", currentVersionFeatures.Select(f => f.Version).Distinct(comparer).Concat(olderVersionFeatures.Select(f => f.Version).Distinct(comparer))),
									 Expirations = string.Join("; ", from f in g
													orderby f.Expiration.Date
													group f by f.Expiration.Date into gg
													let total = gg.Sum(f => f.MaxNumberOfLicensesAvailable)
													let date = gg.Key.ToString("dd-MMM-yyyy", CultureInfo.CurrentUICulture)
													select total > 0 ? date + string.Format(CultureInfo.CurrentUICulture, " ({0})", total) : date)
								 };

			// ToList runs the deferred query once, here on the dispatcher thread, so UsageDetails
			// holds a fixed list instead of a query that re-evaluates on each enumeration.
			var details = brewedFeatures.Select(x => new UsageDetail(x.Name, x.CurrentVersionInUse, x.CurrentVersionOverdraft, x.CurrentVersionTotal,
													x.OlderVersionsInUse, x.OlderVersionsOverdraft, x.OlderVersionsTotal, x.Versions, x.Expirations)).ToList();

			iLog.Trace(m => m("<< BuildDetails()"));
			return details;
		}
	}
}
