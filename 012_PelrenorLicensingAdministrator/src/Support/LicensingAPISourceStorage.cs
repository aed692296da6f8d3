/*
 * Exposes the licensing API as an ISourceStorage exported under the contract name "LicensingAPI"
 * and shared per container. Loading and saving pass straight through to GetFeatureSources and
 * SetFeatureSources with the caller's callback, so results and errors arrive through that callback
 * rather than a return value. Both methods reject null arguments before calling the API.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Common.Logging;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.HostIdControl.Interfaces;

namespace Pelrenor.Licensing.Administrator.Support
{
    [Export("LicensingAPI", typeof(ISourceStorage))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class LicensingAPISourceStorage : ISourceStorage
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        private ILicensingAPI _licensingAPI;

        [ImportingConstructor]
        public LicensingAPISourceStorage(ILicensingAPI licensingAPI)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            // Argument validation
            if (licensingAPI == null)
                throw new ArgumentNullException("licensingAPI");

            // Cache
            _licensingAPI = licensingAPI;
        }

        #region ISourceStorage Members

        public void LoadSources(Action<System.Collections.Generic.IEnumerable<ISource>, Exception> callback)
        {
            iLog.Trace(">> LoadSources()");

            if (callback == null)
                throw new ArgumentNullException("callback");

            _licensingAPI.GetFeatureSources(callback);

            iLog.Trace("<< LoadSources()");
        }

        public void SaveSources(System.Collections.Generic.IEnumerable<ISource> sources, Action<Exception> callback)
        {
            iLog.Trace(">> SaveSources()");

            if (sources == null)
                throw new ArgumentNullException("sources");
            if (callback == null)
                throw new ArgumentNullException("callback");

            // Enumerates sources once to log their names joined with '|', for example "A|B",
            // before the same sequence is handed to SetFeatureSources.
            iLog.DebugFormat("sources == [{0}]", string.Join("|", sources.Select((s) => s.Name)));

            _licensingAPI.SetFeatureSources(sources, callback);

            iLog.Trace("<< SaveSources()");
        }

        #endregion
    }
}
