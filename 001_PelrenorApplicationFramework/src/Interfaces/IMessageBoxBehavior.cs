using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Message box settings held as a behavior, so they attach and detach with the layout.
    /// </summary>
    public interface IMessageBoxBehavior : IBehavior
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
        /// Buttons and icon are required here; the event variant lets them be null.
        /// </summary>
        MessageBoxButton Buttons { get; set; }

        MessageBoxImage Icon { get; set; }
    }
}
