using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Checks TCP ports on this machine only; UDP use is not seen.
    /// </summary>
    public class PortService : IPortService
    {
        /// <summary>
        /// Determines whether given port is in use.
        /// reference http://stackoverflow.com/questions/570098/in-c-how-to-check-if-a-tcp-port-is-available
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns><b>True</b> if port is in use.</returns>
        public bool IsPortInUse(ushort port)
        {
            // A snapshot; a port free here can be taken before the caller binds to it.
            IPGlobalProperties iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] tcpConnections = iPGlobalProperties.GetActiveTcpConnections();

            IPEndPoint[] tcpListenersArray = iPGlobalProperties.GetActiveTcpListeners();
    
            // A port counts as used when any live connection's local end or any listener has it,
            // on any address.
            return tcpConnections.Any(c => c.LocalEndPoint.Port == port) ||
                   tcpListenersArray.Any(e => e.Port == port);
        }
    }
}
