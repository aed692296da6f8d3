/*
 * Forwards each IPath call unchanged to System.IO.Path, so results and exceptions are those of the
 * framework method; it holds no state, which lets one instance serve every importer.
 */
using System.ComponentModel.Composition;
using System.IO;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Instance wrapper over the static Path API, shared as one instance in the container.
    /// </summary>
    [Export(typeof(IPath))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PathWrap : IPath
    {
        public string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public string Combine(string path1, string path2, string path3)
        {
            // Path.Combine drops the earlier parts when a later part is rooted, so the result is
            // not always a join of all three.
            return Path.Combine(path1, path2, path3);
        }

        public string Combine(string path1, string path2, string path3, string path4)
        {
            return Path.Combine(path1, path2, path3, path4);
        }

        public string GetTempFileName()
        {
            // Path.GetTempFileName creates a uniquely named empty file on disk and returns its
            // path.
            return Path.GetTempFileName();
        }

        public string GetFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }
    }
}
