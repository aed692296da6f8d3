using System;
using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
      /// <summary>
      /// Provides a facade to the System.Windows.MessageBox static class
      /// </summary>
      /// <remarks>
      /// <para>Introducing this facade allows for us to isolate the System.Windows.MessageBox static class and provide an
      /// instance-based instantiation so that it may be injected into other places where it is needed (e.g. view models).</para>
      /// </remarks>
      public interface IMessageBox
        {
            /// <summary>
            /// Every overload in IMessageBoxExtensions funnels into this single member, so an
            /// implementation only has to honour this signature and gets all the shorter forms for
            /// free.
            /// </summary>
            MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options);
        }

    /// <summary>
    /// Extensions for the <see cref="IMessageBox"/> interface. 
    /// </summary>
    public static class IMessageBoxExtensions
    {
        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="message">The message to display to the user.</param>
        /// <returns></returns>
        public static MessageBoxResult Show(this IMessageBox messageBox, string message)
        {
            // The null check is needed because extension methods can be called on a null reference
            // without the runtime throwing first.
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // Defaults used by the shorter overloads are no owner, an empty caption, an OK button,
            // no icon, no default result and no options.
            return messageBox.Show(null, message, String.Empty, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <returns></returns>
        public static MessageBoxResult Show(this IMessageBox messageBox, string message, string caption)
        {
            // Same guard as the other overloads, because a null receiver would otherwise surface
            // as a NullReferenceException inside the call.
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            return messageBox.Show(null, message, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="owner">The owner window of the message box.</param>
        /// <param name="message">The message to display to the user.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, Window owner, string message)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // A null owner is never passed here; the caller's window is forwarded so the box can
            // be parented to it.
            return messageBox.Show(owner, message, String.Empty, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <returns></returns>
        public static MessageBoxResult Show(this IMessageBox messageBox, string message, string caption, MessageBoxButton button)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // Only the button set is chosen by the caller; icon, default result and options stay
            // at None.
            return messageBox.Show(null, message, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="owner">The owner window of the message box.</param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, Window owner, string message, string caption)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            return messageBox.Show(owner, message, caption, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the type of message to display to the user.</param>
        /// <returns></returns>
        public static MessageBoxResult Show(this IMessageBox messageBox, string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // The default result stays None, so the implementation decides which button starts
            // focused.
            return messageBox.Show(null, message, caption, button, icon, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="owner">The owner window of the message box.</param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, Window owner, string message, string caption, MessageBoxButton button)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // The owner is forwarded while the icon, default result and options are left at None.
            return messageBox.Show(owner, message, caption, button, MessageBoxImage.None, MessageBoxResult.None, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the type of message to display to the user.</param>
        /// <param name="defaultResult">One of the <see cref="MessageBoxResult"/> values that specifies the default result of the message box.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // The caller picks the default result, but options are still forced to None.
            return messageBox.Show(null, message, caption, button, icon, defaultResult, MessageBoxOptions.None);
        }
        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="owner">The owner window of the message box.</param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the type of message to display to the user.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // The owner, button and icon come from the caller; the default result and options stay
            // None.
            return messageBox.Show(owner, message, caption, button, icon, MessageBoxResult.None, MessageBoxOptions.None);
        }
        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the type of message to display to the user.</param>
        /// <param name="defaultResult">One of the <see cref="MessageBoxResult"/> values that specifies the default result of the message box.</param>
        /// <param name="options"> One of the <see cref="MessageBoxOptions"/> values that provide options to the message box.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // This is the full form without an owner, so the message box has no parent window.
            return messageBox.Show(null, message, caption, button, icon, defaultResult, options);
        }
        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="owner">The owner window of the message box.</param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the type of message to display to the user.</param>
        /// <param name="defaultResult">One of the <see cref="MessageBoxResult"/> values that specifies the default result of the message box.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // Everything except options comes from the caller, and options defaults to None.
            return messageBox.Show(owner, message, caption, button, icon, defaultResult, MessageBoxOptions.None);
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="messageBox"></param>
        /// <param name="owner">The owner window of the message box.</param>
        /// <param name="message">The message to display to the user.</param>
        /// <param name="caption">The caption to display in the message box header.</param>
        /// <param name="button">One of the <see cref="MessageBoxButton"/> values that specifies which button or buttons to display.</param>
        /// <param name="icon">One of the <see cref="MessageBoxImage"/> values that specifies the type of message to display to the user.</param>
        /// <param name="defaultResult">One of the <see cref="MessageBoxResult"/> values that specifies the default result of the message box.</param>
        /// <param name="options"> One of the <see cref="MessageBoxOptions"/> values that provide options to the message box.</param>
        public static MessageBoxResult Show(this IMessageBox messageBox, Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            if (messageBox == null) throw new ArgumentNullException("messageBox");
            // This is a straight pass-through of every argument, so it behaves exactly like the
            // interface member.
            return messageBox.Show(owner, message, caption, button, icon, defaultResult, options);
        }
    }
}
