using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Pelrenor.ApplicationFramework.Interactivity
{
    /// <summary>
    /// Hidden message temporarily show message notification
    /// </summary>
    public class OpacityExpirationBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// command to execute after message notification becomes hidden
        /// </summary>
        public static DependencyProperty CommandProperty =
            System.Windows.DependencyProperty.Register("Command", typeof(ICommand), typeof(OpacityExpirationBehavior));

        /// <summary>
        /// Set to true when a storyboard sets opacity to zero on load, so that first change does
        /// not count as the notification hiding.
        /// </summary>
        public static DependencyProperty IsInitializedToZeroByStoryboardProperty =
            System.Windows.DependencyProperty.Register("IsInitializedToZeroByStoryboard", typeof(bool), typeof(OpacityExpirationBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Prevents the command from firing when storyboard initializes control's opacity to zero during load.
        /// </summary>
        public bool IsInitializedToZeroByStoryboard
        {
            get { return (bool)GetValue(IsInitializedToZeroByStoryboardProperty); }
            set { SetValue(IsInitializedToZeroByStoryboardProperty, value); }
        }

        /// <summary>
        /// Prevents the command from firing when storyboard initializes control's opacity to zero during load.
        /// </summary>
        private bool _internalIsInitializedToZeroByStoryboard = true;

        /// <summary>
        /// The opacity handler is removed on unload, added again on the next load, and removed on detach.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AddOpacityChangedHandler();
            AssociatedObject.Unloaded += OnUnloaded;
        }

        private void AddOpacityChangedHandler()
        {
            System.ComponentModel.DependencyPropertyDescriptor dependencyPropertyDescriptor =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.OpacityProperty,
                    typeof(FrameworkElement));

            // Opacity is not a notifying property, so a descriptor value-changed hook is used to
            // see its changes.
            dependencyPropertyDescriptor.AddValueChanged(AssociatedObject, OnOpacityChanged);
        }

        private void RemoveOpacityChangedHandler()
        {
            System.ComponentModel.DependencyPropertyDescriptor dependencyPropertyDescriptor =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(UIElement.OpacityProperty,
                    typeof(FrameworkElement));

            dependencyPropertyDescriptor.RemoveValueChanged(AssociatedObject, OnOpacityChanged);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself so the unload cleanup runs once, and waits for the next load to
            // add the handler again; the handler removal is repeated on detach, which WPF allows.
            AssociatedObject.Unloaded -= OnUnloaded;
            RemoveOpacityChangedHandler();
            AssociatedObject.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Loaded -= OnLoaded;
            AddOpacityChangedHandler();
            AssociatedObject.Unloaded += OnUnloaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= OnLoaded;
            RemoveOpacityChangedHandler();
        }

        private void OnOpacityChanged(object sender, EventArgs args)
        {
            // if storyboard didn't initialize the notification to hidden, or it did but now it is visible
            if (!IsInitializedToZeroByStoryboard || !_internalIsInitializedToZeroByStoryboard)
            {
                double opacity = (double)AssociatedObject.GetValue(UIElement.OpacityProperty);

                // Only an exact zero counts as hidden; fading values such as 0.5 are ignored.
                if (opacity == 0.0)
                {
                    // notification became hidden, so it is safe to remove and/or free resources
                    if (Command != null)
                    {
                        // The command gets a null parameter and is run without checking
                        // CanExecute.
                        Command.Execute(null);
                    }
                }
            }
            // Cleared after every change, so from the second change on the notification is treated
            // as visible.
            _internalIsInitializedToZeroByStoryboard = false;
        }
    }
}
