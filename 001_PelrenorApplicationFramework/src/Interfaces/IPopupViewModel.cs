namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Popup controller: setting Content to null closes the window.
    /// </summary>
    public interface IPopupViewModel : IViewModel
    {
        /// <summary>
        /// Gets or sets the title of the window.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the content displayed by the window.
        /// </summary>
        /// <remarks>Content must implement IViewModel.
        /// Implement IPopupLifetime.Close if close is supported.</remarks>
        IViewModel Content { get; set; }

        /// <summary>
        /// Displays the popup.
        /// </summary>
        void Show();

        /// <summary>
        /// Clears the content and closes the window, calling the content's close action when it has
        /// one.
        /// </summary>
        void Close();
    }
}
