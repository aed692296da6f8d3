using System.ComponentModel.Composition;
using System.Windows.Controls;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Views
{
    /// <summary>
    /// The popup window's view; its content is the popup view model's content.
    /// </summary>
    [Export(typeof(IPopupView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PopupView : UserControl, IPopupView
    {
        public PopupView()
        {
            InitializeComponent();
        }
    }
}
