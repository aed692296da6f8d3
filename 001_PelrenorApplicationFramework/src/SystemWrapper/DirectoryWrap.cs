/*
 * Exposes three System.IO.Directory operations through the IDirectory interface, so code can take
 * the interface and be given a substitute. Each method forwards its arguments directly to the
 * matching static Directory call and returns its result, with no checks of its own.
 */
namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    #region Using Directives
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using Pelrenor.ApplicationFramework.Interfaces;
    #endregion


    /// <summary>
    /// Wraps <see cref="System.IO.Directory" /> into an abstract instance class.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IDirectory))]
    public class DirectoryWrap : IDirectory
    {
        #region IIODirectory Members

        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// The search pattern is passed through unchanged; results come back as a lazily enumerated
        /// sequence of file paths.
        /// </summary>
        public IEnumerable<string> EnumerateFiles(string path, string searchPattern)
        {
            return Directory.EnumerateFiles(path, searchPattern);
        }

        #endregion
    }
}
