using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// File access wrapper, so file system use can be faked in tests.
    /// </summary>
    public interface IFile
    {
        bool Exists(string path);

        void Copy(string sourceFileName, string destFileName);

        void Copy(string sourceFileName, string destFileName, bool overwrite);

        void Delete(string path);

        FileAttributes GetAttributes(string path);

        void SetAttributes(string path, FileAttributes fileAttributes);
    }
}
