using System;
using System.Collections.Generic;
using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the StreamReader resource.
    /// </summary>
    public interface IStreamReader : IDisposable
    {
        /// <summary>
        /// Returns null at the end of the stream.
        /// </summary>
        string ReadLine();

        string ReadToEnd();

        /// <summary>
        /// Reads the remaining lines one at a time.
        /// </summary>
        IEnumerable<string> ReadLines();

        void Close();
    }
}
