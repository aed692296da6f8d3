using System;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Extensions for the <see cref="IPopupLifetime"/> interface to make it easier to show those view-models
    /// as a popup without worrying about how that implementation works.
    /// </summary>
    /// <remarks>
    /// <para>Certain view-models, those that implement the <see cref="IPopupLifetime"/> interface,
    /// may be a view-model that can be shown as a popup.  This means that implementations
    /// obtain a reference to an <see cref="IPopupViewModel"/> instance and assign or pass it's
    /// <see cref="IViewModel"/> the user interface that can be seem by the user.</para>
    /// <para>Since we are using dependency injection wit the container, our view-models and views
    /// all get a hook to the <see cref="IPopupLifetime"/> instance via the constructor.  See the
    /// MEFContext.AddPart() method.</para>
    /// </remarks>
    public static class PopupLifetimeExtensions
    {
        /// <summary>
        /// Shows the <paramref name="popupLifetime"/> instance as a <see cref="IWindow"/> in
        /// the application.
        /// </summary>
        /// <param name="popupLifetime">The instance to show as a <see cref="IWindow"/></param>
        /// <param name="title">The title of the window.</param>
        /// <param name="closeAction">The action to invoke when the window is closed.</param>
        public static void ShowAsPopup(this IPopupLifetime popupLifetime, string title, Action closeAction)
        {
            // All three arguments are checked before anything is created, so a bad call shows no
            // popup at all.
            if (popupLifetime == null)
                throw new ArgumentNullException("popupLifetime");
            if (string.IsNullOrWhiteSpace(title))
                throw new ArgumentNullException("title");
            if (closeAction == null)
                throw new ArgumentNullException("closeAction");

            // The popup content must be an IViewModel; a lifetime that is not also a view model
            // cannot be displayed.
            var vm = popupLifetime as IViewModel;
            if (vm == null)
                throw new ArgumentException("popupLifetime must be a view model");
            // Every call asks the container for its own popup, so each lifetime is bound to its
            // own window.
            var popup = MEFContext.Container.GetExportedValue<IPopupViewModel>();
            // Close is replaced with a wrapper that shuts the popup first and then runs the
            // caller's action, so the caller's code runs after the window has gone.
            popupLifetime.Close = () =>
                                      {
                                          popup.Close();
                                          closeAction.Invoke();
                                      };
            popup.Title = title;
            popup.Content = vm;
            // Show is called last so that Title, Content and Close are all in place before the
            // window appears.
            popup.Show();
        }


        public static void ShowAsPopup(this IPopupLifetime popupLifetime, string title)
        {
            // A no-op close action keeps the three-argument overload's null check satisfied.
            ShowAsPopup(popupLifetime, title, () => { });
        }
    }
}
