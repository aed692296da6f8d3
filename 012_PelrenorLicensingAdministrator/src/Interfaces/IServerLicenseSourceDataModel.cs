/*
 * License source backed by a server, with a non-nullable Port and a separate HasPort flag.
 */
namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IServerLicenseSourceDataModel : ILicenseSourceDataModel
    {
        ushort Port { get; }
        bool HasPort { get; }
    }
}
