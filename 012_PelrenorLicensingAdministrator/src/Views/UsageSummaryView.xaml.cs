/*
 * Loads the usage summary view from XAML and supplies its custom UI Automation peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class UsageSummaryView
    {
        public UsageSummaryView()
        {
            // Connects fields to elements named in the XAML; they are null before this call.
            this.InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new UsageSummaryViewAutomationPeer(this);
        }
    }
}
