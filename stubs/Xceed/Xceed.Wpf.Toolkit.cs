// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which no package registry serves here.
// It holds only what the application framework calls: the popup window state and a message box
// that hands on to System.Windows.MessageBox.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// State of a child window; Closed is the default value.
    /// </summary>
    public enum WindowState
    {
        Closed,
        Open
    }

    /// <summary>
    /// Shows a message box through the standard WPF message box.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            // The standard message box refuses a null owner, so the ownerless overload is used then.
            if (owner == null)
                return System.Windows.MessageBox.Show(messageText, caption, button, icon, defaultResult);

            return System.Windows.MessageBox.Show(owner, messageText, caption, button, icon, defaultResult);
        }
    }
}
