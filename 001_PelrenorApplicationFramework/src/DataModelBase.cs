/*
 * Lets a data model load its data once and run each caller's callback when the load finishes, and
 * tracks whether the model is active. A caller calls LoadData, which either runs the callback at
 * once (already Initialized) or subscribes it to _dataLoadEvent and starts a load through
 * LoadDataInternal. A derived class overrides DoLoadData and must call OnDataLoaded when it
 * finishes; that sets Initialized, clears _dataLoadPending and raises the event. Activate and
 * Deactivate call the OnActivated and OnDeactivated hooks only when IsActive actually changes.
 */
namespace Pelrenor.ApplicationFramework
{
    #region Using Directives
    using System;

    using Common.Logging;
    using Pelrenor.ApplicationFramework.Interfaces;
    #endregion

    /// <summary>
    /// Provides base functionality and activation for data models.
    /// </summary>
    public abstract class DataModelBase : ModelBase, IDataModel
    {
        #region Fields
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// True from the moment a load is started until OnDataLoaded runs or DoLoadData throws;
        /// while true, LoadDataInternal will not start a second load.
        /// </summary>
        protected bool _dataLoadPending = false;
        #endregion


        #region Construction
        protected DataModelBase()
            : base()
        {
        }
        #endregion


        #region _dataLoadEvent event

        /// <summary>
        /// Safe object representing _dataLock member, used to prevent concurrency issues.
        /// </summary>
        protected object _dataLock = new object();

        /// <summary>
        /// Holds one single-use handler per waiting LoadData caller; each handler removes itself
        /// before running its callback, so the next load does not run it again.
        /// </summary>
        protected event EventHandler _dataLoadEvent;
        #endregion


        #region LoadData

        /// <summary>
        /// This function provides the entry point for callers to always load the data, callback be called at the end of the process.
        /// </summary>
        /// <param name="callback">This will be called at the end of the process of loading data</param>
        public void LoadData(Action callback)
        {
            iLog.Trace(">> LoadData()");

            // Initialized is checked again inside the lock, because another caller may have
            // finished the load between this check and taking the lock.
            if (Initialized)
            {
                iLog.Debug("Initialized is true, calling callback directly");
                callback();
            }
            else
            {
                iLog.Debug("getting data lock");
                lock (_dataLock)
                {
                    if (Initialized)
                    {
                        iLog.Debug("Initialized is true, calling callback directly");
                        callback();
                    }
                    else
                    {
                        // If callers A and B both call before the load finishes, each adds its own
                        // handler. A starts the load and B finds it pending, so one OnDataLoaded
                        // runs both callbacks.
                        EventHandler eventHandler = null;
                        eventHandler = (s, e) =>
                        {
                            _dataLoadEvent -= eventHandler;
                            callback();
                        };
                        this._dataLoadEvent += eventHandler;
                        // If DoLoadData completes synchronously, OnDataLoaded fires the event
                        // here, still inside the lock, and the callback runs before LoadData
                        // returns.
                        LoadDataInternal();
                    }
                }
            }

            iLog.Trace("<< LoadData()");
        }

        protected void LoadDataInternal()
        {
            try
            {
                iLog.Trace(">> LoadDataInternal()");
                if (!_dataLoadPending)
                {
                    iLog.Debug("No load pending, executing service query");
                    _dataLoadPending = true;

                    DoLoadData();
                }
                else
                {
                    iLog.Debug("Load pending, nothing to do");
                }
            }
            catch (Exception)
            {
                // Clears the pending flag so a later LoadData can try the load again, then
                // rethrows the exception to the caller.
                _dataLoadPending = false;
                throw;
            }
            finally
            {
                iLog.Trace("<< LoadDataInternal()");
            }
        }

        /// <summary>
        /// This function should be overriden to load your data.
        /// </summary>
        protected virtual void DoLoadData()
        {
            // The default load has nothing to fetch, so it completes at once. An override that
            // never calls OnDataLoaded leaves every waiting callback unrun.
            OnDataLoaded();
        }

        protected void OnDataLoaded()
        {
            Initialized = true;
            _dataLoadPending = false;
            // Raised with null event arguments; if nobody is waiting, the null-conditional skips
            // the call.
            _dataLoadEvent?.Invoke(this, null);
        }
        #endregion


        #region IsActive
        public bool IsActive { get; private set; }

        public bool Initialized { get; set; }

        /// <summary>
        /// A repeated Activate while already active does nothing, so OnActivated runs once per
        /// inactive-to-active transition; Deactivate mirrors this.
        /// </summary>
        public void Activate()
        {
            if (IsActive)
                return;

            IsActive = true;
            OnActivated();
        }

        protected virtual void OnActivated()
        {
        }

        public void Deactivate()
        {
            if (!IsActive)
                return;

            IsActive = false;
            OnDeactivated();
        }

        protected virtual void OnDeactivated()
        {
        }
        #endregion
    }
}
