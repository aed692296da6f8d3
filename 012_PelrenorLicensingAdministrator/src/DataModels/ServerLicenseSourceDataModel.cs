/*
 * Loads a server-based license source by issuing two asynchronous calls to the licensing API and
 * collecting their results into the inherited feature list. DoLoadData raises the busy count and
 * sets a pending flag for each call before starting it. Each callback moves its work onto the UI
 * dispatcher, clears its flag, lowers the count and calls FinishLoadData, which reports the load
 * as complete only once both flags are clear. The feature callback turns the returned features
 * into feature data models taken from the composition container, and it alone decides IsAvailable.
 * The Source setter adds a port check on top of the base name check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Common.Logging;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.HostIdControl.Interfaces;

namespace Pelrenor.Licensing.Administrator.DataModels
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IServerLicenseSourceDataModel))]
    internal class ServerLicenseSourceDataModel : LicenseSourceDataModel, IServerLicenseSourceDataModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        protected readonly IAsyncLicenseProvider _licenseProvider;
        protected readonly CompositionContainer _container;
        private readonly ILicenseSourcesDataModel _sources;
        private readonly ILicensingAPI _licensingAPI;
        /// <summary>
        /// Each flag is true from the moment its request starts in DoLoadData until its callback
        /// runs on the dispatcher. FinishLoadData waits for both flags to be false.
        /// </summary>
        private bool _refreshFeatureSourceCachePending;
        private bool _getFeatureInformationPending;

        [ImportingConstructor]
        public ServerLicenseSourceDataModel(CompositionContainer container, ILicenseSourcesDataModel sources, IAsyncLicenseProvider licenseProvider, ILicensingAPI licensingAPI, ILicenseFolderProvider licenseFolderProvider)
            : base(licenseFolderProvider)
        {
            iLog.TraceFormat("** {0}()", base.GetType().Name);

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (sources == null)
            {
                throw new ArgumentNullException("sources");
            }

            if (licenseProvider == null)
            {
                throw new ArgumentNullException("licenseProvider");
            }

            if (licensingAPI == null)
            {
                throw new ArgumentNullException("licensingAPI");
            }

            _container = container;
            _sources = sources;
            _licenseProvider = licenseProvider;
            _licensingAPI = licensingAPI;
        }

        protected override void DoLoadData()
        {
            iLog.Trace(">> DoLoadData()");
            // The count is raised and the flag set before the call starts, so a callback that
            // completes at once still finds both in place to clear.
            IncrementAsyncRequestCount();
            _refreshFeatureSourceCachePending = true;
            _licensingAPI.RefreshFeatureSourceCache(base.Source, RefreshFeatureSourceCacheCallback);

            IncrementAsyncRequestCount();
            _getFeatureInformationPending = true;
            // _source is the same field that base.Source returns, so both requests target the same
            // source.
            _licensingAPI.GetFeatureInformation(_source, GetFeatureInformationCallback);
            iLog.Trace("<< DoLoadData()");
        }

        #region Properties
        public override ISource Source
        {
            get
            {
                return base.Source;
            }

            set
            {
                if (base.Source == value)
                {
                    return;
                }

                // The port is checked only when the source reports having one; a null source or
                // HasPort false skips the check.
                if ((value != null) && (value.HasPort == true))
                {
                    if (!PortHelper.IsValidPort(value.Port))
                    {
                        throw new ArgumentOutOfRangeException("source.Port");
                    }
                }

                // The base setter still applies the non-blank name rule and raises the change
                // notification.
                base.Source = value;
            }
        }

        public ushort Port
        {
            get
            {
                if (base.Source != null)
                {
                    return base.Source.Port;
                }

                // Without a source Port reads 0, and HasPort below reads false.
                return 0;
            }
        }

        public bool HasPort
        {
            get
            {
                if (base.Source == null)
                {
                    return false;
                }

                return base.Source.HasPort;
            }
        }
        #endregion // Properties

        #region Methods
        private void FinishLoadData()
        {
            // Whichever callback finishes last gets past this check, so the callbacks may arrive
            // in either order.
            if (!_refreshFeatureSourceCachePending && !_getFeatureInformationPending)
            {
                base.OnDataLoaded();
            }
        }

        private void GetFeatureInformationCallback(IEnumerable<IFeature> features, Exception ex)
        {
            iLog.Trace(">> GetFeatureInformationCallback()");

            iLog.DebugFormat("incoming features {0} null", features == null ? "EQUAL" : "NOT EQUAL");

            // execute the remainder against the dispatcher so that it can process the
            // results on the correct user interface thread.
            SmartDispatcher.BeginInvoke(Dispatcher, new Action(() =>
            {
                iLog.Trace(">> GetFeatureInformationCallback.BeginInvoke()");
                IEnumerable<IFeature> cf;

                // A null result is treated as an empty set, so the grouping below adds nothing.
                if (features == null)
                {
                    cf = Enumerable.Empty<IFeature>();
                }
                else
                {
                    // Node-locked features are dropped. The query is deferred, so the Count below
                    // and the grouping each enumerate the incoming sequence.
                    cf = from f in features
                         where !f.IsNodeLocked
                         select f;
                }

                // The query already holds the sequence it was built from, so clearing the captured
                // variable does not empty cf.
                features = null;

                iLog.DebugFormat("-- GetFeatureInformationCallback.BeginInvoke() > cf.Count:[{0}]", cf.Count());

                if (ex == null)
                {
                    // Grouping uses the default case-sensitive comparison on Name, ordering
                    // ignores case, and only the first feature of each name is kept. Example:
                    // names B, A, A, a give the groups B, A and a. They are ordered A, a, B,
                    // because the stable sort keeps A before a when the two compare equal, and
                    // three models are created.
                    var uniqueGroups = cf.GroupBy(g => g.Name)
                                         .OrderBy(h => h.Key, StringComparer.OrdinalIgnoreCase)
                                         .Select(h => h.First());

                    foreach (var c in uniqueGroups)
                    {
                        // Each feature model is requested from the container and given its name
                        // and display name before it is added to the list.
                        IFeatureDataModel f = _container.GetExportedValue<IFeatureDataModel>();

                        f.Name = c.Name;
                        f.UserFriendlyName = c.UserFriendlyName;
                        _features.Add(f);
                    }
                }
                else
                {
                    iLog.ErrorFormat("-- GetFeatureInformationCallback() >", ex);
                }

                // Availability follows only this call's outcome: an error here marks the source
                // unavailable, while an error from the cache refresh is only logged.
                IsAvailable = (ex == null);
                _getFeatureInformationPending = false;

                // The decrement and FinishLoadData run whether or not the call failed, so a
                // failure still ends this request's busy count and lets the load complete.
                DecrementAsyncRequestCount();
                FinishLoadData();

                iLog.Trace("<< GetFeatureInformationCallback.BeginInvoke()");
            }));

            iLog.Trace("<< GetFeatureInformationCallback()");
        }

        private void RefreshFeatureSourceCacheCallback(Exception ex)
        {
            iLog.Trace(">> RefreshFeatureSourceCacheCallback()");

            // execute the remainder against the dispatcher so that it can process the
            // results on the correct user interface thread.
            SmartDispatcher.BeginInvoke(Dispatcher, new Action(() =>
            {
                if (ex != null)
                {
                    iLog.ErrorFormat("-- RefreshFeatureSourceCacheCallback() >", ex);
                }

                // The refresh returns no data, so its only effect is to end its busy count and
                // pending flag.
                DecrementAsyncRequestCount();

                _refreshFeatureSourceCachePending = false;
                FinishLoadData();
            }));

            iLog.Trace("<< RefreshFeatureSourceCacheCallback()");
        }
        #endregion // Methods
    }
}
