namespace Pelrenor.Licensing.Administrator.Support
{
    /// <summary>
    /// Win32 error codes that the service manager reports.
    /// </summary>
    public enum ServiceErrorState
    {
        ERROR_ACCESS_DENIED = 5
    }
}
