/*
 * Exposes ConfigureLicensePortView to UI Automation through the shared custom-control peer base
 * and adds no overrides of its own.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Views;

namespace Pelrenor.Licensing.Administrator.AutomationPeers
{
    public class ConfigureLicensePortViewAutomationPeer : CustomControlAutomationPeerBase<ConfigureLicensePortView>
    {
        public ConfigureLicensePortViewAutomationPeer(ConfigureLicensePortView owner)
            : base(owner)
        {
        }
    }
}
