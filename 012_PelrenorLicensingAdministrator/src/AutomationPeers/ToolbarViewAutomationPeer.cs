/*
 * Gives ToolbarView a UI Automation peer that adds nothing beyond the shared custom-control peer
 * base.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class ToolbarViewAutomationPeer : CustomControlAutomationPeerBase<ToolbarView>
    {
        public ToolbarViewAutomationPeer(ToolbarView owner)
            : base(owner)
        {
        }
    }
}
