/*
 * Backs a WPF resource dictionary whose templates raise click events for tool-window and pane
 * buttons, and forwards each click to a ClientLite taken from the button's DataContext. Many
 * handlers also read the button's Tag as the hosting PaneToolWindow, find the first ContentPane
 * inside its SplitPane and pass that pane, or the unique name of its symbol, to ClientLite. A
 * handler does nothing when the sender, context, Tag or pane is missing or has the wrong type. The
 * maximize and restore handlers change the tool window's state directly instead of going through
 * ClientLite.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.TnSDialog.Converters;

namespace WpfApplication1
{
    /// <summary>
    /// Partial class for styles
    /// </summary>
    public partial class PrimitivesGeneric : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the XAML, which defines the styles and connects the handlers
        /// below, so it must run before the dictionary is used.
        /// </summary>
        public PrimitivesGeneric()
        {
            InitializeComponent();
        }

        private void ToolWindowCloseButton_Click(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not a ClientLite, the click is ignored; sender and event args
            // are passed on unchanged.
            var context = (sender as Button)?.DataContext as ClientLite;
            context?.CloseContentPane(sender, e);
        }

        private void ToolWindowAttachButton_Click(object sender, RoutedEventArgs e)
        {
            var context = (sender as Button)?.DataContext as ClientLite;
            context?.AttachContentPane(sender, e);
        }

        private void ButtonSettings_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var context = button.DataContext as ClientLite;
                context?.NewOrderOnOpenSettings();
            }
        }

        /// <summary>
        /// Looks up the time and sales view model for the enclosing tool window and flips
        /// IsMyTrades, rather than copying the toggle button's own IsChecked value.
        /// </summary>
        private void ButtonMyTrades_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is ToggleButton button)
            {
                var parent = button.GetParentOfType<PaneToolWindow>();
                var viewModel = TnsToolWindowToIsMyTradeConverter.GetTnsViewModelByPaneToolWindow(parent);
                if (viewModel != null)
                    viewModel.IsMyTrades = !viewModel.IsMyTrades;
            }
        }

        private void ButtonCreateAlert_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var context = button.DataContext as ClientLite;
                // The template must bind Tag to the PaneToolWindow, because the handler finds the
                // window through Tag and not through the visual tree.
                var parent = button.Tag as PaneToolWindow;
                if (parent?.Content is SplitPane pane)
                {
                    // The list is passed by ref, so GetContentPanes can fill it or replace it,
                    // which is why it is checked for null below.
                    IList<ContentPane> panes = new List<ContentPane>();
                    pane.GetContentPanes(ref panes);

                    // Only the first content pane counts, so a window holding a quotes pane
                    // followed by a chart pane uses the quotes pane's symbol. A missing Symbol
                    // sends a null name.
                    if (context != null && panes != null && panes.Count > 0 &&
                        panes[0] is ISymbolName symbolName)
                        context.CreateAlertBySymbolQuotes(symbolName.Symbol?.UniqueName);
                }
            }
        }

        private void ButtonOpenStockChart_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var context = button.DataContext as ClientLite;
                var parent = button.Tag as PaneToolWindow;
                if (parent?.Content is SplitPane pane)
                {
                    IList<ContentPane> panes = new List<ContentPane>();
                    pane.GetContentPanes(ref panes);

                    // Uses the same lookup as the alert button, and only the first pane's symbol
                    // opens a chart.
                    if (context != null && panes != null && panes.Count > 0 &&
                        panes[0] is ISymbolName symbolName)
                        context.OpenStockChartBySymbol(symbolName.Symbol?.UniqueName);
                }
            }
        }

        private void ButtonOpenTNS_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var context = button.DataContext as ClientLite;
                var parent = button.Tag as PaneToolWindow;
                if (parent?.Content is SplitPane pane)
                {
                    IList<ContentPane> panes = new List<ContentPane>();
                    pane.GetContentPanes(ref panes);

                    // Uses the same lookup again, and the first pane's symbol name opens time and
                    // sales.
                    if (context != null && panes != null && panes.Count > 0 &&
                        panes[0] is ISymbolName symbolName)
                        context.OpenTNSBySymbol(symbolName.Symbol?.UniqueName);
                }
            }
        }

        private void ButtonAttachContentPane_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var parent = button.Tag as PaneToolWindow;
                // Takes the first ContentPane found in the window's visual tree, not the
                // SplitPane's pane list that the symbol handlers use.
                var content = parent?.GetFirstVisualChild<ContentPane>();
                var context = button.DataContext as ClientLite;
                if (content != null && context != null)
                {
                    context.AttachQuotesPane(content);
                }
            }
        }

        private void ToolWindowSelectSymbolButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var parent = button.Tag as PaneToolWindow;
                if (parent?.Content is SplitPane pane)
                {
                    IList<ContentPane> panes = new List<ContentPane>();
                    pane.GetContentPanes(ref panes);


                    var context = button.DataContext as ClientLite;
                    if (context != null && panes != null && panes.Count > 0)
                    {
                        // Passes the first pane itself, with no ISymbolName check, so ClientLite
                        // receives whatever pane comes first.
                        context.ChartSelectSymbolsBtn_Click(panes[0]);
                    }
                }
            }
        }

        private void ButtonCloseContentPane_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var context = button.DataContext as ClientLite;
                // This button sits inside a MenuItem template, and the menu item's CommandTarget
                // names the pane to close. The close command runs through ClientLite instead of on
                // the pane directly.
                if (button.TemplatedParent is MenuItem menuItem && menuItem.CommandTarget is ContentPane contentPane && context != null)
                {
                    context.ExecuteCommand(contentPane, ContentPaneCommands.Close);
                }
            }
        }

        private void ButtonClockPanelSettings_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var context = button.DataContext as ClientLite;
                context?.ClockPanelOnOpenSettings();
            }
        }

        private void ButtonClockPanelAttachContentPane_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var parent = button.Tag as PaneToolWindow;
                var content = parent?.GetFirstVisualChild<ContentPane>();
                var context = button.DataContext as ClientLite;
                if (content != null && context != null)
                {
                    context.AttachQuotesPane(content);
                    // A NaN height is WPF's Auto, so once the pane is attached it sizes by layout
                    // instead of keeping a fixed height.
                    content.Height = double.NaN;
                }
            }
        }

        private void ClockTableMaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            // The maximize and restore handlers act only when Tag holds the PaneToolWindow;
            // otherwise nothing changes.
            if (sender is Button button && button.Tag is PaneToolWindow parent)
                parent.WindowState = WindowState.Maximized;
        }

        private void ClockTableRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button && button.Tag is PaneToolWindow parent)
                parent.WindowState = WindowState.Normal;
        }

    }
}
