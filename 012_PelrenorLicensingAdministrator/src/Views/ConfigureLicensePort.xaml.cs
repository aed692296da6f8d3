/*
 * WPF user control whose code-behind only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pelrenor.Licensing.Administrator.Views
{
    public partial class ConfigureLicensePortView : UserControl
    {
        public ConfigureLicensePortView()
        {
            // Builds the controls declared in the paired XAML file.
            this.InitializeComponent();
        }
    }
}
