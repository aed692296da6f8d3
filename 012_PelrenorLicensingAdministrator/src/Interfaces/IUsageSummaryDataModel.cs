/*
 * Usage summary data for a source, requested through LoadUsageSummary and read back as the Source,
 * its usage details and a busy flag.
 */
using System.Collections.Generic;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IUsageSummaryDataModel : IDataModel
    {
        void LoadUsageSummary(ISource source);

        ISource Source { get; }
        IEnumerable<IUsageDetail> UsageDetails { get; }
        
        bool IsBusy { get; }
    }
}
