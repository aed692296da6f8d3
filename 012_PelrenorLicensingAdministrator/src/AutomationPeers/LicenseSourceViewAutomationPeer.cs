/*
 * Exposes LicenseSourceView to UI Automation through the shared custom-control peer base without
 * overriding any of its behavior.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class LicenseSourceViewAutomationPeer : CustomControlAutomationPeerBase<LicenseSourceView>
    {
        public LicenseSourceViewAutomationPeer(LicenseSourceView owner)
            : base(owner)
        {
        }
    }
}
