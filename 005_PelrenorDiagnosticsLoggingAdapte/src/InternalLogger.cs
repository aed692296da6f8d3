using System.Diagnostics;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>
    /// The adapter's own diagnostics, written to System.Diagnostics.Trace when enabled (it cannot
    /// log through itself).
    /// </summary>
    public static class InternalLogger
    {
        public static bool IsEnabled { get; set; }

        public static void Log(string category, string message)
        {
            if (IsEnabled)
            {
                Trace.WriteLine(message, category);
            }
        }

        public static void Log(string category, string format, params object[] args)
        {
            if (IsEnabled)
            {
                Trace.WriteLine(string.Format(format, args), category);
            }
        }
    }
}
