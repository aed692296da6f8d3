/*
 * Synchronous contract for host identity lookups and for reading and writing feature sources. It
 * also lists feature ids, feature details and per-feature user information, and covers the default
 * folder and a cache refresh for a given source.
 */
using System.Collections.Generic;
using Pelrenor.Licensing.Net.Utilities;

namespace Pelrenor.Licensing.HostIdControl.Interfaces
{
    public interface IConfigureUtility
    {
        string GetCompositeId();

        string GetHardwareKeyID();

        string GetAmazonEC2EIPId();

        string GetAmazonEC2IIDId();

        IEnumerable<FeatureSource> GetFeatureSources();

        void SetFeatureSources(IEnumerable<FeatureSource> sources);

        IEnumerable<FeatureIdentification> GetFeatureIds(FeatureSource source);

        IEnumerable<FeatureInformation> GetFeatureInformation(FeatureSource source);

        IEnumerable<FeatureAndUserInformation> GetFeatureAndUserInformation(FeatureIdentification id);

        string GetDefaultFolder();

        void RefreshFeatureSourceCache(FeatureSource source);

    }
}
