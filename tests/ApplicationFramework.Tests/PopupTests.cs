/*
 * Shows a view model as a popup through a container holding PopupViewModel, a recording shell and
 * a popup view. It then closes the popup from the view model's side. The static
 * MEFContext.Container is set to this container before ShowAsPopup and is not restored afterwards.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.ApplicationFramework.ViewModels;
using Xunit;

namespace ApplicationFramework.Tests
{
    public class PopupTests
    {
        private class Shell : IShell
        {
            /// <summary>
            /// Set while the popup shows and cleared on close; the test reads it.
            /// </summary>
            public bool IsPopupDisplayed { get; set; }
            public void Initialize() { }
            public void ResolveRegions() { }
            public void Show() { }
            public void Close() { }
            public void ShowHelpContents() { }
            public void ShowHelpAbout() { }
        }

        private class PopupView : IPopupView
        {
            /// <summary>
            /// Receives the popup view model, which the test checks with Assert.Same.
            /// </summary>
            public object DataContext { get; set; }
        }

        private class Dialog : ViewModelBase, IPopupLifetime
        {
            /// <summary>
            /// Starts null. Calling it after ShowAsPopup works only because ShowAsPopup has set it.
            /// </summary>
            public Action Close { get; set; }
        }

        [Fact]
        public void AViewModelShownAsPopupFillsThePopupUntilItClosesItself()
        {
            var shell = new Shell();
            var view = new PopupView();
            var container = new CompositionContainer(new TypeCatalog(typeof(PopupViewModel)));
            var batch = new CompositionBatch();
            batch.AddExportedValue<IShell>(shell);
            batch.AddExportedValue<IPopupView>(view);
            container.Compose(batch);
            MEFContext.Container = container;
            var dialog = new Dialog();
            int closed = 0;

            dialog.ShowAsPopup("Configure", () => closed++);
            // The Assert.Same below requires this resolve to return the very instance given to the
            // view, so the export acts as one shared instance.
            var popup = (PopupViewModel)container.GetExportedValue<IPopupViewModel>();
            Assert.Same(popup, view.DataContext);
            Assert.Same(dialog, popup.Content);
            Assert.Equal("Configure", popup.Title);
            Assert.True(shell.IsPopupDisplayed);
            Assert.Equal(Xceed.Wpf.Toolkit.WindowState.Open, popup.WindowState);

            // Closing from the view model clears the content, hides the popup, sets it Closed and
            // runs the callback exactly once.
            dialog.Close();
            Assert.Null(popup.Content);
            Assert.False(shell.IsPopupDisplayed);
            Assert.Equal(Xceed.Wpf.Toolkit.WindowState.Closed, popup.WindowState);
            Assert.Equal(1, closed);
        }
    }
}
