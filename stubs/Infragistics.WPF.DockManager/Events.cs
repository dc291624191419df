// Stand-in for Infragistics WPF, which no registry serves: the arguments of the dock manager's and its panes' events.
using System.Collections.ObjectModel;
using System.Windows;

namespace Infragistics.Windows.DockManager.Events
{
    public class PaneClosingEventArgs : RoutedEventArgs
    {
        public PaneClosingEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public bool Cancel { get; set; }
    }

    public class PaneClosedEventArgs : RoutedEventArgs
    {
        public PaneClosedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }

    public class PaneOptionsMenuOpeningEventArgs : RoutedEventArgs
    {
        public PaneOptionsMenuOpeningEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public Collection<object> Items { get; } = new Collection<object>();
    }

    /// <summary>
    /// This and PaneDragEndedEventArgs hold nothing. Infragistics raises its drag events as the
    /// user drags a pane, but this stub never raises them.
    /// </summary>
    public class PaneDragStartingEventArgs : RoutedEventArgs
    {
    }

    public class PaneDragEndedEventArgs : RoutedEventArgs
    {
    }

    public class PaneToolWindowEventArgs : RoutedEventArgs
    {
        public PaneToolWindowEventArgs(RoutedEvent routedEvent, object source, PaneToolWindow window)
            : base(routedEvent, source)
        {
            Window = window;
        }

        public PaneToolWindow Window { get; }
    }

    public class InitializePaneContentEventArgs : RoutedEventArgs
    {
        public InitializePaneContentEventArgs(RoutedEvent routedEvent, object source, ContentPane newPane)
            : base(routedEvent, source)
        {
            NewPane = newPane;
        }

        // The handler may put another pane here; that pane then takes the saved place.
        public ContentPane NewPane { get; set; }
    }
}
