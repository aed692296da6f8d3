/*
 * Callback form of the licensing operations. Each lookup's callback receives a result together
 * with an Exception, so callers check the exception alongside the result; the two write operations
 * report only an Exception. Feature operations take and return the administrator source and
 * feature interfaces.
 */
using System;
using System.Collections.Generic;
using Pelrenor.Licensing.Administrator.Interfaces;


namespace Pelrenor.Licensing.HostIdControl.Interfaces
{
    /// <summary>
    /// Defines an interface to talk to the LicensingAPI interface.
    /// </summary>
    public interface ILicensingAPI
    {
        void GetCompositeId(Action<string, Exception> callback);

        void GetHardwareKeyId(Action<string, Exception> callback);

        void GetAmazonEC2EIPId(Action<string, Exception> callback);

        void GetAmazonEC2IIDId(Action<string, Exception> callback);

        void GetFeatureSources(Action<IEnumerable<ISource>, Exception> callback);

        void SetFeatureSources(IEnumerable<ISource> sources, Action<Exception> callback);
        
        void GetFeatureIds(ISource source, Action<IEnumerable<IFeature>, Exception> callback);

        void GetFeatureInformation(ISource source, Action<IEnumerable<IFeature>, Exception> callback);

        void GetFeatureAndUserInformation(IFeature feature, Action<IEnumerable<IFeature>, Exception> callback);

        void GetDefaultFolder(Action<String, Exception> callback);

        /// <summary>
        /// Synchronous overload that returns the default folder directly, alongside the callback
        /// form above.
        /// </summary>
        String GetDefaultFolder();
        
        void RefreshFeatureSourceCache(ISource source, Action<Exception> callback);
    }
}
