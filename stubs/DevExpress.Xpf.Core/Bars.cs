// Stand-in for DevExpress WPF, which no registry serves: context menus of bar items (buttons and check items) with their content, command, check state and ItemClick event.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]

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
    }

    public class BarItemLinkSeparator : FrameworkContentElement
    {
    }

    [ContentProperty("Items")]
    public class PopupMenuBase : Popup
    {
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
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
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenuBase), typeof(BarManager), new PropertyMetadata(null));

        public static PopupMenuBase GetDXContextMenu(DependencyObject element)
        {
            return (PopupMenuBase)element.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(DependencyObject element, PopupMenuBase value)
        {
            element.SetValue(DXContextMenuProperty, value);
        }
    }
}
