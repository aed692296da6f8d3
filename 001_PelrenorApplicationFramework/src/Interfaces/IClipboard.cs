using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    // <summary>
    // Abstracts access to the Clipboard resource.
    // </summary>
    public interface IClipboard
    {
        /// <summary>
        /// Clears everything on the clipboard, not text alone.
        /// </summary>
        void Clear();

        void SetText(string text);

        /// <summary>
        /// The format sets how the text is stored on the clipboard.
        /// </summary>
        void SetText(string text, TextDataFormat format);
    }
}
