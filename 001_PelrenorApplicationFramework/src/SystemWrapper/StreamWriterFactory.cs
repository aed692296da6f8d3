using System.IO;
using System.ComponentModel.Composition;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// A wrapper for the .NET StreamWriter class.
    /// </summary>
    [Export(typeof(IStreamWriterFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StreamWriterFactory : IStreamWriterFactory
    {
        #region IStreamWriterFactory Members
        /// <summary>
        /// Create a StreamWriterWrap object given the path to the file.
        /// </summary>
        /// <param name="path">Path to the file the new StreamWriterWrap will write to.</param>
        /// <returns>m StreamWriterWrap object.</returns>
        public IStreamWriter CreateStreamWriter(string path)
        {
            // Opens or creates the file and replaces its contents; the caller owns the writer and
            // must close it.
            return new StreamWriterWrap(path);
        }
        #endregion

        #region inner classes
        /// <summary>
        /// wrapper sealed class of .net 4.0 StreamWriter
        /// </summary>
        private class StreamWriterWrap : StreamWriter, IStreamWriter
        {
            /// <summary>
            /// c'tor
            /// </summary>
            /// <param name="path">file path and name</param>
            public StreamWriterWrap(string path): base(path){}

            /// <summary>
            /// Explicit members so the interface calls go to the base stream writer.
            /// </summary>
            void IStreamWriter.WriteLine(string value)
            {
                base.WriteLine(value);
            }
            
            void IStreamWriter.Close()
            {
                base.Close();
            }
        }
        #endregion
    }
}
