/*
 * Wraps directory operations (create, existence check and file enumeration by search pattern)
 * behind an interface. CreateDirectory returns a DirectoryInfo.
 */
using System.Collections.Generic;
using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IDirectory
    {
        DirectoryInfo CreateDirectory(string path);

        bool Exists(string path);

        IEnumerable<string> EnumerateFiles(string path, string searchPattern);
    }
}
