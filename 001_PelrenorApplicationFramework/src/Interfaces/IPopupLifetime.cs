using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IPopupLifetime
    {
        /// <summary>
        /// The popup content will be called when the popup window
        /// requests that the content should be closed.
        /// </summary>
        /// <remarks>This is to expose the popup
        /// window's close request in a way that does not require
        /// references to the window's command.</remarks>
        Action Close { get; set; }
    }
}
