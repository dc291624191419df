// Stand-in for Infragistics WPF, which no registry serves: a dockable pane, its header over its content, filling its place (Themes/Generic.xaml); its commands close it, activate it and move it between docked, floating and document places of the layout; focus moved into it activates it; a right click on its header or tab raises OptionsMenuOpening and shows the items given.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DockManager.Events;

namespace Infragistics.Windows.DockManager
{
    public class ContentPane : HeaderedContentControl
    {
        public static readonly RoutedEvent ExecutingCommandEvent = Register<ExecutingCommandEventArgs>("ExecutingCommand");
        public static readonly RoutedEvent ExecutedCommandEvent = Register<ExecutedCommandEventArgs>("ExecutedCommand");
        public static readonly RoutedEvent ClosingEvent = Register<PaneClosingEventArgs>("Closing");
        public static readonly RoutedEvent ClosedEvent = Register<PaneClosedEventArgs>("Closed");
        public static readonly RoutedEvent OptionsMenuOpeningEvent = Register<PaneOptionsMenuOpeningEventArgs>("OptionsMenuOpening");

        // Where the pane was docked before it was floated, so ToggleDockedState can put it back.
        private FrameworkElement _dockedContainer;
        // The header of the template, hidden in a tab group, whose tab shows the header.
        private FrameworkElement _header;

        static ContentPane()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentPane), new FrameworkPropertyMetadata(typeof(ContentPane)));
            foreach (var command in ContentPaneCommands.All)
                CommandManager.RegisterClassCommandBinding(typeof(ContentPane),
                    new CommandBinding(command, (s, e) => ((ContentPane)s).ExecuteCommand((RoutedCommand)e.Command)));
        }

        private static RoutedEvent Register<T>(string name)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(EventHandler<T>), typeof(ContentPane));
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

        public event EventHandler<PaneClosingEventArgs> Closing
        {
            add { AddHandler(ClosingEvent, value); }
            remove { RemoveHandler(ClosingEvent, value); }
        }

        public event EventHandler<PaneClosedEventArgs> Closed
        {
            add { AddHandler(ClosedEvent, value); }
            remove { RemoveHandler(ClosedEvent, value); }
        }

        public event EventHandler<PaneOptionsMenuOpeningEventArgs> OptionsMenuOpening
        {
            add { AddHandler(OptionsMenuOpeningEvent, value); }
            remove { RemoveHandler(OptionsMenuOpeningEvent, value); }
        }

        public PaneCloseAction CloseAction { get; set; }

        public bool AllowDocking { get; set; } = true;

        public bool AllowDockingTop { get; set; } = true;

        public bool AllowDockingBottom { get; set; } = true;

        public bool AllowInDocumentHost { get; set; } = true;

        public bool AllowFloatingOnly { get; set; } = true;

        public Visibility PinButtonVisibility { get; set; }

        public Visibility WindowPositionMenuVisibility { get; set; }

        public bool SaveInLayout { get; set; } = true;

        public bool IsActivePane { get; internal set; }

        public PaneLocation PaneLocation => DockLayout.LocationOf(this);

        public bool Activate()
        {
            var manager = DockLayout.ManagerOf(this);
            if (manager == null)
                return false;
            SetCurrentValue(VisibilityProperty, Visibility.Visible);
            if (Parent is TabGroupPane group)
                group.SelectedItem = this;
            (DockLayout.RootOf(this)?.Parent as PaneToolWindow)?.Activate();
            manager.SetActivePane(this);
            Focus();
            return true;
        }

        // The pane the user moves the keyboard focus into (a click in it, its tab) becomes the
        // active pane of its dock manager.
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if ((bool)e.NewValue)
                DockLayout.ManagerOf(this)?.SetActivePane(this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_header != null)
                _header.ContextMenuOpening -= OnHeaderContextMenuOpening;
            _header = GetTemplateChild("PART_Header") as FrameworkElement;
            if (_header != null)
                _header.ContextMenuOpening += OnHeaderContextMenuOpening;
            UpdateHeader();
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            UpdateHeader();
        }

        // A pane shown or collapsed shows or collapses the containers it leaves without a visible pane.
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
                DockLayout.UpdateVisibility(Parent as FrameworkElement);
        }

        // Raises OptionsMenuOpening and shows the items its handlers gave at the mouse; false
        // when they gave none.
        internal bool ShowOptionsMenu(UIElement target)
        {
            var opening = new PaneOptionsMenuOpeningEventArgs(OptionsMenuOpeningEvent, this);
            RaiseEvent(opening);
            if (opening.Items.Count == 0)
                return false;
            var menu = new ContextMenu { PlacementTarget = target, Placement = PlacementMode.MousePoint };
            foreach (var item in opening.Items)
                menu.Items.Add(item);
            menu.IsOpen = true;
            return true;
        }

        private void OnHeaderContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            e.Handled = ShowOptionsMenu(_header);
        }

        private void UpdateHeader()
        {
            if (_header != null)
                _header.Visibility = Parent is TabGroupPane ? Visibility.Collapsed : Visibility.Visible;
        }

        // Raises ExecutingCommand (which may cancel it), runs the command and raises
        // ExecutedCommand. Returns false when the command was cancelled or could not run.
        public bool ExecuteCommand(RoutedCommand command)
        {
            var executing = new ExecutingCommandEventArgs(ExecutingCommandEvent, this, command);
            RaiseEvent(executing);
            if (executing.Cancel || !Run(command))
                return false;
            RaiseEvent(new ExecutedCommandEventArgs(ExecutedCommandEvent, this, command));
            return true;
        }

        private bool Run(RoutedCommand command)
        {
            var manager = DockLayout.ManagerOf(this);
            var location = PaneLocation;
            bool floating = location == PaneLocation.Floating || location == PaneLocation.FloatingOnly;

            if (command == ContentPaneCommands.Close)
                return Close(manager);
            if (command == ContentPaneCommands.ActivatePane)
                return Activate();
            if (manager == null)
                return false;
            if (command == ContentPaneCommands.CloseAllButThis)
            {
                var group = location == PaneLocation.Document
                    ? DockLayout.ContentPanes(manager.Content as DocumentContentHost)
                    : DockLayout.ContentPanes(Parent as FrameworkElement);
                foreach (var pane in group.Where(p => p != this).ToList())
                    pane.ExecuteCommand(ContentPaneCommands.Close);
                return true;
            }
            if (command == ContentPaneCommands.ChangeToFloatingOnly)
                return AllowFloatingOnly && Float(manager, PaneLocation.FloatingOnly);
            if (command == ContentPaneCommands.ChangeToDockable)
                return location != PaneLocation.FloatingOnly || Float(manager, PaneLocation.Floating);
            if (command == ContentPaneCommands.ChangeToDocument)
                return AllowInDocumentHost && ToDocument(manager);
            if (command == ContentPaneCommands.ToggleDockedState)
                return floating ? AllowDocking && Dock(manager) : Float(manager, PaneLocation.Floating);
            if (command == ContentPaneCommands.MoveToNewVerticalGroup)
                return DockLayout.MoveToNewGroup(this, Orientation.Vertical);
            if (command == ContentPaneCommands.MoveToNewHorizontalGroup)
                return DockLayout.MoveToNewGroup(this, Orientation.Horizontal);
            if (command == ContentPaneCommands.MoveToNextGroup)
                return DockLayout.MoveToAdjacentGroup(this, manager, 1);
            if (command == ContentPaneCommands.MoveToPreviousGroup)
                return DockLayout.MoveToAdjacentGroup(this, manager, -1);
            return false;
        }

        // CloseAction decides whether a closed pane leaves the layout or is only hidden.
        private bool Close(XamDockManager manager)
        {
            var closing = new PaneClosingEventArgs(ClosingEvent, this);
            RaiseEvent(closing);
            if (closing.Cancel)
                return false;
            if (manager != null && manager.ActivePane == this)
                manager.SetActivePane(null);
            if (CloseAction == PaneCloseAction.CollapsePane)
                SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
            else
                DockLayout.Detach(this);
            RaiseEvent(new PaneClosedEventArgs(ClosedEvent, this));
            // A pane taken out of the layout no longer routes to its dock manager, which hears of
            // the close all the same.
            if (manager != null && DockLayout.ManagerOf(this) == null)
                manager.RaiseEvent(new PaneClosedEventArgs(ClosedEvent, this));
            return true;
        }

        private bool Float(XamDockManager manager, PaneLocation location)
        {
            var root = DockLayout.RootOf(this);
            var current = PaneLocation;
            if (current == PaneLocation.Floating || current == PaneLocation.FloatingOnly)
            {
                XamDockManager.SetRootLocation(root, location);
                return true;
            }
            _dockedContainer = Parent as FrameworkElement;
            DockLayout.Detach(this);
            var window = new SplitPane();
            XamDockManager.SetRootLocation(window, location);
            window.Panes.Add(this);
            manager.Panes.Add(window);
            return true;
        }

        private bool Dock(XamDockManager manager)
        {
            var target = _dockedContainer;
            _dockedContainer = null;
            bool inLayout = target != null && DockLayout.ManagerOf(target) == manager
                && DockLayout.LocationOf(target) != PaneLocation.Floating && DockLayout.LocationOf(target) != PaneLocation.FloatingOnly;
            DockLayout.Detach(this);
            if (inLayout)
                DockLayout.Add(target, this);
            else
            {
                var docked = new SplitPane();
                XamDockManager.SetRootLocation(docked, PaneLocation.DockedLeft);
                docked.Panes.Add(this);
                manager.Panes.Add(docked);
            }
            return true;
        }

        private bool ToDocument(XamDockManager manager)
        {
            if (!(manager.Content is DocumentContentHost host) || PaneLocation == PaneLocation.Document)
                return false;
            DockLayout.Detach(this);
            var group = DockLayout.TabGroups(host).FirstOrDefault();
            if (group == null)
            {
                group = new TabGroupPane();
                var split = new SplitPane();
                split.Panes.Add(group);
                host.Panes.Add(split);
            }
            group.Items.Add(this);
            group.SelectedItem = this;
            return true;
        }
    }
}
