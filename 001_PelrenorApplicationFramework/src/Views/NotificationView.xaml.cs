/*
 * Code-behind that only loads the control's XAML through InitializeComponent; it holds no logic.
 */
using System.Windows.Controls;

namespace Pelrenor.ApplicationFramework.Views
{
    /// <summary>
    /// Shows one notification.
    /// </summary>
    public partial class NotificationView : UserControl
    {
        public NotificationView()
        {
            InitializeComponent();
        }
    }
}
