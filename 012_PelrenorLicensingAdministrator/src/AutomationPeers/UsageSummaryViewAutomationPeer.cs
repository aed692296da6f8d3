/*
 * Exposes UsageSummaryView to UI Automation through the shared custom-control peer base, with no
 * overrides of its own.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class UsageSummaryViewAutomationPeer : CustomControlAutomationPeerBase<UsageSummaryView>
    {
        public UsageSummaryViewAutomationPeer(UsageSummaryView owner)
            : base(owner)
        {
        }
    }
}
