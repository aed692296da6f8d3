using System.ComponentModel.Composition;
using System.Diagnostics;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Instance wrapper over Process.Start; the started process is not kept.
    /// </summary>
    [Export(typeof(IProcess))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ProcessWrap : IProcess
    {
        public void Start(string path)
        {
            using (Process.Start(path)) { }
        }

        public void Start(string path, string args)
        {
            using (Process.Start(path, args)) { }
        }
    }
}
