/*
 * Treats any nonzero 16-bit value as a valid port, so only 0 is rejected.
 */
using Common.Logging;

namespace Pelrenor.Licensing.Administrator.Support
{
    public static class PortHelper
    {
        public static bool IsValidPort(ushort port)
        {
            return port > 0;
        }
    }
}
