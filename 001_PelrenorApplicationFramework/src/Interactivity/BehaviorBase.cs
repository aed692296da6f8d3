using System.Windows;
using System.Windows.Interactivity;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Interactivity
{
    /// <summary>
    /// A behavior whose set-up and tear-down run in Initialize and Uninitialize, when it is attached
    /// to and detached from its element.
    /// </summary>
    public abstract class BehaviorBase<T> : Behavior<T>, IBehavior where T : DependencyObject
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            Initialize();
        }

        protected override void OnDetaching()
        {
            Uninitialize();
            base.OnDetaching();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void Uninitialize()
        {
        }

        void IBehavior.Initialize()
        {
            Initialize();
        }

        void IBehavior.Uninitialize()
        {
            Uninitialize();
        }
    }
}
