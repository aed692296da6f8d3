namespace Pelrenor.ApplicationFramework.Interfaces
{
    // NOTE The PopupView is required to know 
    //      the view model type when a new popup
    //      is displayed.  This interface allows
    //      the PopupViewModel to interact with
    //      the PopupView, but provides a type
    //      to avoid dependency.
    public interface IPopupView
    {
        /// <summary>
        /// Only the data context is exposed, so the view model can set itself on the view without a
        /// reference to the window type.
        /// </summary>
        object DataContext { get; set; }
    }
}
