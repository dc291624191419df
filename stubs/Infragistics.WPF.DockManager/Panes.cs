// Stand-in for Infragistics WPF, which no registry serves: the containers of a dock layout (split panes, tab groups, the document host, floating windows); they lay their panes out side by side or as tabs, and show only while one of their panes does; a right click on a pane's tab opens the pane's options menu; the user closing a floating window closes its panes.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Markup;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DockManager
{
    [ContentProperty("Panes")]
    public class SplitPane : Panel
    {
        public static readonly DependencyProperty SplitterOrientationProperty =
            DependencyProperty.Register("SplitterOrientation", typeof(Orientation), typeof(SplitPane),
                new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public SplitPane()
        {
            Panes = new ObservableCollection<FrameworkElement>();
            Panes.CollectionChanged += (s, e) =>
            {
                SplitLayout.Sync(Children, Panes);
                DockLayout.UpdateVisibility(this);
            };
        }

        public ObservableCollection<FrameworkElement> Panes { get; }

        // Vertical splitters put the panes side by side, horizontal ones stack them.
        public Orientation SplitterOrientation
        {
            get { return (Orientation)GetValue(SplitterOrientationProperty); }
            set { SetValue(SplitterOrientationProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return SplitLayout.Measure(Children, SplitterOrientation == Orientation.Vertical, availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return SplitLayout.Arrange(Children, SplitterOrientation == Orientation.Vertical, finalSize);
        }
    }

    [ContentProperty("Panes")]
    public class DocumentContentHost : Panel
    {
        public DocumentContentHost()
        {
            Panes = new ObservableCollection<SplitPane>();
            Panes.CollectionChanged += (s, e) => SplitLayout.Sync(Children, Panes);
        }

        public ObservableCollection<SplitPane> Panes { get; }

        public ContentPane ActiveDocument { get; internal set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            return SplitLayout.Measure(Children, true, availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return SplitLayout.Arrange(Children, true, finalSize);
        }
    }

    public class TabGroupPane : XamTabControl
    {
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is PaneTabItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PaneTabItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is PaneTabItem tab && item is ContentPane pane)
            {
                tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Header") { Source = pane });
                tab.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = pane });
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            DockLayout.UpdateVisibility(this);
        }
    }

    public class PaneTabItem : TabItem
    {
        // A click on the tab focuses it, and the pane it holds becomes the active pane.
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if ((bool)e.NewValue && Content is ContentPane pane)
                DockLayout.ManagerOf(pane)?.SetActivePane(pane);
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            if (Content is ContentPane pane && pane.ShowOptionsMenu(this))
                e.Handled = true;
            else
                base.OnContextMenuOpening(e);
        }
    }

    public class ContentPanePlaceholder : FrameworkElement
    {
        public ContentPane Pane { get; set; }
    }

    // The window that holds a floating root split pane; the OS frame, if shown, shows the header
    // of its first pane.
    public class PaneToolWindow : ToolWindow
    {
        public PaneToolWindow()
        {
            SetBinding(TitleProperty, new Binding("Content.Panes[0].Header") { RelativeSource = RelativeSource.Self });
        }

        public SplitPane Pane => Content as SplitPane;

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(OnMessage);
        }

        // The user closing the window (its close button, Alt+F4) closes its panes instead: the
        // window goes with its root, or hides while the root's panes are all collapsed. The dock
        // manager closes it once its root is no longer floating.
        private IntPtr OnMessage(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x0112, SC_CLOSE = 0xF060;
            if (message == WM_SYSCOMMAND && (wParam.ToInt64() & 0xFFF0) == SC_CLOSE)
            {
                handled = true;
                foreach (var pane in DockLayout.ContentPanes(Pane).ToList())
                    pane.ExecuteCommand(ContentPaneCommands.Close);
            }
            return IntPtr.Zero;
        }

        // The position and size the user gives the window are the root's floating location and
        // size, which the layout and the terminal's profile keep.
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (Pane != null && WindowState == WindowState.Normal)
                XamDockManager.SetFloatingLocation(Pane, new Point(Left, Top));
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (Pane != null && WindowState == WindowState.Normal)
                XamDockManager.SetFloatingSize(Pane, sizeInfo.NewSize);
        }
    }

    internal static class SplitLayout
    {
        public static void Sync<T>(UIElementCollection children, Collection<T> panes) where T : UIElement
        {
            children.Clear();
            foreach (var pane in panes)
                children.Add(pane);
        }

        // The visible panes share the length along the split equally.
        public static Size Measure(UIElementCollection children, bool sideBySide, Size available)
        {
            int count = Visible(children);
            double along = 0, across = 0;
            foreach (UIElement child in children)
            {
                if (child.Visibility == Visibility.Collapsed)
                    continue;
                child.Measure(sideBySide
                    ? new Size(available.Width / count, available.Height)
                    : new Size(available.Width, available.Height / count));
                along += sideBySide ? child.DesiredSize.Width : child.DesiredSize.Height;
                across = Math.Max(across, sideBySide ? child.DesiredSize.Height : child.DesiredSize.Width);
            }
            return sideBySide ? new Size(along, across) : new Size(across, along);
        }

        public static Size Arrange(UIElementCollection children, bool sideBySide, Size size)
        {
            int count = Visible(children);
            double share = (sideBySide ? size.Width : size.Height) / Math.Max(count, 1), at = 0;
            foreach (UIElement child in children)
            {
                if (child.Visibility == Visibility.Collapsed)
                    continue;
                child.Arrange(sideBySide ? new Rect(at, 0, share, size.Height) : new Rect(0, at, size.Width, share));
                at += share;
            }
            return size;
        }

        private static int Visible(UIElementCollection children)
        {
            int count = 0;
            foreach (UIElement child in children)
                if (child.Visibility != Visibility.Collapsed)
                    count++;
            return Math.Max(count, 1);
        }
    }
}
