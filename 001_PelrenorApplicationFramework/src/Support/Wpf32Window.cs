using System;
using System.Windows;
using System.Windows.Interop;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Exposes the native handle of a WPF window to Windows Forms.
    /// </summary>
    internal class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public Wpf32Window(Window window)
        {
            // The handle is zero until the window has been shown, because WindowInteropHelper only
            // reads it at construction.
            Handle = new WindowInteropHelper(window).Handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
