/*
 * Loads the license source view from XAML and gives it a dedicated automation peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class LicenseSourceView
    {
        public LicenseSourceView()
        {
            // Must run before any code touches elements named in the XAML.
            this.InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new LicenseSourceViewAutomationPeer(this);
        }
    }
}
