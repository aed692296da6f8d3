/*
 * Connects LicenseAdministratorLayoutView to UI Automation through the shared custom-control peer
 * base, which receives the view as its owner unchanged.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class LicenseAdministratorLayoutViewAutomationPeer : CustomControlAutomationPeerBase<LicenseAdministratorLayoutView>
    {
        public LicenseAdministratorLayoutViewAutomationPeer(LicenseAdministratorLayoutView owner)
            : base(owner)
        {
        }
    }
}
