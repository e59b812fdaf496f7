// A stand-in for System.Windows.Interactivity (the Blend behaviours library), which no package
// registry serves for net48. It holds the behaviour model the code uses: Behavior / Behavior<T>
// with AssociatedObject, OnAttached and OnDetaching, their BehaviorCollection, and the
// Interaction.Behaviors attached collection that attaches each behaviour to its element; the
// trigger model (Interaction.Triggers) is in Triggers.cs.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/interactivity", "i")]

namespace System.Windows.Interactivity
{
    /// <summary>An object that is attached to one element at a time.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    /// <summary>Behaviour attached to one element; subclasses hook the element in OnAttached.</summary>
    public abstract class Behavior : Freezable, IAttachedObject
    {
        private readonly Type associatedType;
        private DependencyObject associatedObject;

        internal Behavior(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected Type AssociatedType => associatedType;

        protected DependencyObject AssociatedObject => associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, associatedObject))
                return;
            if (associatedObject != null)
                throw new InvalidOperationException("A behavior can be attached to only one object.");
            if (dependencyObject != null && !associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException($"{GetType().Name} cannot be attached to {dependencyObject.GetType().Name}; it needs a {associatedType.Name}.");
            WritePreamble();
            associatedObject = dependencyObject;
            WritePostscript();
            if (dependencyObject != null)
                OnAttached();
        }

        public void Detach()
        {
            if (associatedObject == null)
                return;
            OnDetaching();
            WritePreamble();
            associatedObject = null;
            WritePostscript();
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

    /// <summary>Behaviour for elements of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>The behaviours of one element: adding one attaches it, removing one detaches it.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>, IAttachedObject
    {
        private DependencyObject associatedObject;

        public BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject => associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, associatedObject))
                return;
            if (associatedObject != null)
                throw new InvalidOperationException("The behaviors are already attached to another object.");
            associatedObject = dependencyObject;
            foreach (var behavior in this)
                behavior.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (var behavior in this)
                behavior.Detach();
            associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null && e.Action != NotifyCollectionChangedAction.Move)
                foreach (Behavior behavior in e.OldItems)
                    behavior.Detach();
            if (e.Action == NotifyCollectionChangedAction.Reset)
                return;
            if (e.NewItems != null && associatedObject != null && e.Action != NotifyCollectionChangedAction.Move)
                foreach (Behavior behavior in e.NewItems)
                    behavior.Attach(associatedObject);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>Holds the Behaviors and Triggers attached collections of an element.</summary>
    public static class Interaction
    {
        // XAML fills the collection returned by GetBehaviors; the property has no public setter.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction),
                new FrameworkPropertyMetadata(null, OnBehaviorsChanged));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        // Same for the Triggers attached collection.
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction),
                new FrameworkPropertyMetadata(null, OnTriggersChanged));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }

        private static void OnTriggersChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var oldValue = (TriggerCollection)args.OldValue;
            var newValue = (TriggerCollection)args.NewValue;
            if (ReferenceEquals(oldValue, newValue))
                return;
            if (oldValue?.AssociatedObject != null)
                oldValue.Detach();
            if (newValue != null && obj != null)
            {
                if (newValue.AssociatedObject != null)
                    throw new InvalidOperationException("A trigger collection can be attached to only one object.");
                newValue.Attach(obj);
            }
        }

        private static void OnBehaviorsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var oldValue = (BehaviorCollection)args.OldValue;
            var newValue = (BehaviorCollection)args.NewValue;
            if (ReferenceEquals(oldValue, newValue))
                return;
            if (oldValue?.AssociatedObject != null)
                oldValue.Detach();
            if (newValue != null && obj != null)
            {
                if (newValue.AssociatedObject != null)
                    throw new InvalidOperationException("A behavior collection can be attached to only one object.");
                newValue.Attach(obj);
            }
        }
    }
}
