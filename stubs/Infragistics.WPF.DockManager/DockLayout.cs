// Stand-in for Infragistics WPF, which no registry serves: walks, searches and rearranges the tree of a dock layout, and collapses its containers while all their panes are collapsed; the document area the program declares stays when it empties.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DockManager
{
    internal static class DockLayout
    {
        public static XamDockManager ManagerOf(DependencyObject element)
        {
            for (var p = element; p != null; p = LogicalTreeHelper.GetParent(p))
                if (p is XamDockManager manager)
                    return manager;
            return null;
        }

        // The outermost split pane above the element, the one the dock manager holds.
        public static SplitPane RootOf(FrameworkElement element)
        {
            SplitPane root = null;
            for (var p = element; p != null && !(p is XamDockManager) && !(p is DocumentContentHost); p = p.Parent as FrameworkElement)
                if (p is SplitPane split)
                    root = split;
            return root;
        }

        public static PaneLocation LocationOf(FrameworkElement element)
        {
            for (var p = element; p != null; p = p.Parent as FrameworkElement)
            {
                if (p is DocumentContentHost)
                    return PaneLocation.Document;
                if (p is SplitPane split && (split.Parent is XamDockManager || split.Parent is PaneToolWindow))
                    return XamDockManager.GetRootLocation(split);
            }
            return PaneLocation.Unknown;
        }

        // Docked and floating panes first, then the documents; depth first, in item order.
        public static IEnumerable<ContentPane> ContentPanes(XamDockManager manager)
        {
            return manager.Panes.SelectMany(ContentPanes).Concat(ContentPanes(manager.Content as DocumentContentHost));
        }

        public static IEnumerable<ContentPane> ContentPanes(FrameworkElement container)
        {
            return Descendants(container).OfType<ContentPane>();
        }

        public static IEnumerable<TabGroupPane> TabGroups(FrameworkElement container)
        {
            return Descendants(container).OfType<TabGroupPane>();
        }

        private static IEnumerable<FrameworkElement> Descendants(FrameworkElement container)
        {
            IEnumerable<FrameworkElement> children;
            if (container is DocumentContentHost host)
                children = host.Panes;
            else if (container is SplitPane split)
                children = split.Panes;
            else if (container is TabGroupPane group)
                children = group.Items.OfType<FrameworkElement>();
            else
                yield break;
            foreach (var child in children.ToList())
            {
                yield return child;
                foreach (var inner in Descendants(child))
                    yield return inner;
            }
        }

        // Takes the element out of its container; containers left empty go too, but for the
        // document area the program declares.
        public static void Detach(FrameworkElement element)
        {
            var parent = element.Parent;
            if (parent is TabGroupPane group)
                group.Items.Remove(element);
            else if (parent is SplitPane split)
                split.Panes.Remove(element);
            else if (parent is DocumentContentHost host)
                host.Panes.Remove((SplitPane)element);
            else if (parent is XamDockManager || parent is PaneToolWindow)
                ManagerOf(parent)?.Panes.Remove((SplitPane)element);
            if ((parent is TabGroupPane emptyGroup && emptyGroup.Items.Count == 0
                || parent is SplitPane emptySplit && emptySplit.Panes.Count == 0) && !IsDeclaredDocumentArea((FrameworkElement)parent))
                Detach((FrameworkElement)parent);
        }

        // A named split pane or tab group of the document host is one the program declared and
        // adds documents to itself; it stays there while empty (collapsed, see UpdateVisibility).
        public static bool IsDeclaredDocumentArea(FrameworkElement container)
        {
            return !string.IsNullOrEmpty(container.Name) && LocationOf(container) == PaneLocation.Document;
        }

        // A split pane or tab group shows while one of its panes does, up to the root, so a docked
        // root or floating window whose panes are all collapsed takes no room; a tab group whose
        // selected pane is collapsed selects a visible one.
        public static void UpdateVisibility(FrameworkElement container)
        {
            for (var c = container; c is SplitPane || c is TabGroupPane; c = c.Parent as FrameworkElement)
            {
                var panes = c is SplitPane split ? split.Panes : ((TabGroupPane)c).Items.OfType<FrameworkElement>();
                var visible = panes.FirstOrDefault(p => p.Visibility != Visibility.Collapsed);
                if (c is TabGroupPane group && visible != null && group.SelectedItem is UIElement selected && selected.Visibility == Visibility.Collapsed)
                    group.SelectedItem = visible;
                c.Visibility = visible != null ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public static void Add(FrameworkElement container, ContentPane pane)
        {
            if (container is TabGroupPane group)
            {
                group.Items.Add(pane);
                group.SelectedItem = pane;
            }
            else if (container is SplitPane split)
                split.Panes.Add(pane);
        }

        public static void Replace(ContentPane old, ContentPane pane)
        {
            if (old.Parent is TabGroupPane group)
            {
                int index = group.Items.IndexOf(old);
                group.Items.RemoveAt(index);
                group.Items.Insert(index, pane);
            }
            else if (old.Parent is SplitPane split)
                split.Panes[split.Panes.IndexOf(old)] = pane;
        }

        public static bool MoveToNewGroup(ContentPane pane, Orientation orientation)
        {
            if (!(pane.Parent is TabGroupPane group) || !(group.Parent is SplitPane split) || group.Items.Count < 2)
                return false;
            if (split.Panes.Count == 1)
                split.SplitterOrientation = orientation;
            var newGroup = new TabGroupPane();
            group.Items.Remove(pane);
            newGroup.Items.Add(pane);
            split.Panes.Insert(split.Panes.IndexOf(group) + 1, newGroup);
            newGroup.SelectedItem = pane;
            return true;
        }

        public static bool MoveToAdjacentGroup(ContentPane pane, XamDockManager manager, int step)
        {
            if (!(pane.Parent is TabGroupPane group))
                return false;
            var area = pane.PaneLocation == PaneLocation.Document ? (FrameworkElement)(manager.Content as DocumentContentHost) : RootOf(pane);
            var groups = TabGroups(area).ToList();
            int index = groups.IndexOf(group) + step;
            if (index < 0 || index >= groups.Count)
                return false;
            Detach(pane);
            Add(groups[index], pane);
            return true;
        }
    }
}
