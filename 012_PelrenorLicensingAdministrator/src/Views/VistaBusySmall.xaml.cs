using System.Windows.Controls;

namespace Pelrenor.Licensing.Administrator.Views
{
    /// <summary>
    /// A "Vista" style Busy Indicator
    /// </summary>
    public partial class VistaBusySmall : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VistaBusySmall"/> class.
        /// </summary>
        public VistaBusySmall()
        {
            // Loads the indicator's visual tree from markup; without this call the control shows
            // nothing when placed on a screen.
            this.InitializeComponent();
        }
    }
}
