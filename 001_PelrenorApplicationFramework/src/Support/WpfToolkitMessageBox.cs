/*
 * Implements IMessageBox as one shared container part that forwards to the Extended WPF Toolkit
 * message box.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Shows message boxes using the Extended WPF Toolkit.
    /// </summary>
    [Export(typeof(IMessageBox))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class WpfToolkitMessageBox : IMessageBox
    {
        public MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            // Owner, text, caption, buttons, icon and default result go to the toolkit, and its
            // result is returned as is.
            return Xceed.Wpf.Toolkit.MessageBox.Show(owner, message, caption, button, icon, defaultResult);
        }
    }
}
