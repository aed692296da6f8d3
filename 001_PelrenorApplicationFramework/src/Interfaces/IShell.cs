namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Composite element that all applications use to manage options around the layout
    /// </summary>
    public interface IShell
    {
        /// <summary>
        /// Sets up the shell before its regions are resolved and it is shown.
        /// </summary>
        void Initialize();

        void ResolveRegions();

        void Show();

        void Close();

        void ShowHelpContents();

        void ShowHelpAbout();

        /// <summary>
        /// The popup controller sets this on Show and clears it on Close.
        /// </summary>
        bool IsPopupDisplayed { get; set; }
    }

}
