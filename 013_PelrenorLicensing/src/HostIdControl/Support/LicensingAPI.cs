namespace Pelrenor.Licensing.HostIdControl.Support
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Common.Logging;
    using Pelrenor.Licensing.Administrator.Interfaces;
    using Pelrenor.Licensing.HostIdControl.Interfaces;
    using Pelrenor.Licensing.Net.Utilities;
    using Administrator = Pelrenor.Licensing.Administrator;

    /// <summary>
    /// LicensingAPI
    /// </summary>
    [Export(typeof(ILicensingAPI))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class LicensingAPI : ILicensingAPI
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        private const int DefaultRetryLimit = 5;
        private const int DefaultRetrySleepPeriod = 1000;
        private IConfigureUtility _configureUtility;
        private delegate string GetDefaultFolderDelegate();
        private string _defaultFolder;
        /// <summary>
        /// The numeric values are compared against LicenseException.LicensingErrorCode; the two
        /// non-zero codes are the only ones InvokeLicensingActionWithRetry retries.
        /// </summary>
        internal enum ConfigureUtilityErrorCodes
        {
            NoError = 0,
            CannotConnectToLicenseServer = -15,
            VendorDaemonDown = -97
        }

        /// <summary>
        /// Retry limit for Licensing library call when it gets connect/vendor daemon issues.
        /// </summary>
        public int RetryLimit { get; set; }

        /// <summary>
        /// Sleep period between retry for Licensing library call when it gets connect/vendor daemon issues.
        /// </summary>
        public int RetrySleepPeriod { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensingAPI" /> class.
        /// </summary>
        /// <param name="configureUtility">The configure utility.</param>
        /// <exception cref="System.ArgumentNullException">ConfigureUtility</exception>
        [ImportingConstructor]
        public LicensingAPI(IConfigureUtility configureUtility)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (configureUtility == null)
            {
                // The parameter name passed here does not match the parameter's actual spelling,
                // so the exception's ParamName reads "ConfigureUtility".
                throw new ArgumentNullException("ConfigureUtility");
            }

            _configureUtility = configureUtility;
            // The default folder is read once here, at composition time; later calls to either
            // GetDefaultFolder overload return this cached value and never query the configure
            // utility again. Because the part is Shared, every importer sees the same value.
            _defaultFolder = _configureUtility.GetDefaultFolder();
            // Both retry settings are public and can be changed after construction;
            // InvokeLicensingActionWithRetry reads them at each call, so a change applies to the
            // next licensing call.
            RetryLimit = DefaultRetryLimit;
            RetrySleepPeriod = DefaultRetrySleepPeriod;
        }

        /// <summary>
        /// Function to asynchronously get a composite id for ths system.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void GetCompositeId(Action<string, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetCompositeId()");

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // start the asynchronous call off, when the call is finished
                // the GetIdCallback function is called
                GetIdDelegate getIdDelegate = this.GetHostIdSync;
                // BeginInvoke on a delegate runs GetHostIdSync on a thread-pool thread, and
                // GetIdCallback is then invoked on that same pool thread, so the user's callback
                // never runs on the calling thread. Only the argument checks throw synchronously
                // to the caller.
                getIdDelegate.BeginInvoke(GetIdCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< GetCompositeId()");
            }
        }

        /// <summary>
        /// Function to asynchronously get the id used for a hardware key for ths system.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void GetHardwareKeyId(Action<string, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetHardwareKeyId()");

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                GetIdDelegate getIdDelegate = this.GetHardwareKeyIdSync;
                getIdDelegate.BeginInvoke(GetIdCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< GetHardwareKeyId()");
            }
        }

        /// <summary>
        /// Function to asynchronously get the id for Amazon EC2 environment "Elastic IP" method
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void GetAmazonEC2EIPId(Action<string, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetAmazonEC2EIPId()");

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                GetIdDelegate getIdDelegate = this.GetAmazonEC2EIPIdSync;
                getIdDelegate.BeginInvoke(GetIdCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< GetAmazonEC2EIPId()");
            }
        }

        /// <summary>
        /// Function to asynchronously get the id for Amazon EC2 environment "Instance ID" method
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void GetAmazonEC2IIDId(Action<string, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetAmazonEC2IIDId()");

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                GetIdDelegate getIdDelegate = this.GetAmazonEC2IIDIdSync;
                getIdDelegate.BeginInvoke(GetIdCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< GetAmazonEC2IIDId()");
            }
        }

        /// <summary>
        /// Function to asynchronously get the feature source setting from the license source configuration library.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void GetFeatureSources(Action<IEnumerable<ISource>, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetFeatureSources()");

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // start the asynchronous call off, when the call is finished
                // the GetFeatureSourcesCallback function is called
                GetFeatureSourcesDelegate getFeatureSourcesDelegate = this.GetFeatureSourcesSync;
                getFeatureSourcesDelegate.BeginInvoke(GetFeatureSourcesCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< GetFeatureSources()");
            }
        }

        /// <summary>
        /// Function to set the sources for the features into the source configuration.
        /// </summary>
        /// <param name="sources">The sources to set.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">
        /// sources
        /// or
        /// callback
        /// </exception>
        public void SetFeatureSources(IEnumerable<ISource> sources, Action<Exception> callback)
        {
            try
            {
                iLog.Trace(">> SetFeatureSources()");

                // Both arguments are checked before any work is queued, so a null argument throws
                // ArgumentNullException directly to the caller and the callback is never invoked.
                if (sources == null)
                {
                    throw new ArgumentNullException("sources");
                }

                // start the asynchronous call off, when the call is finished
                // the SetFeatureSourcesCallback function is called
                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // ToList materialises the caller's sources here on the calling thread, so later
                // changes to the caller's sequence do not affect what is written, and any
                // exception from enumerating it is thrown synchronously, not through the callback.
                List<Net.Utilities.FeatureSource> list = (from s in sources
                                                          select new Net.Utilities.FeatureSource(s.Name, s.IsFolder, s.HasPort, s.Port)).ToList();
                SetFeatureSourcesDelegate setFeatureSourcesDelegate = this.SetFeatureSourcesSync;
                // The list is passed both as the delegate argument and in the async state;
                // SetFeatureSourcesCallback reads it from args[1], so the array order, callback
                // first, must match.
                setFeatureSourcesDelegate.BeginInvoke(list, SetFeatureSourcesCallback, new object[] { callback, list });
            }
            finally
            {
                iLog.Trace("<< SetFeatureSources()");
            }
        }

        /// <summary>
        /// Function to get the feature ids for the specified feature source.
        /// </summary>
        /// <param name="source">The source to check.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">
        /// source
        /// or
        /// callback
        /// </exception>
        public void GetFeatureIds(ISource source, Action<IEnumerable<IFeature>, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetFeatureIds()");

                // Argument checks run before the asynchronous call; a failure throws to the
                // caller, not through the callback.
                if (source == null)
                {
                    throw new ArgumentNullException("source");
                }

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // start the asynchronous call off, when the call is finished
                // the GetFeatureIdsCallback function is called
                GetFeatureIdsDelegate getFeatureIdsDelegate = this.GetFeatureIdsSync;
                // The source is copied into a FeatureSource before the asynchronous call, and the
                // same instance travels in the state array so the callback can stamp each returned
                // feature with it.
                Net.Utilities.FeatureSource featureSource = new Net.Utilities.FeatureSource(source.Name, source.IsFolder, source.HasPort, source.Port);
                getFeatureIdsDelegate.BeginInvoke(featureSource, GetFeatureIdsCallback, new object[] { callback, featureSource });
            }
            finally
            {
                iLog.Trace("<< GetFeatureIds()");
            }
        }

        /// <summary>
        /// Function to get the feature information using the specified feature source.
        /// </summary>
        /// <param name="source">The source to check.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">
        /// source
        /// or
        /// callback
        /// </exception>
        public void GetFeatureInformation(ISource source, Action<IEnumerable<IFeature>, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetFeatureInformation()");

                if (source == null)
                {
                    throw new ArgumentNullException("source");
                }

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // start the asynchronous call off, when the call is finished
                // the GetFeatureInformationCallback function is called
                GetFeatureInformationDelegate getFeatureInformationDelegate = this.GetFeatureInformationSync;
                Net.Utilities.FeatureSource featureSource = new Net.Utilities.FeatureSource(source.Name, source.IsFolder, source.HasPort, source.Port);
                getFeatureInformationDelegate.BeginInvoke(featureSource, GetFeatureInformationCallback, new object[] { callback, featureSource });
            }
            finally
            {
                iLog.Trace("<< GetFeatureInformation()");
            }
        }

        /// <summary>
        /// Function to get the feature and user information for the specified feature.
        /// </summary>
        /// <param name="feature">The feature to get information for.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">
        /// feature
        /// or
        /// callback
        /// </exception>
        public void GetFeatureAndUserInformation(IFeature feature, Action<IEnumerable<IFeature>, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetFeatureAndUserInformation()");

                if (feature == null)
                {
                    throw new ArgumentNullException("feature");
                }

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // start the asynchronous call off, when the call is finished
                // the GetFeatureAndUserInformationCallback function is called
                GetFeatureAndUserInformationDelegate getFeatureInformationDelegate = this.GetFeatureAndUserInformationSync;
                // feature.Source is dereferenced without a null check, so a feature with no source
                // throws NullReferenceException synchronously here rather than through the
                // callback.
                Net.Utilities.FeatureSource featureSource = new Net.Utilities.FeatureSource(feature.Source.Name, feature.Source.IsFolder, feature.Source.HasPort, feature.Source.Port);
                // The identification is stored in args[1]; GetFeatureAndUserInformationCallback
                // rebuilds the Source from its Source property.
                FeatureIdentification featureIdentification = new FeatureIdentification(featureSource, feature.UserFriendlyName, feature.Name);
                getFeatureInformationDelegate.BeginInvoke(featureIdentification, GetFeatureAndUserInformationCallback, new object[] { callback, featureIdentification });
            }
            finally
            {
                iLog.Trace("<< GetFeatureAndUserInformation()");
            }
        }

        /// <summary>
        /// Gets the default folder for the active directory.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void GetDefaultFolder(Action<string, Exception> callback)
        {
            try
            {
                iLog.Trace(">> GetDefaultFolder()");

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                GetDefaultFolderDelegate getDefaultFolderDelegate = this.GetDefaultFolderSync;
                getDefaultFolderDelegate.BeginInvoke(GetDefaultFolderCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< GetDefaultFolder()");
            }
        }

        /// <summary>
        /// Gets the default folder.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultFolder()
        {
            iLog.Trace(">> GetDefaultFolder()");

            try
            {
                // Synchronous counterpart of the callback overload; it returns the folder read at
                // construction without going to another thread.
                return GetDefaultFolderSync();
            }
            finally
            {
                iLog.Trace("<< GetDefaultFolder()");
            }
        }

        /// <summary>
        /// Function to refresh the FeatureSource cache for the specified FeatureSource.
        /// </summary>
        /// <param name="source">The source to refresh.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">
        /// source
        /// or
        /// callback
        /// </exception>
        public void RefreshFeatureSourceCache(ISource source, Action<Exception> callback)
        {
            try
            {
                iLog.Trace(">> RefreshFeatureSourceCache()");

                if (source == null)
                {
                    throw new ArgumentNullException("source");
                }

                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                RefreshFeatureSourceCacheDelegate getFeatureIdsDelegate = this.RefreshFeatureSourceCacheSync;
                Net.Utilities.FeatureSource featureSource = new Net.Utilities.FeatureSource(source.Name, source.IsFolder, source.HasPort, source.Port);
                // Only the callback is placed in the state array;
                // RefreshFeatureSourceCacheCallback reads nothing beyond args[0].
                getFeatureIdsDelegate.BeginInvoke(featureSource, RefreshFeatureSourceCacheCallback, new object[] { callback });
            }
            finally
            {
                iLog.Trace("<< RefreshFeatureSourceCache()");
            }
        }

        /// <summary>
        /// Callback function for a GetId call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void GetIdCallback(IAsyncResult results)
        {
            iLog.Trace(">> GetIdCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            GetIdDelegate getId = (GetIdDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<string, Exception> callback = (Action<string, Exception>)args[0];

            Exception exception = null;
            // On failure the callback receives an empty string, never null, together with the
            // exception.
            string response = string.Empty;
            try
            {
                // EndInvoke must be called exactly once per BeginInvoke; it also rethrows any
                // exception from the worker, which is captured and passed to the callback instead
                // of being lost on the pool thread.
                response = getId.EndInvoke(results);
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            // The null check always passes for calls made through the public methods, since they
            // reject a null callback before BeginInvoke.
            if (callback != null)
            {
                // An exception thrown by the user's callback is not caught here and escapes on the
                // thread-pool thread.
                callback(response, exception);
            }

            iLog.Trace("<< GetIdCallback");
        }

        /// <summary>
        /// Callback function for a GetFeatureSources call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void GetFeatureSourcesCallback(IAsyncResult results)
        {
            iLog.Trace(">> GetFeatureSourcesCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            GetFeatureSourcesDelegate getDefaultFolder = (GetFeatureSourcesDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<IEnumerable<ISource>, Exception> callback = (Action<IEnumerable<ISource>, Exception>)args[0];

            Exception exception = null;
            // On failure the callback receives an empty sequence, never null, alongside the
            // exception.
            IEnumerable<ISource> sources = Enumerable.Empty<ISource>();
            try
            {
                IEnumerable<Net.Utilities.FeatureSource> response = getDefaultFolder.EndInvoke(results);
                IEnumerable<Net.Utilities.FeatureSource> nn = response ?? Enumerable.Empty<Net.Utilities.FeatureSource>();
                // This query is deferred: the Source objects are created each time the callback's
                // consumer enumerates the result, so each enumeration yields new instances.
                sources = from s in nn
                          select new Administrator.Support.Source
                          {
                              Name = s.Name,
                              IsFolder = s.IsFolder,
                              HasPort = s.HasPort,
                              Port = s.PortNumber
                          };
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(sources, exception);
            }

            iLog.Trace("<< GetFeatureSourcesCallback");
        }

        /// <summary>
        /// Callback function for a SetFeatureSources call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void SetFeatureSourcesCallback(IAsyncResult results)
        {
            iLog.Trace(">> SetFeatureSourcesCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            SetFeatureSourcesDelegate getDefaultFolder = (SetFeatureSourcesDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<Exception> callback = (Action<Exception>)args[0];
            // The source list in args[1] is cast to check the state layout but is not used after
            // that.
            _ = (IEnumerable<Net.Utilities.FeatureSource>)args[1];

            Exception exception = null;
            try
            {
                getDefaultFolder.EndInvoke(results);
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(exception);
            }

            iLog.Trace("<< SetFeatureSourcesCallback");
        }

        /// <summary>
        /// Callback function for a GetFeatureIds call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void GetFeatureIdsCallback(IAsyncResult results)
        {
            iLog.Trace(">> GetFeatureIdsCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            GetFeatureIdsDelegate getFeatureIds = (GetFeatureIdsDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<IEnumerable<IFeature>, Exception> callback = (Action<IEnumerable<IFeature>, Exception>)args[0];
            Net.Utilities.FeatureSource featureSource = (Net.Utilities.FeatureSource)args[1];

            Exception exception = null;
            IEnumerable<IFeature> response = Enumerable.Empty<IFeature>();
            try
            {
                IEnumerable<FeatureIdentification> nn = getFeatureIds.EndInvoke(results);
                IEnumerable<FeatureIdentification> features = nn ?? Enumerable.Empty<FeatureIdentification>();
                // One Source instance is built and shared by every returned feature, so all
                // features from one call refer to the same object.
                Administrator.Support.Source source = new Administrator.Support.Source
                {
                    Name = featureSource.Name,
                    HasPort = featureSource.HasPort,
                    Port = featureSource.PortNumber,
                    IsFolder = featureSource.IsFolder
                };

                // Deferred query; a new Feature is created on each enumeration, but all of them
                // share the single source above.
                response = from id in features
                           select new Administrator.Providers.Feature()
                           {
                               UserFriendlyName = id.LongName,
                               Name = id.ShortName,
                               Source = source
                           };
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(response, exception);
            }

            iLog.Trace("<< GetFeatureIdsCallback");
        }

        /// <summary>
        /// Callback function for a GetFeatureInformation call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void GetFeatureInformationCallback(IAsyncResult results)
        {
            iLog.Trace(">> GetFeatureInformationCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            GetFeatureInformationDelegate getFeatureInformation = (GetFeatureInformationDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<IEnumerable<IFeature>, Exception> callback = (Action<IEnumerable<IFeature>, Exception>)args[0];
            Net.Utilities.FeatureSource featureSource = (Net.Utilities.FeatureSource)args[1];

            Exception exception = null;
            IEnumerable<IFeature> response = Enumerable.Empty<IFeature>();
            try
            {
                // The worker's exception, including a rethrown LicenseException after the retries
                // run out, surfaces here.
                IEnumerable<FeatureInformation> nn = getFeatureInformation.EndInvoke(results);
                IEnumerable<FeatureInformation> features = nn ?? Enumerable.Empty<FeatureInformation>();
                Administrator.Support.Source source = new Administrator.Support.Source
                {
                    Name = featureSource.Name,
                    HasPort = featureSource.HasPort,
                    Port = featureSource.PortNumber,
                    IsFolder = featureSource.IsFolder
                };

                response = from feature in features
                           select new Administrator.Providers.Feature()
                           {
                               UserFriendlyName = feature.Id.LongName,
                               Name = feature.Id.ShortName,
                               Source = source,
                               Expiration = feature.ExpireDate,
                               IssueDate = feature.IssueDate,
                               Version = feature.Version,
                               Daemon = feature.Daemon,
                               IsExpired = feature.IsExpired,
                               IsNodeLocked = feature.IsNodeLocked,
                               MaxNumberOfLicensesAvailable = feature.MaxNumberOfLicensesAvailable,
                               NumberOfBorrowedLicenses = feature.NumberOfBorrowedLicenses,
                               NumberOfDaysLeft = feature.NumberOfDaysLeft,
                               NumberOfFloatingLicensesInUse = feature.NumberOfFloatingLicensesInUse,
                               NumberOfOverdraftLicenses = feature.NumberOfOverdraftLicenses,
                               NumberOfReservedLicenses = feature.NumberOfReservedLicenses,
                               TotalNumberOfLicensesInUse = feature.TotalNumberOfLicensesInUse,
                               UserDetails = Enumerable.Empty<IUserDetails>()
                           };
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(response, exception);
            }

            iLog.Trace("<< GetFeatureInformationCallback");
        }

        /// <summary>
        /// Callback function for a GetFeatureAndUserInformation call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void GetFeatureAndUserInformationCallback(IAsyncResult results)
        {
            iLog.Trace(">> GetFeatureAndUserInformationCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            GetFeatureAndUserInformationDelegate getFeatureInformation = (GetFeatureAndUserInformationDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<IEnumerable<IFeature>, Exception> callback = (Action<IEnumerable<IFeature>, Exception>)args[0];
            FeatureIdentification featureIdentification = (FeatureIdentification)args[1];
            Net.Utilities.FeatureSource featureSource = featureIdentification.Source;

            Exception exception = null;
            IEnumerable<IFeature> response = Enumerable.Empty<IFeature>();
            try
            {
                IEnumerable<FeatureAndUserInformation> nn = getFeatureInformation.EndInvoke(results);
                IEnumerable<FeatureAndUserInformation> features = nn ?? Enumerable.Empty<FeatureAndUserInformation>();
                Administrator.Support.Source source = new Administrator.Support.Source
                {
                    Name = featureSource.Name,
                    HasPort = featureSource.HasPort,
                    Port = featureSource.PortNumber,
                    IsFolder = featureSource.IsFolder
                };

                // Deferred query; the nested UserDetails query is also deferred, so it runs
                // against feature.Users each time it is enumerated and fails there, outside this
                // try, if Users is null.
                response = from feature in features
                           select new Administrator.Providers.Feature()
                           {
                               UserFriendlyName = feature.Id.LongName,
                               Name = feature.Id.ShortName,
                               Source = source,
                               Expiration = feature.ExpireDate,
                               IssueDate = feature.IssueDate,
                               Version = feature.Version,
                               Daemon = feature.Daemon,
                               IsExpired = feature.IsExpired,
                               IsNodeLocked = feature.IsNodeLocked,
                               MaxNumberOfLicensesAvailable = feature.MaxNumberOfLicensesAvailable,
                               NumberOfBorrowedLicenses = feature.NumberOfBorrowedLicenses,
                               NumberOfDaysLeft = feature.NumberOfDaysLeft,
                               NumberOfFloatingLicensesInUse = feature.NumberOfFloatingLicensesInUse,
                               NumberOfOverdraftLicenses = feature.NumberOfOverdraftLicenses,
                               NumberOfReservedLicenses = feature.NumberOfReservedLicenses,
                               TotalNumberOfLicensesInUse = feature.TotalNumberOfLicensesInUse,
                               UserDetails = from u in feature.Users
                                             select new Administrator.Providers.UserDetails(u.Name, u.Host, u.Display, feature.Version, u.CheckoutTime, u.NumberOfLicensesUsed, u.NumberOfDaysBorrowed)
                           };
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(response, exception);
            }

            iLog.Trace("<< GetFeatureAndUserInformationCallback");
        }

        /// <summary>
        /// Callback function for a GetDefaultFolder call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void GetDefaultFolderCallback(IAsyncResult results)
        {
            iLog.Trace(">> GetDefaultFolderCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            GetDefaultFolderDelegate getDefaultFolder = (GetDefaultFolderDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<string, Exception> callback = (Action<string, Exception>)args[0];

            Exception exception = null;
            string response = string.Empty;
            try
            {
                // Because the worker returns the value cached in the constructor, this can only
                // fail if GetDefaultFolderSync itself throws.
                response = getDefaultFolder.EndInvoke(results);
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(response, exception);
            }

            iLog.Trace("<< GetDefaultFolderCallback");
        }

        /// <summary>
        /// Callback function for a RefreshFeatureSourceCache call.
        /// </summary>
        /// <param name="results">Asynchronous results, holds the user supplied arguments.</param>
        private static void RefreshFeatureSourceCacheCallback(IAsyncResult results)
        {
            iLog.Trace(">> RefreshFeatureSourceCacheCallback");

            // Unpack the results
            System.Runtime.Remoting.Messaging.AsyncResult ar = (System.Runtime.Remoting.Messaging.AsyncResult)results;
            RefreshFeatureSourceCacheDelegate getDefaultFolder = (RefreshFeatureSourceCacheDelegate)ar.AsyncDelegate;
            object[] args = (object[])ar.AsyncState;
            Action<Exception> callback = (Action<Exception>)args[0];

            Exception exception = null;
            try
            {
                // EndInvoke is needed even for a void delegate, both to release the async call and
                // to pick up any exception from the refresh or its retries.
                getDefaultFolder.EndInvoke(results);
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            iLog.Trace("-- Call the callback");
            if (callback != null)
            {
                callback(exception);
            }

            iLog.Trace("<< RefreshFeatureSourceCacheCallback");
        }

        /// <summary>
        /// Function to get the composite Host Id to ensure the software is run only on the appropriate system.
        /// </summary>
        /// <returns>
        /// Composite hostId
        /// </returns>
        private string GetHostIdSync()
        {
            return this._configureUtility.GetCompositeId();
        }

        /// <summary>
        /// Function to get the hardware key id for ths system.
        /// </summary>
        private string GetHardwareKeyIdSync()
        {
            return _configureUtility.GetHardwareKeyID();
        }

        /// <summary>
        /// Function to get the Amazon EC2 EIP ID for ths system.
        /// </summary>
        private string GetAmazonEC2EIPIdSync()
        {
            return _configureUtility.GetAmazonEC2EIPId();
        }

        /// <summary>
        /// Function to get the Amazon EC2 IID ID for ths system.
        /// </summary>
        private string GetAmazonEC2IIDIdSync()
        {
            return _configureUtility.GetAmazonEC2IIDId();
        }

        /// <summary>
        /// Function to synchronously get the feature source setting from the license Source configuration library.
        /// </summary>
        /// <returns>
        /// The feature source to fetch
        /// </returns>
        private IEnumerable<Net.Utilities.FeatureSource> GetFeatureSourcesSync()
        {
            // Called without the retry wrapper; a null return is replaced by an empty sequence in
            // GetFeatureSourcesCallback.
            IEnumerable<Net.Utilities.FeatureSource> sources = _configureUtility.GetFeatureSources();
            return sources;
        }

        /// <summary>
        /// Function to set the featurte sources in the source configuration.
        /// </summary>
        /// <param name="sources">The sources.</param>
        private void SetFeatureSourcesSync(IEnumerable<Net.Utilities.FeatureSource> sources)
        {
            // Also not wrapped in a retry; any exception reaches SetFeatureSourcesCallback through
            // EndInvoke.
            _configureUtility.SetFeatureSources(sources);
        }

        /// <summary>
        /// Gets the feature ids for the specified source.
        /// </summary>
        /// <param name="featureSource">The source.</param>
        private IEnumerable<FeatureIdentification> GetFeatureIdsSync(Net.Utilities.FeatureSource featureSource)
        {
            IEnumerable<FeatureIdentification> featureIds = null;

            // The lambda writes into the captured local, so if every attempt is skipped
            // (RetryLimit of zero or less) this returns null; the callback turns a null result
            // into an empty sequence.
            InvokeLicensingActionWithRetry(new Action(() => { featureIds = _configureUtility.GetFeatureIds(featureSource); }), "GetFeatureIdsSync");

            return featureIds;
        }

        /// <summary>
        /// Fetches features information from licensing.
        /// </summary>
        /// <param name="featureSource">The source.</param>
        private IEnumerable<FeatureInformation> GetFeatureInformationSync(Net.Utilities.FeatureSource featureSource)
        {
            IEnumerable<FeatureInformation> featureInformation = null;

            // Same capture pattern as GetFeatureIdsSync: a null result becomes an empty list in
            // GetFeatureInformationCallback.
            InvokeLicensingActionWithRetry(new Action(() => { featureInformation = _configureUtility.GetFeatureInformation(featureSource); }), "GetFeatureInformationSync");

            return featureInformation;
        }

        /// <summary>
        /// Fetches features and user information from licensing.
        /// </summary>
        /// <param name="id">The feature identification</param>
        private IEnumerable<FeatureAndUserInformation> GetFeatureAndUserInformationSync(FeatureIdentification id)
        {
            IEnumerable<FeatureAndUserInformation> featureInformation = null;

            // Same capture pattern and retries as GetFeatureInformationSync: a null result becomes
            // an empty list in GetFeatureAndUserInformationCallback.
            InvokeLicensingActionWithRetry(new Action(() => { featureInformation = _configureUtility.GetFeatureAndUserInformation(id); }), "GetFeatureAndUserInformationSync");

            return featureInformation;
        }

        /// <summary>
        /// Gets the default folder for the active directory.
        /// </summary>
        private string GetDefaultFolderSync()
        {
            // Returns the cached value; it does not call the configure utility again, so a default
            // folder changed after construction is not seen.
            string defaultFolder = _defaultFolder;

            return defaultFolder;
        }

        /// <summary>
        /// Function to refresh the FeatureSource cache for the specified FeatureSource.
        /// </summary>
        /// <param name="featureSource">The source to refresh.</param>
        private void RefreshFeatureSourceCacheSync(Net.Utilities.FeatureSource featureSource)
        {
            InvokeLicensingActionWithRetry(new Action(() => { _configureUtility.RefreshFeatureSourceCache(featureSource); }), "RefreshFeatureSourceCacheSync");
        }

        /// <summary>
        /// Calls specified action with the given retry limit and sleep period.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="caller">The caller.</param>
        private void InvokeLicensingActionWithRetry(Action action, string caller)
        {
            iLog.Trace(">> InvokeLicensingActionWithRetry()");
            InvokeLicensingActionWithRetry(action, caller, RetryLimit, RetrySleepPeriod);
            iLog.Trace("<< InvokeLicensingActionWithRetry()");
        }

        /// <summary>
        /// Calls specified action with the given retry limit and sleep period.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="caller">The caller.</param>
        /// <param name="retryLimit">The retry limit.</param>
        /// <param name="retrySleepPeriod">The retry sleep period.</param>
        private void InvokeLicensingActionWithRetry(Action action, string caller, int retryLimit, int retrySleepPeriod)
        {
            iLog.Trace(">> InvokeLicensingActionWithRetry()");
            iLog.DebugFormat("-- InvokeLicensingActionWithRetry() - caller = [{0}], retryLimit = [{1}], retrySleepPeriod - [{2}]", caller, retryLimit, retrySleepPeriod);

            // Runs the action at most retryLimit times; a retryLimit of zero or less never calls
            // the action and returns normally, leaving the caller's result variable null. Success
            // breaks out at once, so with the default of 5 a server that answers on the third try
            // costs two sleeps of RetrySleepPeriod, about 2000 ms at the default.
            for (int i = retryLimit; i > 0; i--)
            {
                try
                {
                    action();
                    break;
                }
                catch (Net.Utilities.LicenseException e)
                {
                    // Every LicenseException is logged at error level, including the ones that
                    // will be retried, so a call that later succeeds can still leave error entries
                    // in the log.
                    iLog.ErrorFormat("-- {0}() >", caller, e);
                    // Only the two connection-type codes are retried; any other licensing error
                    // code is rethrown on the first attempt. Exceptions other than
                    // LicenseException are not caught here and leave the loop immediately.
                    if (e.LicensingErrorCode == (int)ConfigureUtilityErrorCodes.CannotConnectToLicenseServer || e.LicensingErrorCode == (int)ConfigureUtilityErrorCodes.VendorDaemonDown)
                    {
                        // No sleep follows the final attempt: with the default limit of 5 the
                        // worst case is five calls and four sleeps, roughly 4000 ms of waiting
                        // before the last exception is rethrown.
                        if (i > 1)
                        {
                            iLog.DebugFormat("-- {0}() > Retrying...", caller);
                            // The sleep blocks the thread-pool thread that runs the delegate's
                            // BeginInvoke work, not the caller of the public asynchronous method.
                            System.Threading.Thread.Sleep(retrySleepPeriod);
                        }
                        else
                        {
                            iLog.DebugFormat("-- {0}() > LicensingErrorCode:[{1}]", caller, e.LicensingErrorCode);
                            // The bare throw keeps the original stack trace, and the exception
                            // reaches the EndInvoke call in the matching callback, which hands it
                            // to the user's callback.
                            throw;
                        }
                    }
                    else
                    {
                        iLog.DebugFormat("-- {0}() > LicensingErrorCode:[{1}]", caller, e.LicensingErrorCode);
                        throw;
                    }
                }
            }

            iLog.Trace("<< InvokeLicensingActionWithRetry()");
        }

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate IEnumerable<FeatureAndUserInformation> GetFeatureAndUserInformationDelegate(FeatureIdentification id);

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate IEnumerable<FeatureIdentification> GetFeatureIdsDelegate(Net.Utilities.FeatureSource featureSource);

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate IEnumerable<FeatureInformation> GetFeatureInformationDelegate(Net.Utilities.FeatureSource featureSource);

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate IEnumerable<Net.Utilities.FeatureSource> GetFeatureSourcesDelegate();

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate string GetIdDelegate();

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate void RefreshFeatureSourceCacheDelegate(Net.Utilities.FeatureSource featureSource);

        /// <summary>
        /// A delegate to define the function
        /// </summary>
        private delegate void SetFeatureSourcesDelegate(IEnumerable<Net.Utilities.FeatureSource> sources);
    }
}
