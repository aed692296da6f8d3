/*
 * Code-behind for a user control that loads its XAML content and gives UI Automation clients a
 * custom peer instead of the default one.
 */
namespace Pelrenor.Licensing.Administrator.Views {
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using Pelrenor.Licensing.Administrator.AutomationPeers;

    /// <summary>
    /// WorkspaceView
    /// </summary>
    public partial class WorkspaceView : UserControl {
        public WorkspaceView() {
            InitializeComponent();
        }

        /// <summary>
        /// WPF calls this when automation needs a peer for this control, and here it gets a
        /// WorkspaceViewAutomationPeer.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer() {
            return new WorkspaceViewAutomationPeer(this);
        }
    }
}
