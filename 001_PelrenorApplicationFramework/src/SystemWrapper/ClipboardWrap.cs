using System.ComponentModel.Composition;
using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// A wrapper for the .NET Clipboard static class
    /// </summary>
    [Export(typeof(IClipboard))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ClipboardWrap : IClipboard
    {
        #region IClipboard Members
        /// <summary>
        /// Calls the .NET Clipboard.Clear method
        /// </summary>
        public void Clear()
        {
            // Clipboard calls need an STA thread and throw when the clipboard is held by another
            // process.
            Clipboard.Clear();
        }

        /// <summary>
        /// Calls the .NET Clipboard.SetText method
        /// </summary>
        /// <param name="text"></param>
        public void SetText(string text)
        {
            // Clipboard.SetText throws on a null string.
            Clipboard.SetText(text);
        } 	
        
        /// <summary>
        /// Calls the .NET Clipboard.SetText method with the supplied TextDataFormat enum
        /// </summary>
        /// <param name="text"></param>
        /// <param name="format"></param>
        public void SetText(string text, TextDataFormat format)
        {
            Clipboard.SetText(text, format);
        }
        #endregion
    }
}
