using System.Collections.Generic;
using System.IO;
using System.ComponentModel.Composition;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{

    /// <summary>
    /// A wrapper for the .NET StreamReader class.
    /// </summary>
    [Export(typeof(IStreamReaderFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StreamReaderFactory : IStreamReaderFactory
    {

        #region IStreamReaderFactory Members

        /// <summary>
        /// Create a StreamReaderWrap object given the path to the file.
        /// </summary>
        /// <param name="path">Path to the file the new StreamReaderWrap will read from.</param>
        /// <returns>m StreamReaderWrap object.</returns>
        public IStreamReader CreateStreamReader(string path)
        {
            // The file must exist or the constructor throws; the caller must close the reader.
            return new StreamReaderWrap(path);
        }
        #endregion

        #region inner classes
        /// <summary>
        /// wrapper sealed class of .net 4.0 StreamReader
        /// </summary>
        private class StreamReaderWrap: StreamReader, IStreamReader
        {
            public StreamReaderWrap(string path) : base(path) {}

            string IStreamReader.ReadLine()
            {
                return base.ReadLine();
            }

            string IStreamReader.ReadToEnd()
            {
                return base.ReadToEnd();
            }

            /// <summary>
            /// Lazy; lines are read only while the caller enumerates, and after closing the reader
            /// enumeration fails.
            /// </summary>
            IEnumerable<string> IStreamReader.ReadLines()
            {
                string line;
                // Stops at end of stream, when ReadLine returns null; an empty last line before
                // the end is still yielded.
                while ((line = base.ReadLine()) != null)
                {
                    yield return line;
                }
            }

            void IStreamReader.Close()
            {
                base.Close();
            }
        }
        #endregion
    }
}
