/*
 * Reports whether a given port number, taken as a ushort (0 to 65535), is in use.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IPortService
    {
        bool IsPortInUse(ushort port);
    }
}
