using System;
using System.ComponentModel.Composition;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Environment wrapper to help with testing.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IEnvironment))]
    public class EnvironmentWrap : IEnvironment
    {
        /// <summary>
        /// Gets a value that indicates whether the current operating system is a 64-bit operating system.
        /// </summary>
        public bool Is64BitOperatingSystem
        {
            // True for a 64-bit system even when this process runs as 32-bit.
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// Gets a value that indicates whether the current process is a 64-bit process.
        /// </summary>
        public bool Is64BitProcess
        {
            get { return Environment.Is64BitProcess; }
        }

        /// <summary>
        /// Gets the fully qualified path of the folder specified by the folder enumeration.
        /// </summary>
        /// <param name="specialFolder">An enumerated constant that identifies a system special folder.</param>
        /// <returns>The path to the specified system special folder, if that folder physically exists.</returns>
        public string GetFolderPath(Environment.SpecialFolder specialFolder)
        {
            // Returns an empty string when the folder does not exist on this machine.
            return Environment.GetFolderPath(specialFolder);
        }

        /// <summary>
        /// Gets the machine name.
        /// </summary>
        public string MachineName { get { return Environment.MachineName; } }
    }
}
