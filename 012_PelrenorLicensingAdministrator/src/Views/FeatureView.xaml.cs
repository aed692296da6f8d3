/*
 * Builds the feature view from its XAML and supplies a custom automation peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class FeatureView
    {
        public FeatureView()
        {
            this.InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Replaces the default WPF peer seen by automation clients.
            return new FeatureViewAutomationPeer(this);
        }
    }
}
