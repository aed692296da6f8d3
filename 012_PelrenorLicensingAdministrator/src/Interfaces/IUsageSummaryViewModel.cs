/*
 * View model presenting usage details, with flags for whether it is populated and whether it is
 * busy.
 */
using System.Collections.Generic;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IUsageSummaryViewModel : IViewModel
    {
        IEnumerable<IUsageDetail> UsageDetails { get; }

        bool IsPopulated { get; }
        bool IsBusy { get; }
    }
}
