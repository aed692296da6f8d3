/*
 * Exposes System.IO.File operations through IFile, so code can use the interface and be given a
 * substitute for the file system. Each member forwards to the matching static File method
 * unchanged, and any exception it throws reaches the caller.
 */
namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    #region Using Directives
    using System.ComponentModel.Composition;
    using System.IO;
    using Pelrenor.ApplicationFramework.Interfaces;
    #endregion


    [Export(typeof(IFile))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FileWrap : IFile
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// File.Copy without the overwrite flag throws when the destination already exists; the
        /// three-argument overload can replace it instead.
        /// </summary>
        public void Copy(string sourceFileName, string destFileName)
        {
            File.Copy(sourceFileName, destFileName);
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }

        public FileAttributes GetAttributes(string path)
        {
            return File.GetAttributes(path);
        }

        /// <summary>
        /// The given attributes replace the file's current set rather than being added to it.
        /// </summary>
        public void SetAttributes(string path, FileAttributes fileAttributes)
        {
            File.SetAttributes(path, fileAttributes);
        }
    }
}
