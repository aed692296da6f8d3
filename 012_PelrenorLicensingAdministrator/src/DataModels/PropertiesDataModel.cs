/*
 * Loads and totals licensing details for one feature from one license source, exposing them as
 * read-only, change-notifying properties for a properties page. A caller passes the feature and
 * source to LoadProperties, which stores them, clears Initialized and calls the base LoadData. The
 * DoLoadData override asks the licensing API for feature and user information, but only for server
 * license sources. The API's callback queues its work onto the dispatcher. There it splits the
 * returned features into the newest version and older versions, sums counts for each group, then
 * raises notifications and signals that data has loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Providers;
using Pelrenor.Licensing.Administrator.Support;

namespace Pelrenor.Licensing.Administrator.DataModels
{
    /// <summary>
    /// The PropertiesDataModel provides light weight data backing for the properties page.
    /// </summary>
    [Export( typeof( IPropertiesDataModel ) )]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    class PropertiesDataModel : DataModelBase, IPropertiesDataModel
    {

    #region constructor(s)
        /// <summary>
        /// Constructor for PropertiesDataModel, requires licensingAPI.
        /// </summary>
        /// <param name="licensingAPI"></param>
        [ImportingConstructor]
        public PropertiesDataModel( Licensing.HostIdControl.Interfaces.ILicensingAPI licensingAPI )
        {
            // The API is required up front because DoLoadData calls it on every load; a null here
            // would otherwise fail only later, during a load.
            if ( licensingAPI == null )
            {
                throw new ArgumentNullException( "licensingAPI" );
            }
            iLog.TraceFormat( "** {0}()", this.GetType().Name );
            // Strings start empty rather than null so bindings show blank text before the first
            // load completes.
            _name          = String.Empty;
            _featureCode   = String.Empty;
            _version       = String.Empty;
            _licensingAPI  = licensingAPI;
        }
    #endregion


    #region public interface
        /// <summary>
        /// Both arguments must be non-null. They are stored before loading because DoLoadData and
        /// the callback read them from the fields rather than from parameters.
        /// </summary>
        public void LoadProperties( IFeatureDataModel feature, ILicenseSourceDataModel source )
        {
            if ( feature == null )
            {
                throw new ArgumentNullException( "feature" );
            }
            if ( source == null )
            {
                throw new ArgumentNullException( "source" );
            }
            iLog.Trace( ">> LoadProperties()" );
            iLog.TraceFormat( "-- LoadProperties feature.Name = [{0}], source.Name = [{1}]", feature.Name, source.Name );

            _featureDataModel = feature;
            _licenseSource    = source;
            // Marks the model as not initialized before a new load starts.
            this.Initialized  = false;
            // An empty completion action is passed; results reach the view through the property
            // change notifications raised in the callback.
            this.LoadData( () => { } );

            iLog.Trace( "<< LoadProperties()" );
        }

        /// <summary>
        /// Property containing the feature name.
        /// </summary>
        public String Name
        {
            get { return _name; }
            // Unlike FeatureDataModel, these private setters notify on every assignment, even when
            // the value is unchanged, so each load refreshes every bound field.
            private set
                {
                _name = value;
                OnPropertyChanged( "Name" );
                }
        }

        /// <summary>
        /// Property containing the feature code (if available).
        /// </summary>
        public String FeatureCode
        {
            get { return _featureCode; }
            private set
                {
                _featureCode = value;
                OnPropertyChanged( "FeatureCode" );
                }
        }

        /// <summary>
        /// Property containing the feature's expiration date.
        /// </summary>
        public DateTime Expiration
        {
            get { return _expiration; }
            private set
                {
                _expiration = value;
                OnPropertyChanged( "Expiration" );
                }
        }

        /// <summary>
        /// Property containing the feature's issue date.
        /// </summary>
        public DateTime IssueDate
        {
            get { return _issueDate; }
            private set
                {
                _issueDate = value;
                OnPropertyChanged( "IssueDate" );
                }
        }

        /// <summary>
        /// Property containing the number of available licenses.
        /// </summary>
        public Int32 LicensesAvailable
        {
            get { return _licensesAvailable; }
            private set
            {
                _licensesAvailable = value;
                OnPropertyChanged( "LicensesAvailable" );
            }
        }

        /// <summary>
        /// Property containing the number of licenses that are in use.
        /// </summary>
        public Int32 LicensesInUse
        {
            get { return _licensesInUse; }
            private set
            {
                _licensesInUse = value;
                OnPropertyChanged( "LicensesInUse" );
            }
        }

        /// <summary>
        /// Property containing the number of issued licenses.
        /// </summary>
        public Int32 LicensesIssued
        {
            get { return _licensesIssued; }
            private set
                {
                _licensesIssued = value;
                OnPropertyChanged( "LicensesIssued" );
                }
        }

        /// <summary>
        /// Property containing the number of reserved licenses.
        /// </summary>
        public Int32 ReservedLicenses
        {
            get { return _reservedLicenses; }
            private set
            {
                _reservedLicenses = value;
                OnPropertyChanged( "ReservedLicenses" );
            }
        }

        /// <summary>
        /// Property containing the number of overdraft licenses.
        /// </summary>
        public Int32 OverdraftLicenses
        {
            get { return _overdraftLicenses; }
            private set
                {
                _overdraftLicenses = value;
                OnPropertyChanged( "OverdraftLicenses" );
                }
        }

        /// <summary>
        /// Property containing the feature's version number
        /// </summary>
        public String Version
        {
            get { return _version; }
            private set
                {
                _version = value;
                OnPropertyChanged( "Version" );
                }
        }

        /// <summary>
        /// Property containing any user/workstation information that may be available.
        /// </summary>
        public IEnumerable<IUserDetails> UserDetails
        {
            get { return _userDetails; }
            private set
            {
                _userDetails = value;
                OnPropertyChanged( "UserDetails" );
            }
        }
		
        /// <summary>
        /// Property containing the number of  licenses that are in use older version.
        /// </summary>
        public Int32 OlderVersionsInUse
        {
            get { return _olderVersionsInUse; }
            private set
            {
                _olderVersionsInUse = value;
                OnPropertyChanged( "OlderVersionsInUse" );
            }
        }

        /// <summary>
        /// Property containing the number of overdraft licenses for older version.
        /// </summary>
        public Int32 OlderVersionsOverdraft
        {
            get { return _olderVersionsOverdraft; }
            private set
            {
                _olderVersionsOverdraft = value;
                OnPropertyChanged( "OlderVersionsOverdraft" );
            }
        }
		
		
        /// <summary>
        /// Property containing the number of issued licenses for older version.
        /// </summary>
        public Int32 OlderVersionsIssued
        {
            get { return _olderVersionsIssued; }
            private set
            {
                _olderVersionsIssued = value;
                OnPropertyChanged( "OlderVersionsIssued" );
            }
        }
    #endregion ** public interface **


    #region protected implementation
        /// <summary>
        /// For a source that is not an IServerLicenseSourceDataModel, no request is made, so the
        /// callback never runs and the properties keep whatever values they already held.
        /// </summary>
        protected override void DoLoadData()
        {
            iLog.Trace( ">> DoLoadData()" );

            //Start retrieving feature and user information
            if ( _licenseSource is IServerLicenseSourceDataModel )
            {
                // A temporary Feature carries the tree item's names and the source's Source value,
                // which is what the API needs to identify the feature to query.
                IFeature tmpFeature = new Feature()
                {
                    Name             = _featureDataModel.Name,
                    UserFriendlyName = _featureDataModel.UserFriendlyName,
                    Source           = _licenseSource.Source
                };
                _licensingAPI.GetFeatureAndUserInformation( tmpFeature, GetFeatureAndUserInformationCallback );
            }
            iLog.Trace( "<< DoLoadData()" );
        }
		
        /// <summary>
        /// Receives the API result and queues all handling to this model's Dispatcher, so every
        /// property update and notification happens there.
        /// </summary>
        private void GetFeatureAndUserInformationCallback( IEnumerable<IFeature> features, Exception ex )
        {
            iLog.Trace( ">> GetFeatureAndUserInformationCallback()" );
            SmartDispatcher.BeginInvoke( this.Dispatcher, () =>
                {
                    iLog.Trace( ">> GetFeatureAndUserInformationCallback.BeginInvoke" );

                    // On an error, the user gets a notification naming the feature and no property
                    // is changed. Execution still reaches the closing notifications and
                    // OnDataLoaded.
                    if ( ex != null )
                    {
                        iLog.ErrorFormat( "-- GetFeatureAndUserInformationCallback() >", ex );
                        //Notify the user that properties could not be retreived
                        NotificationPresenter.AddNotification( NotificationType.Error, 
                            String.Format( ModuleResources.ErrorRetrievingPropertiesForLicenseFeature, 
                            _featureDataModel.Name ) );
                    }
                    else
                    {
						
						// A null or empty result also leaves the properties unchanged but still
						// signals that loading finished.
						if (features != null && features.Any())
						{
							VersionComparer comparer = new VersionComparer();
							
							// Sorting newest-first with VersionComparer puts equal versions next
							// to each other, which the TakeWhile and SkipWhile splits below rely
							// on.
							IOrderedEnumerable<IFeature> currentOrderBy = features.OrderByDescending(f => f.Version, comparer);
							
							string currentVersion = currentOrderBy.First().Version;
							
							// Takes the leading run whose version equals the newest one. For
							// versions 3.0, 3.0 and 2.5, this yields the two 3.0 entries.
							IEnumerable<IFeature> currentVersionFeatures = currentOrderBy.TakeWhile(f => comparer.Equals(currentVersion, f.Version));  // Split older versions of product features

							// The first entry of the newest group supplies the single-valued
							// fields: names, dates and version.
							IFeature tmpRetval = currentVersionFeatures.First();

							// The displayed Name comes from the feature's UserFriendlyName, while
							// FeatureCode takes the feature's Name.
							Name                = tmpRetval.UserFriendlyName;
							FeatureCode         = tmpRetval.Name;
							Expiration          = tmpRetval.Expiration;
							IssueDate           = tmpRetval.IssueDate;
							// The counts are summed across every entry of the newest version. For
							// entries with 10 and 5 issued and 4 and 3 in use, Issued is 15, InUse
							// is 7 and Available is 8.
							LicensesInUse       = currentVersionFeatures.Sum(f => f.TotalNumberOfLicensesInUse);
							LicensesIssued      = currentVersionFeatures.Sum(f => f.MaxNumberOfLicensesAvailable);
							// Derived rather than read from the API, so it goes negative if more
							// licenses are in use than issued.
							LicensesAvailable   = LicensesIssued - LicensesInUse;
							ReservedLicenses    = currentVersionFeatures.Sum(f => f.NumberOfReservedLicenses);
							OverdraftLicenses   = currentVersionFeatures.Sum(f => f.NumberOfOverdraftLicenses);
							Version             = tmpRetval.Version;
							// User details are gathered from every returned feature, older
							// versions included. SelectMany is deferred, so the sequence is
							// enumerated again each time UserDetails is read.
							IEnumerable<IUserDetails> tmpUserDetails = features.SelectMany(f => f.UserDetails);
							
							UserDetails = tmpUserDetails;
							
							// Everything after the newest run is treated as older versions. With
							// only one version present, this is empty and all three older totals
							// become 0.
							IEnumerable<IFeature> beginningOfOlderVersionsToEnd = currentOrderBy.SkipWhile(f => comparer.Equals(currentVersion, f.Version)); // Split older versions of licensed features
							
							OlderVersionsInUse    = beginningOfOlderVersionsToEnd.Sum(o => o.TotalNumberOfLicensesInUse);
							OlderVersionsOverdraft= beginningOfOlderVersionsToEnd.Sum(o => o.NumberOfOverdraftLicenses);
							OlderVersionsIssued   = beginningOfOlderVersionsToEnd.Sum(o => o.MaxNumberOfLicensesAvailable);
						}
                    }

                    // Raised after all individual updates, then OnDataLoaded signals completion.
                    // Both run after success, error and empty results alike.
                    OnPropertyChanged( "Properties" );
                    OnDataLoaded();
                    iLog.Trace( "<< GetFeatureAndUserInformationCallback.BeginInvoke" );
                } );
            iLog.Trace( "<< GetFeatureAndUserInformationCallback()" );
        }
    #endregion ** protected implementation **


    #region private members
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by LoadProperties and read later by DoLoadData and the callback, so LoadProperties
        /// must run before a load.
        /// </summary>
        private ILicenseSourceDataModel _licenseSource;
        private IFeatureDataModel _featureDataModel;
        private Licensing.HostIdControl.Interfaces.ILicensingAPI _licensingAPI;
        private String _name;
        private String _featureCode;
        private DateTime _expiration;
        private DateTime _issueDate;
        private Int32 _licensesAvailable;
        private Int32 _licensesInUse;
        private Int32 _licensesIssued;
        private Int32 _reservedLicenses;
        private Int32 _overdraftLicenses;
        private String _version;
		
        private Int32 _olderVersionsInUse;
        private Int32 _olderVersionsOverdraft;
        private Int32 _olderVersionsIssued;
		
        private IEnumerable<IUserDetails> _userDetails;
    #endregion ** private members **
    }
}
