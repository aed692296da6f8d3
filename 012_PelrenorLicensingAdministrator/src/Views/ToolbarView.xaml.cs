/*
 * Code-behind for the toolbar view that loads its XAML and returns a custom automation peer.
 */
using System.Windows.Automation.Peers;
using Pelrenor.Licensing.Administrator.AutomationPeers;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class ToolbarView
    {
        public ToolbarView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Overrides the default WPF peer, so automation sees the toolbar peer type.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ToolbarViewAutomationPeer(this);
        }
    }
}
