using System;
using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Request for a message box; its answer comes back through Callback, not as a return value.
    /// </summary>
    public interface IMessageBoxEvent
    {
        /// <summary>
        /// Gets or sets the identifier of the message box.
        /// </summary>
        string Identifier { get; set; }
        
        /// <summary>
        /// Gets or sets the caption of the message box.
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Gets or sets the text within the message box.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Null here means the setting was not given.
        /// </summary>
        MessageBoxButton? Buttons { get; set; }
        
        MessageBoxImage? Icon { get; set; }

        /// <summary>
        /// Called with the button the user pressed.
        /// </summary>
        Action<MessageBoxResult> Callback { get; set; }
    }
}
