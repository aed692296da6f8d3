/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
namespace Pelrenor.Licensing.Administrator.Views {
    using System.Windows.Controls;

    /// <summary>
    /// VistaBusy
    /// </summary>
    public partial class VistaBusy : UserControl {
        public VistaBusy() {
            InitializeComponent();
        }
    }
}
