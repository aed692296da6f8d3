/*
 * Code-behind for a WPF view whose constructor builds the content defined in its XAML markup.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.HostIdControl.ViewModels;

namespace Pelrenor.Licensing.HostIdControl.Views
{
    /// <summary>
    /// Interaction logic for HostIdControlView.xaml
    /// </summary>
    public partial class HostIdControlView
    {
        public HostIdControlView()
        {
            // Loads the markup-defined elements; any named element stays null until this call
            // runs.
            InitializeComponent();
        }
    }
}
