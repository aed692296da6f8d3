using System;
using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the StreamWriter resource.
    /// </summary>
    public interface IStreamWriter : IDisposable
    {
        /// <summary>
        /// Writes the value followed by a line terminator.
        /// </summary>
        void WriteLine(string value);
        void Close();
    }
}
