/*
 * Holds the bindable state of one license source: the source itself, its feature list, an
 * availability flag and a busy state taken from a count of outstanding asynchronous requests.
 * Derived models raise the count with IncrementAsyncRequestCount before each request and lower it
 * with DecrementAsyncRequestCount when the request completes. Each change to the count raises a
 * change notification for IsBusy. Name is read through the current Source, and license file
 * imports are handed to the injected folder provider.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.DataModels
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ILicenseSourceDataModel))]
    internal class LicenseSourceDataModel : DataModelBase, ILicenseSourceDataModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Number of asynchronous requests not yet completed. IsBusy is true while it is above
        /// zero, and DecrementAsyncRequestCount keeps it from going below zero.
        /// </summary>
        protected int _activeRequests;
        protected bool _isAvailable;
        /// <summary>
        /// Readonly and created once in the constructor, so bindings to Features always see the
        /// same collection; derived models fill it in place.
        /// </summary>
        protected readonly ObservableCollection<IFeatureDataModel> _features;
        protected ISource _source;
        protected ILicenseFolderProvider _licenseFolderProvider;

        [ImportingConstructor]
        public LicenseSourceDataModel(ILicenseFolderProvider licenseFolderProvider)
        {
            iLog.TraceFormat("** {0}()", base.GetType().Name);

            if (licenseFolderProvider == null)
            {
                throw new ArgumentNullException("licenseFolderProvider");
            }

            _licenseFolderProvider = licenseFolderProvider;
            _activeRequests = 0;
            _isAvailable = true;
            _features = new ObservableCollection<IFeatureDataModel>();
        }

        #region Properties
        public string Name
        {
            get
            {
                if (_source != null)
                {
                    return _source.Name;
                }

                // Without a source the name is an empty string rather than null.
                return string.Empty;
            }
        }

        public bool IsBusy
        {
            get
            {
                return (_activeRequests > 0);
            }

            protected set
            {
                // Setting true adds one request instead of forcing a state. Setting false clears
                // the count entirely, dropping every outstanding request from the tally.
                if (value)
                {
                    IncrementAsyncRequestCount();
                }
                else
                {
                    _activeRequests = 0;
                }

                OnPropertyChanged("IsBusy");
            }
        }

        public bool IsAvailable
        {
            get
            {
                return _isAvailable;
            }

            protected set
            {
                // The notification is raised only when the value actually changes.
                if (_isAvailable != value)
                {
                    _isAvailable = value;
                    OnPropertyChanged("IsAvailable");
                }
            }
        }

        public ObservableCollection<IFeatureDataModel> Features
        {
            get
            {
                return _features;
            }
        }

        public virtual ISource Source
        {
            get
            {
                return _source;
            }

            set
            {
                if (_source != value)
                {
                    // A null source is allowed. A non-null source must have a non-blank name
                    // because Name is read from it, so a whitespace-only name throws.
                    if ((value != null) && (string.IsNullOrWhiteSpace(value.Name)))
                    {
                        throw new ArgumentException("source.Name must contain a value");
                    }

                    _source = value;
                    OnPropertyChanged("Source");
                }
            }
        }
        #endregion // Properties

        #region Methods
        public void ImportLicenseFile(string file)
        {
            iLog.Trace(">> ImportLicenseFile()");
            _licenseFolderProvider.ImportLicenseFile(file);
            iLog.Trace("<< ImportLicenseFile()");
        }

        protected void IncrementAsyncRequestCount()
        {
            _activeRequests++;
            OnPropertyChanged("IsBusy");
        }

        protected void DecrementAsyncRequestCount()
        {
            // Example: with two requests outstanding, one decrement leaves 1 and IsBusy stays
            // true. A decrement at 0 would reach -1 and is clamped back to 0.
            _activeRequests--;

            if (_activeRequests < 0)
            {
                _activeRequests = 0;
            }

            OnPropertyChanged("IsBusy");
        }
        #endregion // Methods
    }
}
