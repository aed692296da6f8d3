/*
 * Loads the properties view from XAML and exposes it to UI Automation through its own peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class PropertiesView
    {
        public PropertiesView()
        {
            // Builds the visual tree declared in the XAML.
            this.InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new PropertiesViewAutomationPeer(this);
        }
    }
}
