using System.Windows;
using System.Windows.Forms;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Extensions for bridging WPF windows to Windows Forms.
    /// </summary>
    internal static class WindowExtensions
    {
        /// <summary>
        /// Wraps the given WPF window as a Windows Forms <see cref="IWin32Window"/>.
        /// </summary>
        /// <param name="window">The window to wrap.</param>
        /// <returns>An <see cref="IWin32Window"/> exposing the window handle.</returns>
        public static IWin32Window AsWin32Window(this Window window)
        {
            // A new wrapper is built on every call, and it captures the window handle at that
            // moment.
            return new Wpf32Window(window);
        }
    }
}
