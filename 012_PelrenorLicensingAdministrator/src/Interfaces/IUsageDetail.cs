/*
 * One usage summary entry for a named feature: in-use, overdraft and total counts as ushort values
 * for the current version and for older versions, plus versions and expirations as text.
 */
namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IUsageDetail
    {
        string FeatureName { get; }

        ushort CurrentVersionInUse { get; }
        ushort CurrentVersionOverdraft { get; }
        ushort CurrentVersionTotal { get; }
        ushort OlderVersionsInUse { get; }
        ushort OlderVersionsOverdraft { get; }
        ushort OlderVersionsTotal { get; }

        string Versions { get; }
        string Expirations { get; }
    }
}
