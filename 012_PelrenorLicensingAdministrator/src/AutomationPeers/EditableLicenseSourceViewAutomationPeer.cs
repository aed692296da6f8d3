/*
 * Gives EditableLicenseSourceView its UI Automation peer by passing the view to the shared
 * custom-control base, with no overrides added.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class EditableLicenseSourceViewAutomationPeer : CustomControlAutomationPeerBase<EditableLicenseSourceView>
    {
        public EditableLicenseSourceViewAutomationPeer(EditableLicenseSourceView owner)
            : base(owner)
        {
        }
    }
}
