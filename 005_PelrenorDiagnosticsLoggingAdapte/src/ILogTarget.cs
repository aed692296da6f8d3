
namespace Pelrenor.Diagnostics.Logging.Adapter
{
    using Pelrenor.Diagnostics.Logging.Services.Proxies;

    /// <summary>
    /// Where a <see cref="LoggerServiceLogger"/> hands the log events it builds.
    /// </summary>
    public interface ILogTarget
    {
        void Write(LogEvent le);
    }
}
