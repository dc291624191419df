// Stand-in for DevExpress.Mvvm, which no registry serves: a view service attached to a control that registers itself with the control's view model.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Attached to a control, the service registers itself in the ServiceContainer of the
    /// control's DataContext (an ISupportServices view model) and follows DataContext changes;
    /// detached, it leaves the container.
    /// </summary>
    public abstract class ServiceBase : Freezable
    {
        private ISupportServices registeredWith;

        protected FrameworkElement AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            Detach();
            AssociatedObject = (FrameworkElement)dependencyObject;
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }

        public void Detach()
        {
            if (AssociatedObject == null)
                return;
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            Register(null);
            AssociatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)System.Activator.CreateInstance(GetType());
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Register(e.NewValue);
        }

        private void Register(object dataContext)
        {
            registeredWith?.ServiceContainer.UnregisterService(this);
            registeredWith = dataContext as ISupportServices;
            registeredWith?.ServiceContainer.RegisterService(this);
        }
    }

    public static class LayoutTreeHelper
    {
        /// <summary>Every visual descendant of the element, depth first.</summary>
        public static IEnumerable<DependencyObject> GetVisualChildren(DependencyObject parent)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                yield return child;
                foreach (DependencyObject descendant in GetVisualChildren(child))
                    yield return descendant;
            }
        }
    }
}
