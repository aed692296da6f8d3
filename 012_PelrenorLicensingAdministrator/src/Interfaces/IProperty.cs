/*
 * A single name and value pair, with the value typed as object.
 */
namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IProperty
    {
        string Name { get; }
        object Value { get; }
    }
}
