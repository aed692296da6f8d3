/*
 * Provides the UI Automation peer for FeatureView and relies entirely on the shared custom-control
 * peer base.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class FeatureViewAutomationPeer : CustomControlAutomationPeerBase<FeatureView>
    {
        public FeatureViewAutomationPeer(FeatureView owner)
            : base(owner)
        {
        }
    }
}
