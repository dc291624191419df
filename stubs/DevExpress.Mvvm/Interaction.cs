// Stand-in for DevExpress.Mvvm, which no registry serves: the Interaction.Behaviors collection that attaches the view services it holds to the element.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Mvvm.UI;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI.Interactivity")]

namespace DevExpress.Mvvm.UI.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        /// <summary>The element's collection, made and attached to it on first use.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }

    /// <summary>
    /// Every service added is attached to the element (and so registers with its view model);
    /// a service removed is detached.
    /// </summary>
    public class BehaviorCollection : FreezableCollection<ServiceBase>
    {
        private readonly DependencyObject associatedObject;

        public BehaviorCollection(DependencyObject associatedObject)
        {
            this.associatedObject = associatedObject;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection(associatedObject);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (ServiceBase service in e.OldItems)
                    service.Detach();
            if (e.NewItems != null)
                foreach (ServiceBase service in e.NewItems)
                    service.Attach(associatedObject);
        }
    }
}
