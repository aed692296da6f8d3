namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Registry wrapper, so registry access can be faked in tests.
    /// </summary>
    public interface IRegistry
    {
        IRegistryKey LocalMachine { get; }
    }
}
