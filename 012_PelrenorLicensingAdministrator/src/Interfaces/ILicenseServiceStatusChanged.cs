/*
 * Settable flags for whether the license service exists and whether it is running.
 */
namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ILicenseServiceStatusChanged
    {
        bool Exists { get; set; }
        bool IsRunning { get; set; }
    }
}
