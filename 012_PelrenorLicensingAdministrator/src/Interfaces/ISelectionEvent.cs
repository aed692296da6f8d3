/*
 * Generic carrier for a settable selected item of type T.
 */
namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ISelectionEvent<T>
    {
        T SelectedItem { get; set; }
    }
}
