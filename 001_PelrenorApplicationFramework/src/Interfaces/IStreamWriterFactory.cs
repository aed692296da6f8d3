using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the StreamWriter resource.
    /// </summary>
    public interface IStreamWriterFactory
    {
        /// <summary>
        /// Opens a writer on the file at the path; dispose it to close the file.
        /// </summary>
        IStreamWriter CreateStreamWriter(string path);
    }
}
