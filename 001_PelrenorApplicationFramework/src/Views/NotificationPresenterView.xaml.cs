using System.Windows.Controls;

namespace Pelrenor.ApplicationFramework.Views
{
    /// <summary>
    /// Lists the notifications of the notification presenter view model.
    /// </summary>
    public partial class NotificationPresenterView : UserControl
    {
        public NotificationPresenterView()
        {
            InitializeComponent();
        }
    }
}
