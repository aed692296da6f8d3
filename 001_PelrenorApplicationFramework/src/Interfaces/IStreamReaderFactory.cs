using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the StreamReader resource.
    /// </summary>
    public interface IStreamReaderFactory
    {
        /// <summary>
        /// Opens a reader on the file at the path; dispose the reader.
        /// </summary>
        IStreamReader CreateStreamReader(string path);
    }
}
