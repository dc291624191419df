// Stand-in for Infragistics WPF, which no registry serves: the dock manager; it lays its docked root split panes out around its content by their location, shows each floating one in a PaneToolWindow, keeps the active pane and the activation order, and saves and loads the layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DockManager.Events;
using Infragistics.Windows.DockManager.Serialization;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Infragistics.Windows.DockManager
{
    public class XamDockManager : ContentControl
    {
        public static readonly DependencyProperty InitialLocationProperty =
            DependencyProperty.RegisterAttached("InitialLocation", typeof(InitialPaneLocation), typeof(XamDockManager),
                new FrameworkPropertyMetadata(InitialPaneLocation.DockedLeft, OnInitialLocationChanged));

        public static readonly DependencyProperty FloatingLocationProperty =
            DependencyProperty.RegisterAttached("FloatingLocation", typeof(Point?), typeof(XamDockManager),
                new FrameworkPropertyMetadata(null, OnFloatingBoundsChanged));

        public static readonly DependencyProperty FloatingSizeProperty =
            DependencyProperty.RegisterAttached("FloatingSize", typeof(Size), typeof(XamDockManager),
                new FrameworkPropertyMetadata(Size.Empty, OnFloatingBoundsChanged));

        // Where a root split pane sits now; taken from InitialLocation when the pane is added,
        // until the user or a layout places it.
        internal static readonly DependencyProperty RootLocationProperty =
            DependencyProperty.RegisterAttached("RootLocation", typeof(PaneLocation), typeof(XamDockManager),
                new FrameworkPropertyMetadata(PaneLocation.Unknown, OnRootLocationChanged));

        public static readonly RoutedEvent ExecutingCommandEvent = ContentPane.ExecutingCommandEvent.AddOwner(typeof(XamDockManager));
        public static readonly RoutedEvent ExecutedCommandEvent = ContentPane.ExecutedCommandEvent.AddOwner(typeof(XamDockManager));
        public static readonly RoutedEvent ActivePaneChangedEvent =
            EventManager.RegisterRoutedEvent("ActivePaneChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<ContentPane>), typeof(XamDockManager));
        public static readonly RoutedEvent ToolWindowLoadedEvent =
            EventManager.RegisterRoutedEvent("ToolWindowLoaded", RoutingStrategy.Bubble,
                typeof(EventHandler<PaneToolWindowEventArgs>), typeof(XamDockManager));
        public static readonly RoutedEvent InitializePaneContentEvent =
            EventManager.RegisterRoutedEvent("InitializePaneContent", RoutingStrategy.Bubble,
                typeof(EventHandler<InitializePaneContentEventArgs>), typeof(XamDockManager));

        private readonly List<SplitPane> _roots = new List<SplitPane>();
        private readonly Dictionary<SplitPane, PaneToolWindow> _windows = new Dictionary<SplitPane, PaneToolWindow>();
        // Most recently activated first.
        private readonly List<ContentPane> _activation = new List<ContentPane>();
        // The panel of the template (Themes/Generic.xaml) that docks the roots around the content.
        private DockPanel _panel;

        static XamDockManager()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamDockManager), new FrameworkPropertyMetadata(typeof(XamDockManager)));
        }

        public XamDockManager()
        {
            Panes = new ObservableCollection<SplitPane>();
            Panes.CollectionChanged += OnPanesChanged;
            Loaded += (s, e) =>
            {
                foreach (var window in _windows.Values.ToList())
                    ShowWindow(window);
            };
        }

        public event EventHandler<ExecutingCommandEventArgs> ExecutingCommand
        {
            add { AddHandler(ExecutingCommandEvent, value); }
            remove { RemoveHandler(ExecutingCommandEvent, value); }
        }

        public event EventHandler<ExecutedCommandEventArgs> ExecutedCommand
        {
            add { AddHandler(ExecutedCommandEvent, value); }
            remove { RemoveHandler(ExecutedCommandEvent, value); }
        }

        public event RoutedPropertyChangedEventHandler<ContentPane> ActivePaneChanged
        {
            add { AddHandler(ActivePaneChangedEvent, value); }
            remove { RemoveHandler(ActivePaneChangedEvent, value); }
        }

        // Panes are moved by commands only; nothing here drags them.
        public event EventHandler<PaneDragStartingEventArgs> PaneDragStarting;

        public event EventHandler<PaneDragEndedEventArgs> PaneDragEnded;

        public event EventHandler<PaneToolWindowEventArgs> ToolWindowLoaded
        {
            add { AddHandler(ToolWindowLoadedEvent, value); }
            remove { RemoveHandler(ToolWindowLoadedEvent, value); }
        }

        // Raised by LoadLayout for each saved pane that the current layout does not hold.
        public event EventHandler<InitializePaneContentEventArgs> InitializePaneContent
        {
            add { AddHandler(InitializePaneContentEvent, value); }
            remove { RemoveHandler(InitializePaneContentEvent, value); }
        }

        public ObservableCollection<SplitPane> Panes { get; }

        public ContentPane ActivePane { get; private set; }

        public static void SetInitialLocation(DependencyObject element, InitialPaneLocation value)
        {
            element.SetValue(InitialLocationProperty, value);
        }

        public static InitialPaneLocation GetInitialLocation(DependencyObject element)
        {
            return (InitialPaneLocation)element.GetValue(InitialLocationProperty);
        }

        public static void SetFloatingLocation(DependencyObject element, Point? value)
        {
            element.SetValue(FloatingLocationProperty, value);
        }

        public static Point? GetFloatingLocation(DependencyObject element)
        {
            return (Point?)element.GetValue(FloatingLocationProperty);
        }

        public static void SetFloatingSize(DependencyObject element, Size value)
        {
            element.SetValue(FloatingSizeProperty, value);
        }

        public static Size GetFloatingSize(DependencyObject element)
        {
            return (Size)element.GetValue(FloatingSizeProperty);
        }

        internal static void SetRootLocation(SplitPane root, PaneLocation value)
        {
            root.SetValue(RootLocationProperty, value);
        }

        internal static PaneLocation GetRootLocation(SplitPane root)
        {
            return (PaneLocation)root.GetValue(RootLocationProperty);
        }

        /// <summary>
        /// The order argument is ignored here. Panes always come most recently activated first,
        /// then those never activated in layout order, since OrderBy is stable and gives them all
        /// int.MaxValue. In Infragistics, PaneNavigationOrder.VisibleOrder gives the panes in
        /// layout order instead.
        /// </summary>
        public IEnumerable<ContentPane> GetPanes(PaneNavigationOrder order)
        {
            var panes = DockLayout.ContentPanes(this).ToList();
            _activation.RemoveAll(p => !panes.Contains(p));
            return panes.OrderBy(p =>
            {
                int index = _activation.IndexOf(p);
                return index < 0 ? int.MaxValue : index;
            }).ToList();
        }

        public void SaveLayout(Stream stream)
        {
            LayoutXml.Save(this, stream);
        }

        public void LoadLayout(Stream stream)
        {
            var created = LayoutXml.Load(this, stream);
            foreach (var pane in created)
            {
                var e = new InitializePaneContentEventArgs(InitializePaneContentEvent, this, pane);
                RaiseEvent(e);
                var filled = e.NewPane ?? pane;
                if (filled != pane)
                {
                    if (string.IsNullOrEmpty(filled.Name))
                        filled.Name = pane.Name;
                    DockLayout.Replace(pane, filled);
                }
                if (filled.Content == null)
                    DockLayout.Detach(filled);
            }
        }

        internal void SetActivePane(ContentPane pane)
        {
            var old = ActivePane;
            if (old == pane)
                return;
            if (old != null)
                old.IsActivePane = false;
            ActivePane = pane;
            if (pane != null)
            {
                pane.IsActivePane = true;
                _activation.Remove(pane);
                _activation.Insert(0, pane);
                if (pane.PaneLocation == PaneLocation.Document && Content is DocumentContentHost host)
                    host.ActiveDocument = pane;
            }
            RaiseEvent(new RoutedPropertyChangedEventArgs<ContentPane>(old, pane, ActivePaneChangedEvent));
        }

        internal void Rehost(SplitPane root)
        {
            Unhost(root);
            Host(root);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var docked = _roots.Where(r => !_windows.ContainsKey(r)).ToList();
            docked.ForEach(r => _panel?.Children.Remove(r));
            _panel = GetTemplateChild("PART_Panel") as DockPanel;
            docked.ForEach(Place);
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                if (Content != null)
                    children.Add(Content);
                foreach (var root in _roots)
                    children.Add(_windows.TryGetValue(root, out var window) ? window : root);
                return children.GetEnumerator();
            }
        }

        private void OnPanesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var root in _roots.Where(r => !Panes.Contains(r)).ToList())
                Unhost(root);
            foreach (var root in Panes.Where(r => !_roots.Contains(r)).ToList())
                Host(root);
        }

        // Floating roots live in a PaneToolWindow of their own, docked roots are children of
        // the dock manager. Each initial location names the location a root starts in.
        private void Host(SplitPane root)
        {
            if (root.ReadLocalValue(RootLocationProperty) == DependencyProperty.UnsetValue)
                SetRootLocation(root, Enum.Parse<PaneLocation>(GetInitialLocation(root).ToString()));
            _roots.Add(root);
            var location = GetRootLocation(root);
            if (location == PaneLocation.Floating || location == PaneLocation.FloatingOnly)
            {
                var window = new PaneToolWindow();
                _windows[root] = window;
                AddLogicalChild(window);
                window.Content = root;
                ApplyFloatingBounds(root, window);
                RaiseEvent(new PaneToolWindowEventArgs(ToolWindowLoadedEvent, this, window));
                ShowWindow(window);
            }
            else
            {
                AddLogicalChild(root);
                Place(root);
            }
        }

        private void Unhost(SplitPane root)
        {
            _roots.Remove(root);
            if (_windows.TryGetValue(root, out var window))
            {
                _windows.Remove(root);
                BindingOperations.ClearBinding(window, VisibilityProperty);
                window.Content = null;
                window.Close();
                RemoveLogicalChild(window);
            }
            else
            {
                _panel?.Children.Remove(root);
                RemoveLogicalChild(root);
            }
        }

        // A docked root takes its Width or Height at its side, in the order the roots came; the
        // content fills the rest. A root whose panes are all collapsed is collapsed too.
        private void Place(SplitPane root)
        {
            if (_panel == null)
                return;
            var location = GetRootLocation(root);
            // Every location other than DockedTop and DockedBottom docks at the left side here,
            // DockedRight included. Infragistics docks a DockedRight pane at the right side.
            DockPanel.SetDock(root, location == PaneLocation.DockedTop ? Dock.Top : location == PaneLocation.DockedBottom ? Dock.Bottom : Dock.Left);
            _panel.Children.Insert(_panel.Children.Count - 1, root);
        }

        // A floating root's window shows once the dock manager is loaded, while one of the root's
        // panes is visible.
        private void ShowWindow(PaneToolWindow window)
        {
            if (!IsLoaded || BindingOperations.IsDataBound(window, VisibilityProperty))
                return;
            window.Owner = Window.GetWindow(this);
            window.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = window.Pane });
        }

        private static void ApplyFloatingBounds(SplitPane root, PaneToolWindow window)
        {
            var location = GetFloatingLocation(root);
            if (location.HasValue)
            {
                window.Left = location.Value.X;
                window.Top = location.Value.Y;
            }
            var size = GetFloatingSize(root);
            if (!size.IsEmpty)
            {
                window.Width = size.Width;
                window.Height = size.Height;
            }
        }

        private static void OnFloatingBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SplitPane root && root.Parent is PaneToolWindow window)
                ApplyFloatingBounds(root, window);
        }

        // The XAML loader adds a root to Panes before it sets the root's attributes, so the root
        // first takes the default location; a root still at the location the former initial
        // location named moves to the one set now.
        private static void OnInitialLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SplitPane root && DockLayout.ManagerOf(root) is XamDockManager manager && manager._roots.Contains(root)
                && GetRootLocation(root) == Enum.Parse<PaneLocation>(e.OldValue.ToString()))
            {
                manager.Unhost(root);
                root.ClearValue(RootLocationProperty);
                manager.Host(root);
            }
        }

        // A root that turns from docked to floating or back moves into or out of its window.
        private static void OnRootLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SplitPane root && DockLayout.ManagerOf(root) is XamDockManager manager && manager._roots.Contains(root))
            {
                bool wasFloating = (PaneLocation)e.OldValue == PaneLocation.Floating || (PaneLocation)e.OldValue == PaneLocation.FloatingOnly;
                bool isFloating = (PaneLocation)e.NewValue == PaneLocation.Floating || (PaneLocation)e.NewValue == PaneLocation.FloatingOnly;
                if (wasFloating != isFloating)
                    manager.Rehost(root);
            }
        }
    }
}
