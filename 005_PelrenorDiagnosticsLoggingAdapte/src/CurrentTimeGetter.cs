using System;

namespace Pelrenor.Diagnostics.Logging.Adapter
{
    /// <summary>The time the adapter and its loggers work with.</summary>
    public static class CurrentTimeGetter
    {
        public static DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
