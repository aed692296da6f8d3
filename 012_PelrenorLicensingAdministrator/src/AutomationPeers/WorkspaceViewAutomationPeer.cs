/*
 * Provides the UI Automation peer for WorkspaceView and relies entirely on the shared
 * custom-control peer base.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class WorkspaceViewAutomationPeer : CustomControlAutomationPeerBase<WorkspaceView>
    {
        public WorkspaceViewAutomationPeer(WorkspaceView owner)
            : base(owner)
        {
        }
    }
}
