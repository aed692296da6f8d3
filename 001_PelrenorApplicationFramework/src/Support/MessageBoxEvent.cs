using System;
using System.ComponentModel.Composition;
using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// NonShared gives each import its own event object, so settings made by one caller never leak
    /// into another's message box.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IMessageBoxEvent))]
    internal class MessageBoxEvent : IMessageBoxEvent
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The Id.</value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the message that will displayed in the MessageBox
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the callback that is evoked after the message box is closed.
        /// Provides the result to the caller.
        /// </summary>
        /// <value>The callback.</value>
        public Action<MessageBoxResult> Callback { get; set; }

        /// <summary>
        /// Gets or sets the buttons on the MessageBox
        /// </summary>
        /// <value>The buttons.</value>
        public MessageBoxButton? Buttons { get; set; }

        /// <summary>
        /// Gets or sets the icon for the MessageBox
        /// </summary>
        /// <value>The icon.</value>
        public MessageBoxImage? Icon { get; set; }
    }
}
