using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Abstracts access to the Environment resource.
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// Gets the special folder for the specified folder.
        /// </summary>
        /// <param name="specialFolder">The folder to locate.</param>
        /// <returns>A string containing the specified folder location.</returns>
        string GetFolderPath(Environment.SpecialFolder specialFolder);

        /// <summary>
        /// Whether the operating system is 64-bit; the process itself may still run as 32-bit.
        /// </summary>
        bool Is64BitOperatingSystem { get; }

        /// <summary>
        /// Can be false on a 64-bit system when the process runs as 32-bit.
        /// </summary>
        bool Is64BitProcess { get; }

        /// <summary>
        /// Name of the local computer.
        /// </summary>
        string MachineName { get; }
    }
}
