// Stand-in for Infragistics WPF, which no registry serves: the dock manager's locations, close actions, navigation orders and pane commands.
using System.Windows.Input;

namespace Infragistics.Windows.DockManager
{
    /// <summary>
    /// Unlike Infragistics, whose PaneLocation also has DockedRight, this stub has no location for
    /// a pane docked on the right.
    /// </summary>
    public enum PaneLocation
    {
        Unknown,
        DockedLeft,
        Document,
        Floating,
        FloatingOnly,
        DockedTop,
        DockedBottom,
    }

    public enum InitialPaneLocation
    {
        DockedLeft,
        FloatingOnly,
        DockedTop,
        DockedBottom,
    }

    public enum PaneCloseAction
    {
        CollapsePane,
        RemovePane,
        RemovePaneFromLayout,
    }

    /// <summary>
    /// Infragistics also has VisibleOrder; this stub offers only activation order.
    /// </summary>
    public enum PaneNavigationOrder
    {
        ActivationOrder,
    }

    public static class ContentPaneCommands
    {
        public static readonly RoutedCommand ActivatePane = Create("ActivatePane");
        public static readonly RoutedCommand ChangeToDockable = Create("ChangeToDockable");
        public static readonly RoutedCommand ChangeToDocument = Create("ChangeToDocument");
        public static readonly RoutedCommand ChangeToFloatingOnly = Create("ChangeToFloatingOnly");
        public static readonly RoutedCommand Close = Create("Close");
        public static readonly RoutedCommand CloseAllButThis = Create("CloseAllButThis");
        public static readonly RoutedCommand MoveToNewHorizontalGroup = Create("MoveToNewHorizontalGroup");
        public static readonly RoutedCommand MoveToNewVerticalGroup = Create("MoveToNewVerticalGroup");
        public static readonly RoutedCommand MoveToNextGroup = Create("MoveToNextGroup");
        public static readonly RoutedCommand MoveToPreviousGroup = Create("MoveToPreviousGroup");
        public static readonly RoutedCommand ToggleDockedState = Create("ToggleDockedState");

        internal static readonly RoutedCommand[] All =
        {
            ActivatePane, ChangeToDockable, ChangeToDocument, ChangeToFloatingOnly, Close, CloseAllButThis,
            MoveToNewHorizontalGroup, MoveToNewVerticalGroup, MoveToNextGroup, MoveToPreviousGroup, ToggleDockedState,
        };

        private static RoutedCommand Create(string name)
        {
            return new RoutedCommand(name, typeof(ContentPaneCommands));
        }
    }

    public static class DockManagerCommands
    {
        public static readonly RoutedCommand ShowPaneNavigator = new RoutedCommand("ShowPaneNavigator", typeof(DockManagerCommands));
    }
}
