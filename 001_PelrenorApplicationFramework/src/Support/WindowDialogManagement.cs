using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace Pelrenor.ApplicationFramework.Support
{
    internal static class WindowDialogManagement
    {
        /// <summary>
        /// Shows the window as the child of a purpoted trigger object.
        /// </summary>
        /// <param name="windowToBecomeOwner">The window that will own the proposed child window.</param>
        /// <param name="trigger">The visual object that triggered child window creation.</param>
        /// <returns><c>true</c>, if the owner window has been found, otherwise <c>false</c></returns>
        /// <remarks>
        /// If the owner is not found through logical visual tree traversal, the <see cref="Window.ShowDialog"/>
        /// method is called.  It is probably a better idea to call that method prior to calling
        /// this method, in the cases where the owner can't be determined from the trigger.
        /// When or if this method fails, it will always call the <see cref="Window.ShowDialog"/>
        /// method on the <paramref name="windowToBecomeOwner"/>.
        /// </remarks>
        public static bool ShowChildWindowAsDialog(Window windowToBecomeOwner, DependencyObject trigger)
        {
            // The search starts at the trigger and climbs the tree until it finds a Window.
            var ownerWindow = FindParent<Window>(trigger);
            if (ownerWindow == null)
            {
                // When no owner is found the dialog is still shown, but without a parent, and the
                // method reports false.
                windowToBecomeOwner.ShowDialog();
                return false;
            }

            // this attaches the window via the the win32 owner hwnd property.
            windowToBecomeOwner.Owner = ownerWindow;
            // The owner is set before ShowDialog, because ShowDialog blocks until the dialog
            // closes.
            windowToBecomeOwner.ShowDialog();
            return true;
        }

        /// <summary>
        /// Finds a parent from the start node given a visual to start with.
        /// </summary>
        /// <typeparam name="T">The type of parent to look for (e.g. <see cref="Window"/>, <see cref="Canvas"/>,
        /// <see cref="StackPanel"/>)</typeparam>
        /// <param name="trigger">The visual or logical element to start from.</param>
        /// <returns>The matching element if found, otherwise <c>null</c>.</returns>
        /// <remarks>
        /// This functionality essentially allows us to access various controls nested within a WPF user control 
        /// from an arbitrary direction.
        /// </remarks>
        public static T FindParent<T>(DependencyObject trigger)
            where T : DependencyObject
        {
            var node = trigger;
            do
            {
                // The trigger itself is tested first, so a Window passed in is returned as it is.
                var parent = node as T;
                if (parent != null)
                    return parent;

                // Visual and 3D elements use the visual tree, while other objects fall back to the
                // logical tree.
                if ((node is Visual) || (node is System.Windows.Media.Media3D.Visual3D))
                {
                    node = VisualTreeHelper.GetParent(node);
                }
                else
                {
                    node = LogicalTreeHelper.GetParent(node); // can return null.
                }

            } while (node != null);

            return null;
        }
    }
}
