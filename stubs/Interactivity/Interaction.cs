// Stand-in for the Blend SDK's System.Windows.Interactivity, which no package registry serves here.
// It holds only what this suite calls: Behavior<T> with AssociatedObject, OnAttached and OnDetaching,
// and the Interaction.Behaviors attached collection that attaches and detaches them.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A piece of behaviour attached to one element. It is a Freezable so that it can take bindings
    /// with the element's data context.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        protected DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject == dependencyObject)
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to another element.");

            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
                return;

            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A behavior for elements of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>
    /// The behaviors of one element; behaviors added or removed later are attached or detached too.
    /// </summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private DependencyObject _associatedObject;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        internal void Attach(DependencyObject dependencyObject)
        {
            _associatedObject = dependencyObject;
            foreach (Behavior behavior in this)
                behavior.Attach(dependencyObject);
        }

        internal void Detach()
        {
            foreach (Behavior behavior in this)
                behavior.Detach();
            _associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_associatedObject == null)
                return;

            if (e.OldItems != null)
                foreach (Behavior behavior in e.OldItems)
                    behavior.Detach();

            if (e.NewItems != null)
                foreach (Behavior behavior in e.NewItems)
                    behavior.Attach(_associatedObject);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>
    /// Holds the attached Behaviors collection; XAML adds to the collection that GetBehaviors returns.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("Behaviors", typeof(BehaviorCollection), typeof(Interaction),
                new PropertyMetadata(OnBehaviorsChanged));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        private static void OnBehaviorsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A change inside the collection, such as a behavior's binding updating, reports the same
            // collection; the behaviors stay attached then.
            if (e.OldValue == e.NewValue)
                return;

            var oldBehaviors = e.OldValue as BehaviorCollection;
            if (oldBehaviors != null)
                oldBehaviors.Detach();

            var newBehaviors = e.NewValue as BehaviorCollection;
            if (newBehaviors != null)
                newBehaviors.Attach(obj);
        }
    }
}
