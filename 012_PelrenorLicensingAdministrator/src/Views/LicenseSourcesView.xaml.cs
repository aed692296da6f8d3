/*
 * Code-behind for the license sources view, with XAML loading and a custom UI Automation peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class LicenseSourcesView
    {
        public LicenseSourcesView()
        {
            this.InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // WPF asks for this when automation clients inspect the view, so the default peer is
            // not used.
            return new LicenseSourcesViewAutomationPeer(this);
        }
    }
}
