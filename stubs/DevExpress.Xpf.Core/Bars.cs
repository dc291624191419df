// Stand-in for DevExpress WPF, which no registry serves: bar items (buttons and check items) shown as the items of a WPF context menu, which run their command, raise ItemClick and toggle their check state; a popup menu keeps its items as its logical children, and the bar manager's DXContextMenu opens on a right click on its owner, bound to the owner's DataContext.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: InternalsVisibleTo("DevExpress.Xpf.Grid")]

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(BarItem), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(BarItem), new PropertyMetadata(null));

        public event ItemClickEventHandler ItemClick;

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// A menu item that shows the item's content and runs its command; a click raises
        /// ItemClick first.
        /// </summary>
        internal virtual MenuItem CreateMenuItem()
        {
            var menuItem = new MenuItem();
            menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding(nameof(Content)) { Source = this });
            menuItem.SetBinding(MenuItem.CommandProperty, new Binding(nameof(Command)) { Source = this });
            menuItem.Click += (s, e) => OnClick();
            return menuItem;
        }

        private protected virtual void OnClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        internal override MenuItem CreateMenuItem()
        {
            var menuItem = base.CreateMenuItem();
            menuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding(nameof(IsChecked)) { Source = this, Mode = BindingMode.OneWay, TargetNullValue = false });
            return menuItem;
        }

        /// <summary>
        /// A click toggles the check state; a binding on IsChecked stays and gets the new state
        /// when it is two-way.
        /// </summary>
        private protected override void OnClick()
        {
            SetCurrentValue(IsCheckedProperty, IsChecked != true);
            base.OnClick();
        }
    }

    public class BarItemLinkSeparator : FrameworkContentElement
    {
    }

    /// <summary>
    /// Keeps its items, which are its logical children; it is shown as a WPF context menu.
    /// </summary>
    [ContentProperty("Items")]
    public class PopupMenuBase : Popup
    {
        public PopupMenuBase()
        {
            Items.CollectionChanged += Items_CollectionChanged;
        }

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        protected override System.Collections.IEnumerator LogicalChildren => Items.GetEnumerator();

        /// <summary>
        /// Opens a context menu of the bar items at the mouse, over the target.
        /// </summary>
        internal static void ShowMenu(IEnumerable<object> items, UIElement target)
        {
            var menu = new ContextMenu { PlacementTarget = target, Placement = PlacementMode.MousePoint };
            foreach (var item in items)
                menu.Items.Add(item is BarItem barItem ? barItem.CreateMenuItem() : new Separator());
            menu.IsOpen = true;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems?.Cast<object>() ?? Enumerable.Empty<object>())
                RemoveLogicalChild(item);
            foreach (var item in e.NewItems?.Cast<object>() ?? Enumerable.Empty<object>())
                AddLogicalChild(item);
        }
    }

    public class PopupMenu : PopupMenuBase
    {
        public static readonly DependencyProperty ManagerProperty =
            DependencyProperty.Register("Manager", typeof(BarManager), typeof(PopupMenu), new PropertyMetadata(null));

        public BarManager Manager
        {
            get { return (BarManager)GetValue(ManagerProperty); }
            set { SetValue(ManagerProperty, value); }
        }
    }

    public class BarManager : Decorator
    {
        public static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenuBase), typeof(BarManager), new PropertyMetadata(null, OnDXContextMenuChanged));

        public static PopupMenuBase GetDXContextMenu(DependencyObject element)
        {
            return (PopupMenuBase)element.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(DependencyObject element, PopupMenuBase value)
        {
            element.SetValue(DXContextMenuProperty, value);
        }

        /// <summary>
        /// The menu's items bind to the owner's DataContext; a right click on the owner that
        /// nothing inside handled opens the menu.
        /// </summary>
        private static void OnDXContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not FrameworkElement owner)
                return;
            owner.MouseRightButtonUp -= Owner_MouseRightButtonUp;
            if (e.NewValue is not PopupMenuBase menu)
                return;
            menu.SetBinding(DataContextProperty, new Binding(nameof(DataContext)) { Source = owner });
            owner.MouseRightButtonUp += Owner_MouseRightButtonUp;
        }

        private static void Owner_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var menu = GetDXContextMenu((DependencyObject)sender);
            if (menu == null || menu.Items.Count == 0)
                return;
            PopupMenuBase.ShowMenu(menu.Items, (UIElement)sender);
            e.Handled = true;
        }
    }
}
