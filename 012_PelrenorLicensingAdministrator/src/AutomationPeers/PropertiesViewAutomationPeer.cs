/*
 * Provides the UI Automation peer for PropertiesView and passes the owner straight to the shared
 * custom-control peer base.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class PropertiesViewAutomationPeer : CustomControlAutomationPeerBase<PropertiesView>
    {
        public PropertiesViewAutomationPeer(PropertiesView owner)
            : base(owner)
        {
        }
    }
}
