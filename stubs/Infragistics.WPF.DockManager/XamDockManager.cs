// Stand-in for Infragistics WPF, which no registry serves: the dock manager; it keeps the root split panes (floating ones in a PaneToolWindow), the active pane and the activation order, and saves and loads the layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DockManager.Events;
using Infragistics.Windows.DockManager.Serialization;

namespace Infragistics.Windows.DockManager
{
    public class XamDockManager : ContentControl
    {
        public static readonly DependencyProperty InitialLocationProperty =
            DependencyProperty.RegisterAttached("InitialLocation", typeof(InitialPaneLocation), typeof(XamDockManager),
                new FrameworkPropertyMetadata(InitialPaneLocation.DockedLeft));

        public static readonly DependencyProperty FloatingLocationProperty =
            DependencyProperty.RegisterAttached("FloatingLocation", typeof(Point?), typeof(XamDockManager),
                new FrameworkPropertyMetadata(null, OnFloatingBoundsChanged));

        public static readonly DependencyProperty FloatingSizeProperty =
            DependencyProperty.RegisterAttached("FloatingSize", typeof(Size), typeof(XamDockManager),
                new FrameworkPropertyMetadata(Size.Empty, OnFloatingBoundsChanged));

        // Where a root split pane sits now; taken from InitialLocation when the pane is added.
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

        public XamDockManager()
        {
            Panes = new ObservableCollection<SplitPane>();
            Panes.CollectionChanged += OnPanesChanged;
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
        // the dock manager.
        private void Host(SplitPane root)
        {
            if (root.ReadLocalValue(RootLocationProperty) == DependencyProperty.UnsetValue)
                SetRootLocation(root, GetInitialLocation(root) == InitialPaneLocation.FloatingOnly ? PaneLocation.FloatingOnly : PaneLocation.DockedLeft);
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
            }
            else
                AddLogicalChild(root);
        }

        private void Unhost(SplitPane root)
        {
            _roots.Remove(root);
            if (_windows.TryGetValue(root, out var window))
            {
                _windows.Remove(root);
                window.Content = null;
                RemoveLogicalChild(window);
            }
            else
                RemoveLogicalChild(root);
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
