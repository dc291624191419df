/*
 * Walks an Infragistics XamDockManager's pane tree to collect content panes, then builds floating,
 * tab-group, ordering and hit-test helpers on that flat list. Collection recurses through split
 * panes, tab groups and the document host, appending into one list passed by ref. The order is
 * depth-first: the manager's split panes first, then the document area. Floating setup reads
 * per-pane chart settings from the current profile of the global Config singleton. The header
 * helpers double underscores, the WPF access-key escape, so that literal underscores show.
 */
using Infragistics.Windows.DockManager;
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class DockManagerExtension
    {
        public static IList<ContentPane> GetContentPanes(this XamDockManager dockManager)
        {
            if (dockManager == null)
                throw new ArgumentNullException(nameof(dockManager));

            IList<ContentPane> result = new List<ContentPane>();

            foreach (SplitPane pane in dockManager.Panes)
            {
                if (pane == null)
                    continue;

                // Every nested overload appends into this same list, so each pane appears in the
                // order it is reached.
                GetContentPanes(pane, ref result);
            }

            // Document-area panes are collected after all of the manager's split panes, so they
            // come last in the result.
            if (dockManager.Content is DocumentContentHost)
                GetContentPanes(dockManager.Content as DocumentContentHost, ref result);

            return result;
        }

        public static void GetContentPanes(this SplitPane splitPane, ref IList<ContentPane> result)
        {
            if (splitPane == null)
                throw new ArgumentNullException(nameof(splitPane));

            foreach (var control in splitPane.Panes)
            {
                // A SplitPane is none of the types tested below, so for a SplitPane only the
                // recursion runs.
                if (control is SplitPane)
                    GetContentPanes(control as SplitPane, ref result);

                if (control is ContentPane)
                    result.Add(control as ContentPane);
                else if ((control is ContentPanePlaceholder) && (control as ContentPanePlaceholder).Pane != null)
                    continue;
                else if (control is TabGroupPane)
                    GetContentPanes(control as TabGroupPane, ref result);
            }
        }

        /// <summary>
        /// This overload is not an extension method, unlike the SplitPane overload, and it also
        /// rejects a null result list.
        /// </summary>
        public static void GetContentPanes(TabGroupPane tabGroupPane, ref IList<ContentPane> result)
        {
            if (tabGroupPane == null)
                throw new ArgumentNullException(nameof(tabGroupPane));

            if (result == null)
                throw new ArgumentNullException(nameof(result));

            foreach (var item in tabGroupPane.Items)
            {
                if (item is SplitPane)
                    GetContentPanes(item as SplitPane, ref result);

                if (item is ContentPane)
                    result.Add(item as ContentPane);
                else if ((item is ContentPanePlaceholder) && (item as ContentPanePlaceholder).Pane != null)
                    continue;
                else if (item is TabGroupPane)
                    GetContentPanes(item as TabGroupPane, ref result);
            }
        }

        /// <summary>
        /// Keeps each parent tab group once, ordered by its first content pane. A null manager
        /// throws from GetContentPanes.
        /// </summary>
        public static IList<TabGroupPane> GetTabGroupPanes(this XamDockManager dockManager)
        {
            IList<TabGroupPane> result = new List<TabGroupPane>();
            foreach (var pane in dockManager.GetContentPanes())
                if (pane.Parent is TabGroupPane && !result.Contains((TabGroupPane)pane.Parent))
                    result.Add((TabGroupPane)pane.Parent);
            return result;
        }

        public static void GetContentPanes(DocumentContentHost documentContentHost, ref IList<ContentPane> result)
        {
            if (documentContentHost == null)
                throw new ArgumentNullException(nameof(documentContentHost));

            if (result == null)
                throw new ArgumentNullException(nameof(result));

            foreach (var pane in documentContentHost.Panes)
            {
                if (pane != null)
                    GetContentPanes(pane, ref result);
            }
        }

        /// <summary>
        /// Counts both Floating and FloatingOnly locations as floating.
        /// </summary>
        public static IList<ContentPane> GetFloatingContentPanes(this XamDockManager dockManager)
        {
            if (dockManager == null)
                throw new ArgumentNullException(nameof(dockManager));

            List<ContentPane> result = new List<ContentPane>();
            foreach (var pane in dockManager.GetContentPanes())
            {
                if (pane.PaneLocation == PaneLocation.FloatingOnly || pane.PaneLocation == PaneLocation.Floating)
                    result.Add(pane);
            }
            return result;
        }

        /// <summary>
        /// Each pane uses restoreFromProfile = true, so a pane whose profile says docked is left as
        /// it is.
        /// </summary>
        public static void ToFloatingOnly(this IList<ContentPane> contentPanes)
        {
            foreach (var contentPane in contentPanes)
                SetFloatingParameters(contentPane);
        }

        public static void MoveToLastTab(this ContentPane contentPane)
        {
            if (contentPane.Parent is TabGroupPane tabGroup)
            {
                if (tabGroup.Items.Count > 1)
                {
                    // Activation happens before SelectedIndex is read, and the loop treats that
                    // index as this pane's position.
                    contentPane.ExecuteCommand(ContentPaneCommands.ActivatePane);
                    var selIndex = tabGroup.SelectedIndex;
                    // The loop makes Items.Count + 1 passes. Each pass where the tracked index is
                    // not the last moves the last tab to a new vertical group and back, then
                    // advances the index. For example, with 4 tabs and index 1, two passes act
                    // (1→2→3) and the rest do nothing.
                    for (int i = tabGroup.Items.Count; i >= 0; i--)
                    {
                        if (selIndex != tabGroup.Items.Count - 1)
                        {
                            if (tabGroup.Items[tabGroup.Items.Count - 1] is ContentPane contenPane)
                            {
                                contenPane.ExecuteCommand(ContentPaneCommands.MoveToNewVerticalGroup);
                                contenPane.ExecuteCommand(ContentPaneCommands.MoveToPreviousGroup);
                                selIndex++;
                            }
                        }
                    }
                }
            }
        }

        public static void MoveToPreviousTab(this ContentPane contentPane)
        {
            if (contentPane.Parent is TabGroupPane tabGroup)
            {
                if (tabGroup.Items.Count > 1)
                {
                    contentPane.Activate();
                    contentPane.ExecuteCommand(ContentPaneCommands.ActivatePane);

                    int initIndex = tabGroup.SelectedIndex;
                    int selIndex = initIndex;
                    int iterCount = selIndex;
                    // Count > 1 guarantees a neighbour exists: the tab before the selected one, or
                    // the second tab when the first is selected.
                    var nextPaneToActivate = selIndex > 0 ? tabGroup.Items[selIndex - 1] as ContentPane : tabGroup.Items[selIndex + 1] as ContentPane;
                    nextPaneToActivate?.Activate();
                    // The body runs at least once. After the first pass selIndex stays at
                    // initIndex - 1, and the number of passes is the larger of 1 and initIndex.
                    // For example, with initIndex 0 there is one pass, on item 0.
                    do
                    {
                        if (tabGroup.Items[selIndex] is ContentPane contenPane)
                        {
                            contenPane.ExecuteCommand(ContentPaneCommands.MoveToNewVerticalGroup);
                            contenPane.ExecuteCommand(ContentPaneCommands.MoveToPreviousGroup);
                        }
                        selIndex = initIndex - 1;
                        iterCount--;
                    }
                    while (iterCount > 0);
                }
            }
        }

        public static bool IsContentPaneFirst(this XamDockManager manager, ContentPane contentPane)
        {
            // "First" means first in the depth-first collection order, not on screen. An empty
            // pane list makes the indexer throw.
            if (manager.GetContentPanes()[0] == contentPane)
                return true;

            return false;
        }

        public static bool IsContentPaneLast(this XamDockManager manager, ContentPane contentPane)
        {
            var panes = manager.GetContentPanes();
            // With no panes, the index is -1 and the list indexer throws.
            if (panes[panes.Count - 1] == contentPane)
                return true;

            return false;
        }

        public static void SetFloatingParameters(this ContentPane pane, bool restoreFromProfile = true)
        {
            var profile = Config.Instance.Profile.Current;
            // Settings are looked up by pane.Name. With no entry, the pane is only switched to
            // floating-only, with no saved position or size.
            var chartProfile = profile.ChartsProfile[pane.Name];
            if (chartProfile != null)
            {
                // When restoreFromProfile is false, the pane floats even if the profile says
                // docked, but it still takes the saved location and size.
                if (chartProfile.IsFloating || !restoreFromProfile)
                {
                    pane.ExecuteCommand(ContentPaneCommands.ChangeToFloatingOnly);
                    // After the switch to floating-only, the parent SplitPane is the floating
                    // container that gets the location and size.
                    var parent = pane.Parent as SplitPane;
                    if (parent != null)
                    {
                        var location = chartProfile.FloatingPosition;
                        if (location.HasValue)
                            XamDockManager.SetFloatingLocation(parent, location);

                        var size = chartProfile.FloatingSize;
                        if (size.HasValue)
                            XamDockManager.SetFloatingSize(parent, size.Value);
                    }

                    if (chartProfile.IsMinimized)
                    {
                        // Minimizing acts on the enclosing PaneToolWindow, so it only takes effect
                        // when one is found above the pane.
                        var parentPaneToolWindow = pane.GetParentOfType<PaneToolWindow>();
                        if (parentPaneToolWindow != null)
                            Infragistics.Windows.Controls.ToolWindow.MinimizeCommand.Execute(null, parentPaneToolWindow);
                    }
                }
            }
            else pane.ExecuteCommand(ContentPaneCommands.ChangeToFloatingOnly);
        }

        public static void SetHeaderWithUnderscope(this ContentPane contentPane, string header)
        {
            try
            {
                // A null header throws inside the try and is ignored, which leaves the old header
                // unchanged.
                contentPane.Header = header.Replace("_", "__");
            }
            catch { }
        }

        public static string GetHeaderWithUnderscope(this ContentPane contentPane)
        {
            try
            {
                // Reverses the doubling, so "a_b" set through the setter reads back as "a_b". A
                // null header yields an empty string.
                return contentPane.Header.ToString().Replace("__", "_");
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Returns the first tab group, in GetTabGroupPanes order, whose on-screen rectangle holds
        /// pt, or null if none does. The pt value must be in the coordinate space that
        /// TranslatePoint with a null target yields.
        /// </summary>
        public static TabGroupPane GetTabPaneByPt(this XamDockManager dockingManager, System.Windows.Point pt)
        {
            foreach (var pane in dockingManager.GetTabGroupPanes())
            {
                var pos = pane.TranslatePoint(new System.Windows.Point(0, 0), null);
                var size = new System.Windows.Size(pane.ActualWidth, pane.ActualHeight);
                System.Windows.Rect rect = new System.Windows.Rect(pos, size);
                if (rect.Contains(pt))
                    return pane;
            }

            return null;
        }
    }
}
