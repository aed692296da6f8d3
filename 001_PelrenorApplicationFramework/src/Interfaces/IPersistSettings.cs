/*
 * Single-method contract for types whose settings are written out by calling Save.
 */
namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IPersistSettings
    {
        void Save();
    }
}
