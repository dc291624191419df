// Stand-in for Microsoft.Xaml.Behaviors, which no registry serves: the Interaction.Behaviors/Triggers collections that attach their items to the element.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    /// <summary>
    /// The collections are the values of attached properties, so their items take the element's
    /// DataContext for their bindings.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            return GetCollection(obj, BehaviorsProperty, () => new BehaviorCollection());
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            return GetCollection(obj, TriggersProperty, () => new TriggerCollection());
        }

        private static T GetCollection<T>(DependencyObject obj, DependencyProperty property, Func<T> create) where T : DependencyObject, IAttachedObject
        {
            var collection = (T)obj.GetValue(property);
            if (collection == null)
            {
                collection = create();
                obj.SetValue(property, collection);
                collection.Attach(obj);
            }
            return collection;
        }
    }

    /// <summary>
    /// Attached to an element, the collection attaches every item it holds or gets later, and
    /// detaches the items it loses.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> attached = new List<T>();

        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (ReferenceEquals(dependencyObject, AssociatedObject))
                return;
            if (AssociatedObject != null)
                throw new InvalidOperationException("The collection is already attached to another object.");
            AssociatedObject = dependencyObject;
            foreach (T item in this)
                AttachItem(item);
        }

        public void Detach()
        {
            foreach (T item in attached.ToArray())
                DetachItem(item);
            AssociatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (T item in attached.ToArray())
            {
                if (!Contains(item))
                    DetachItem(item);
            }
            if (AssociatedObject == null)
                return;
            foreach (T item in this)
            {
                // Adding an item that the collection already holds attaches it only once and
                // raises no error here, whereas the library's AttachableCollection throws
                // InvalidOperationException for a duplicate item.
                if (!attached.Contains(item))
                    AttachItem(item);
            }
        }

        private void AttachItem(T item)
        {
            item.Attach(AssociatedObject);
            attached.Add(item);
        }

        private void DetachItem(T item)
        {
            item.Detach();
            attached.Remove(item);
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }
}
