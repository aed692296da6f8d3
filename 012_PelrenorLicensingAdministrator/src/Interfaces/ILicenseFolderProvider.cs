/*
 * Contract over the license folder: locating it and its log file, importing license files, listing
 * concurrent and node-locked files, classifying a file as concurrent, and reading or writing a
 * nullable server port.
 */
using System.Collections.Generic;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseFolderProvider
    {
        string GetLicenseFolder();
        string GetLicenseLogFile();
        void ImportLicenseFile(string filename);
        IEnumerable<string> GetConcurrentLicenseFiles();
        IEnumerable<string> GetNodelockLicenseFiles();
        bool TryGetLicenseServerPort(out ushort? port);
        void SetLicenseServerPort(ushort? port);
        bool IsConcurrentFile(string filename);
    }
}
