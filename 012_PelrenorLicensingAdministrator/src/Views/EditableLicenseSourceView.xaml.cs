/*
 * Builds this WPF view from its XAML and hands UI Automation a custom peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class EditableLicenseSourceView
    {
        public EditableLicenseSourceView()
        {
            // Loads the compiled XAML; named elements stay null until it runs.
            this.InitializeComponent();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new EditableLicenseSourceViewAutomationPeer(this);
        }
    }
}
