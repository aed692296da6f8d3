/*
 * Loads the layout view's XAML and exposes the view to UI Automation through its own peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class LicenseAdministratorLayoutView
    {
        public LicenseAdministratorLayoutView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// WPF calls this when automation clients query this element.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new LicenseAdministratorLayoutViewAutomationPeer(this);
        }
    }
}
