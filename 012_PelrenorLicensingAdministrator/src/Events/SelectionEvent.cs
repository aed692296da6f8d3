using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Events
{
	/// <summary>
	/// Represents a base selection event.
	/// </summary>
	/// <typeparam name="T">Type of the selected element.</typeparam>
	internal class SelectionEvent<T> : ISelectionEvent<T>
	{
		/// <summary>
		/// Gets/Sets the currently selected item.
		/// </summary>
		public T SelectedItem { get; set; }
	}
}
