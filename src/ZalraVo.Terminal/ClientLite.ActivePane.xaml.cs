/*
 * Handles the main window's docking area: routes symbol selections and double-clicks from the
 * market-watch panels and the orders grid to one shared menu handler, and decides which content
 * pane counts as the active chart. It also styles floating tool windows by the content they hold
 * and re-raises Ctrl+A/G/C on the grid of the selected bottom tab. Pane activation flows through
 * OnActivePaneChanged. That method records _lastActiveContentPane first, because the
 * ActiveChartPane getter reads that field. Pane commands go through ExecuteCommand, which wraps
 * each command in a chart-layout restore/save and a profile save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.ClockTable.Views;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.TnSDialog;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal
{
public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
{
    #region Drag and drop
        /// <summary>
        /// Accepts a drop only when the payload carries text, showing the copy cursor; anything
        /// else shows the no-drop cursor. Marking the event handled keeps the default drag handling
        /// from overriding the chosen effect.
        /// </summary>
        void MainDocumentHost_OnDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effects = DragDropEffects.Copy;
            else
                e.Effects = DragDropEffects.None;

            e.Handled = true;
        }


        void MainDocumentHost_OnDrop(object sender, DragEventArgs e)
        {
            // The drop point is taken relative to this window so the docking manager can find
            // which tab group lies under the cursor; the new chart is opened into that group.
            var point = e.GetPosition(this);
            var tabGroupPane = dockingManager.GetTabPaneByPt(point);
            var symbol = (string)e.Data.GetData(DataFormats.StringFormat);
            // The chart's reference time comes from the configured trading time kind, so the new
            // chart's clock matches the trading session settings.
            var now = Common.TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

            // Every drop opens a one-minute bar chart of the dropped symbol with NTFS history
            // storage; only the symbol, time and target tab group vary between drops.
            OpenNewNumberedBarsChartPage(symbol, now, true, BarPeriod.M1, 
                false, "", HistoryStorageType.Ntfs, tabGroupPane, null);

            e.Handled = true;
        }
    #endregion

    #region Symbols grid

        /// <summary>
        /// Looks the symbol up by its unique name in the controller's symbol storage, then builds
        /// tooltip rows from it together with the current account info and the latest trade session
        /// info.
        /// </summary>
        private List<ToolTipRow> GetSymbolToolTipRows(string uniqueSymbolName)
        {
            var symbol = _controller.GetSymbolsDataStorage()
                ?.Get(uniqueSymbolName, false);

            return symbol.SymbolToolTipRows(_controller.GetAccountInfo(),
                _controller.GetTradeSessionInfo().LatestSessionInfo,
                true, true, true);
        }

        /// <summary>
        /// The action performed on a double-click is not fixed here; it is read from the
        /// miscellaneous config each time, so a settings change applies to the next double-click.
        /// </summary>
        private void symbolsGrid_SymbolMouseDoubleClick(string symbolName)
        {
            OnMarketWatchAction(Config.Instance.MiscellaneousConfig.SymbolsDoubleClickAction, symbolName);
        }
    #endregion

    #region Docking Manager

        /// <summary>
        /// Symbol selection from the quotes group is ignored when the name is null or empty.
        /// </summary>
        void QuotesGroup_SymbolSelected(object sender, SymbolNameEventArgs e)
        {
            if (string.IsNullOrEmpty(e.SymbolName))
            {
                return;
            }

            // When the active pane holds a chart whose symbol is set, the trading state keeps the
            // chart's symbol instead of the clicked one. For example, with a chart of symbol X
            // active, clicking Y in a quotes panel leaves SelectedSymbol as X. All panels are
            // still moved to Y below.
            var cp = ActiveChartPane;
            if (cp?.Content is IToolBarControl)
            {
                var toolbarControl = cp.Content as IToolBarControl;
                if (!string.IsNullOrEmpty(toolbarControl.UniqueSymbolName))
                {
                    Config.Instance.TradingState.SelectedSymbol = toolbarControl.UniqueSymbolName;
                }
            }
            else
            {
                Config.Instance.TradingState.SelectedSymbol = e.SymbolName;
            }

            // All five panels are synchronized to the clicked symbol regardless of which branch
            // set the trading state above.
            SelectSymbolForSymbolsGrid(e.SymbolName);
            SelectSymbolForGraph(e.SymbolName);
            SelectSymbolForHeatMap(e.SymbolName);
            SelectSymbolForOctPanels(e.SymbolName);
            SelectSymbolForPulsePanel(e.SymbolName);
        }

        /// <summary>
        /// Like the other panel double-clicks, the heat map reads its own configured action and
        /// hands it to OnMarketWatchAction.
        /// </summary>
        void heatMap_PanelMouseDoubleClick(string symbolName)
        {
            OnMarketWatchAction(Config.Instance.MiscellaneousConfig.HeatMapDoubleClickAction, symbolName);
        }

        void OctPanel_OnMouseDoubleClick(string symbolName)
        {
            OnMarketWatchAction(Config.Instance.MiscellaneousConfig.OctDoubleClickAction, symbolName);
        }
    #endregion

    #region Pulse

        void pulseTreeMap_SymbolMouseDoubleClick(string symbolName)
        {
            OnMarketWatchAction(Config.Instance.MiscellaneousConfig.PulseDoubleClickAction, symbolName);
        }

    #endregion

    #region History

        void OnHistoryTab_OnMouseDoubleClick(string symbolName)
        {
            OnMarketWatchAction(Config.Instance.MiscellaneousConfig.HistoryDoubleClickAction, symbolName);
        }
    #endregion

        /// <summary>
        /// Translates a configured market-watch action into the matching symbols-grid menu key, so
        /// panel double-clicks reuse the same code path as the grid's context menu. An action with
        /// no case here does nothing.
        /// </summary>
        void OnMarketWatchAction(MarketWatchAction action, string symbolName)
        {
            switch (action)
            {
                case MarketWatchAction.NewOrder:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.NEW_ORDER.ToString(), symbolName);
                    break;
                case MarketWatchAction.Chart:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.CHART.ToString(), symbolName);
                    break;
                case MarketWatchAction.TickChart:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.TICKS.ToString(), symbolName);
                    break;
                case MarketWatchAction.TnS:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.TNS.ToString(), symbolName);
                    break;
                case MarketWatchAction.QuotesAlert:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.Quotes_Alert.ToString(), symbolName);
                    break;
                case MarketWatchAction.SymbolProperties:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.SYMBOL_PROPERTIES.ToString(), symbolName);
                    break;
                case MarketWatchAction.AddSymbol:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.SYMBOL_ADD_TO_FAVORITES.ToString(), symbolName);
                    break;
            }
        }

        /// <summary>
        /// Symbol-level actions use the order's symbol unique name; if the order has no symbol, the
        /// name passed on is null. The last four actions work on the order itself. Close and
        /// reverse wrap the single order in a one-item list because those methods take batches.
        /// </summary>
        void OnOrdersGrid_MouseDoubleClick(TradeTabAction action, Order order)
        {
            switch (action)
            {
                case TradeTabAction.NewOrder:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.NEW_ORDER.ToString(), order.Symbol?.UniqueName);
                    break;
                case TradeTabAction.Chart:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.CHART.ToString(), order.Symbol?.UniqueName);
                    break;
                case TradeTabAction.TickChart:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.TICKS.ToString(), order.Symbol?.UniqueName);
                    break;
                case TradeTabAction.TnS:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.TNS.ToString(), order.Symbol?.UniqueName);
                    break;
                case TradeTabAction.QuotesAlert:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.Quotes_Alert.ToString(), order.Symbol?.UniqueName);
                    break;
                case TradeTabAction.SymbolProperties:
                    SymbolsGridMenuClicked(SymbolsGridMenuKeys.SYMBOL_PROPERTIES.ToString(), order.Symbol?.UniqueName);
                    break;
                case TradeTabAction.OrderStatusAlert:
                    CreateAlertByOrderStatus(order);
                    break;
                case TradeTabAction.ModifyOrCancelItem:
                    OnOrdersGrid_ModifyOrderPressedEvent(order);
                    break;
                case TradeTabAction.CloseOrCancelItem:
                    CloseOrders(new List<Order> { order });
                    break;
                case TradeTabAction.ReversePosition:
                    OnOrdersGrid_ReverseSelectedOrdersPressedEvent(new List<Order> { order });
                    break;
            }
        }

    #region TradeHistory

    #endregion TradeHistory

        #region Docking Manager

    #region ActiveContentPane

        #region ActiveContentPane_Property

        /// <summary>
        /// Chooses the pane treated as the current chart in this order: the last recorded active
        /// pane; then the docking manager's active pane, if its content is a toolbar control; then
        /// the document host's active document. If none of these exists, the first toolbar-control
        /// pane found is used. The result can be a pane whose content is not a chart, because
        /// _lastActiveContentPane records any active pane.
        /// </summary>
        private ContentPane ActiveChartPane
        {
            get
            {
                var retval = _lastActiveContentPane;

                if (dockingManager.ActivePane != null && dockingManager.ActivePane.Content is IToolBarControl)
                {
                    retval = dockingManager.ActivePane;
                }

                if (retval == null && mainDocumentHost.ActiveDocument != null)
                {
                    retval = mainDocumentHost.ActiveDocument;
                }

                // Reading this property has a side effect. For a docked pane it updates the
                // maximize button's text key to "tile" when the pane is maximized in the document
                // area and to "maximize" otherwise. Floating panes leave the key unchanged, and so
                // does the fallback search below.
                if (retval != null)
                {
                    if (retval.PaneLocation != PaneLocation.Floating)
                    {
                        ViewModel.DocumentMaximizeButtonStringKey =
                            IsPaneMaximizedInDocumentArea(retval)
                            ? "tile"
                            : "maximize";
                    }

                    return retval;
                }

                // Last resort: the first content pane whose content is a toolbar control, in the
                // order the docking manager enumerates them; null when there is none.
                var contentPanes = dockingManager.GetContentPanes();
                if (contentPanes != null)
                {
                    foreach (var contentPane in contentPanes)
                    {
                        if (contentPane.Content is IToolBarControl)
                        {
                            return contentPane;
                        }
                    }
                }
                return null;
            }
        }

        #endregion ActiveContentPane_Property

        #region ActiveBar

        /// <summary>
        /// Returns the active pane's content only when it is a bar chart control. It returns null
        /// for any other content, including non-chart panes that ActiveChartPane may return.
        /// </summary>
        private NevronStockPageControl ActiveBarChart
        {
            get
            {
                var contentPane = ActiveChartPane;

                var activeChart = contentPane?.Content as NevronStockPageControl;

                return activeChart;
            }
        }

        #endregion ActiveBar
    #endregion ActiveContentPane

    #region ToolWindow

        /// <summary>
        /// Runs when a pane is floated into its own tool window; the OS title bar is turned off so
        /// the window's style can draw its own chrome.
        /// </summary>
        private void MainDockingManager_OnToolWindowLoaded(object sender, PaneToolWindowEventArgs e)
        {
            e.Window.UseOSNonClientArea = false;
            if (e.Window.Pane != null
                && e.Window.Pane.Panes != null
                && e.Window.Pane.Panes.Count > 0)
            {
                // A floating window's first child can be a placeholder, a content pane or a tab
                // group. For a placeholder, the real content pane is taken from its Pane. For a
                // tab group, the selected tab decides the sizing and style.
                var placeHolder = e.Window.Pane.Panes[0] as ContentPanePlaceholder;

                ContentPane contentPane = null;
                TabGroupPane tabGroupPane = null;
                if (placeHolder == null)
                {
                    contentPane = e.Window.Pane.Panes[0] as ContentPane;
                    tabGroupPane = e.Window.Pane.Panes[0] as TabGroupPane;
                }
                else
                {
                    contentPane = placeHolder.Pane;
                }

                if (contentPane != null)
                {
                    if (contentPane.Content is ModifyOrderControl)
                    {
                        SetModifyOrderWindowStartupLocation(e.Window);
                    }
                    else if (contentPane.Content is NewOrderView)
                    {
                        // The floating order window is made one pixel narrower than the pane it
                        // came from. The width is left alone while ActualWidth is still 0, as it
                        // is for a pane that has not been laid out yet.
                        if (contentPane.ActualWidth > 0)
                        {
                            e.Window.Width = contentPane.ActualWidth - 1;
                        }
                    }
                    else if (contentPane.Content is ClockTableView)
                    {
                        SetClockTableWindowStartupLocation(e.Window);
                    }

                    ApplyToolWindowStyle(e.Window, contentPane);
                }
                else if(tabGroupPane != null)
                {
                    var cp = tabGroupPane.SelectedItem as ContentPane;
                    if(cp != null)
                    {
                        if (cp.Content is NewOrderView)
                        {
                            if (cp.ActualWidth > 0)
                                e.Window.Width = cp.ActualWidth - 1;
                        }

                        ApplyToolWindowStyle(e.Window, cp);
                    }
                }
            }

            // After styling the new window, every floating window of mainDockingManager is
            // restyled as well.
            ApplyMainDockingManagerToolWindowsStyles();

            // The icon is copied once the tool window is loaded, because Window.GetWindow needs
            // the element to be in a window tree. Windows stay without an icon if the main window
            // has none.
            e.Window.Loaded += (o, a) =>
            {
                var wndow = Window.GetWindow(o as DependencyObject);
                if (this.Icon != null)
                    wndow.Icon = Icon;
            };
        }

        /// <summary>
        /// Restores the modify-order dialog's saved size. The saved position is used only when both
        /// Left and Top are stored; if either is missing, the window is centered on its owner's
        /// screen.
        /// </summary>
        private void SetModifyOrderWindowStartupLocation(PaneToolWindow wnd)
        {
            wnd.Width = Config.Instance.Window.ModifyOrderDialogWidth;
            wnd.Height = Config.Instance.Window.ModifyOrderDialogHeight;
            wnd.MinWidth = WindowConfig.ModifyOrderDialogMintWidth;
            wnd.MinHeight = WindowConfig.ModifyOrderDialogMintHeight;
            if (!Config.Instance.Window.ModifyOrderDialogLeft.HasValue
                || !Config.Instance.Window.ModifyOrderDialogTop.HasValue)
            {
                wnd.WindowStartupLocation = ToolWindowStartupLocation.CenterOwnerScreen;
            }
            else
            {
                wnd.Left = Config.Instance.Window.ModifyOrderDialogLeft.Value;
                wnd.Top = Config.Instance.Window.ModifyOrderDialogTop.Value;
            }
        }

        /// <summary>
        /// Picks a tool-window style by the pane's content type or, for the fixed panels, by the
        /// pane's Name. The first matching branch wins, so a toolbar-control content always gets
        /// "myToolWindow" even if its pane name matches a later branch. Content that matches
        /// nothing keeps its current style. A resource key that is missing or not a Style sets the
        /// style to null, because of the "as" cast.
        /// </summary>
        private void ApplyToolWindowStyle(ToolWindow window, ContentPane cp)
        {
            if (window == null || cp == null)
                return;

            if (cp.Content is IToolBarControl)
            {
                window.Style = Application.Current.Resources["myToolWindow"] as Style;
            }
            else if (cp.Content is NewOrderView)
            {
                window.Style =
                    Application.Current.Resources["ModifyOrderToolWindow"] as Style;
            }
            else if (cp.Content is ModifyOrderControl)
            {
                window.Style =
                    Application.Current.Resources["ModifyOrderToolWindow"] as Style;
            }
            else if (cp.Content is TnSView)
            {
                window.Style =
                    Application.Current.Resources["TnSToolWindow"] as Style;
            }
            else if (cp.Name == "ContentPaneSymbols")
            {
                window.Style = Application.Current.Resources["symbolsToolWindow"] as Style;
            }
            else if (cp.Name == "ContentPanePulseTreeMap" || cp.Name == "ContentPaneOctPanels")
            {
                window.Style = Application.Current.Resources["QuotesToolWindow"] as Style;
            }
            else if (cp.Name == "ContentPaneHeatMap")
            {
                window.Style = Application.Current.Resources["HeatMapToolWindow"] as Style;
            }
            else if (cp.Name == "ContentPaneMarketWatchTicks")
            {
                window.Style = Application.Current.Resources["MarketWatchTicksToolWindow"] as Style;
            }
            else if (cp.Name == "ClockPanelContentPane")
            {
                window.Style = Application.Current.Resources["ClockPanelToolWindowStyle"] as Style;
            }
            else if (cp.Content is ClockTableView)
            {
                window.Style = Application.Current.Resources["clockTableToolWindow"] as Style;
            }
        }

        /// <summary>
        /// Resets each floating or floating-only pane's tool window to the default style, then
        /// applies the content-specific style. A window whose content matches no branch of
        /// ApplyToolWindowStyle ends up with the default style.
        /// </summary>
        private void ApplyMainDockingManagerToolWindowsStyles()
        {
            var contentPanes = mainDockingManager.GetContentPanes();

            foreach (var cp in contentPanes)
            {
                if (cp.PaneLocation == PaneLocation.Floating || cp.PaneLocation == PaneLocation.FloatingOnly)
                {
                    // Panes that are floating but not yet hosted in a PaneToolWindow are skipped.
                    var tw = cp.GetParentOfType<PaneToolWindow>();
                    if (tw != null)
                    {
                        tw.Style =
                            Application.Current.Resources["DefaultToolWindowStyle"] as Style;

                        if (tw.Pane != null
                            && tw.Pane.Panes != null
                            && tw.Pane.Panes.Count > 0)
                        {
                            // Finds the styling pane the same way as
                            // MainDockingManager_OnToolWindowLoaded: placeholder to its pane,
                            // otherwise the content pane or the tab group's selected tab.
                            var placeHolder = tw.Pane.Panes[0] as ContentPanePlaceholder;

                            ContentPane contentPane = null;
                            TabGroupPane tabGroupPane = null;
                            if (placeHolder == null)
                            {
                                contentPane = tw.Pane.Panes[0] as ContentPane;
                                tabGroupPane = tw.Pane.Panes[0] as TabGroupPane;
                            }
                            else
                            {
                                contentPane = placeHolder.Pane;
                            }

                            if (contentPane != null)
                            {
                                ApplyToolWindowStyle(tw, contentPane);
                            }
                            else if (tabGroupPane != null)
                            {
                                var activeContent = tabGroupPane.SelectedItem as ContentPane;
                                if (activeContent != null)
                                {
                                    ApplyToolWindowStyle(tw, activeContent);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restyles a floating tool window when activation moves between panes inside it;
        /// activating a docked pane does nothing here.
        /// </summary>
        private void MainDockingManager_OnActivePaneChanged(object sender, RoutedPropertyChangedEventArgs<ContentPane> e)
        {
            var cp = e.NewValue;

            if (cp != null)
            {
                if (cp.PaneLocation != PaneLocation.Floating
                    && cp.PaneLocation != PaneLocation.FloatingOnly)
                {
                    return;
                }

                var tw = cp.GetParentOfType<PaneToolWindow>();

                if (tw == null)
                {
                    return;
                }

                var prevCp = e.OldValue;

                // Only the symbols pane, the pulse tree map, the new-order view and time-and-sales
                // reset the window to the default style when they lose activation. Leaving any
                // other pane keeps its style unless ApplyToolWindowStyle overwrites it for the new
                // pane.
                if (prevCp != null)
                {
                    if (prevCp.Name == "ContentPaneSymbols")
                    {
                        tw.Style = Application.Current.Resources["DefaultToolWindowStyle"] as Style;
                    }
                    else if (prevCp.Name == "ContentPanePulseTreeMap")
                    {
                        tw.Style = Application.Current.Resources["DefaultToolWindowStyle"] as Style;
                    }
                    else if (prevCp.Content is NewOrderView)
                    {
                        tw.Style = Application.Current.Resources["DefaultToolWindowStyle"] as Style;
                    }
                    else if (prevCp.Content is TnSView)
                    {
                        tw.Style = Application.Current.Resources["DefaultToolWindowStyle"] as Style;
                    }
                }

                ApplyToolWindowStyle(tw, cp);
            }
        }

        #endregion ToolWindow

        #region ActivePaneChanged
        private void OnActivePaneChanged()
        {
            //Exclude the change of active window type because focus for ToolWindow get Main Window, but need set _lastActivePane
            if (dockingManager.ActivePane != null)
            {
                _lastActiveContentPane = dockingManager.ActivePane;
            }

            // These steps run after the field update above because SetSelectedSymbol reads
            // ActiveChartPane, which starts from _lastActiveContentPane.
            SetSelectedSymbol();
            SetToolbarControl();
            SetWindowTitle();
        }

        /// <summary>
        /// Updates the trading state's selected symbol from the active chart. The symbols grid
        /// selection is used only when no pane at all is found. A pane whose content is not a
        /// toolbar control, or whose symbol is null, leaves the selection as it was.
        /// </summary>
        private void SetSelectedSymbol()
        {
            var contentPane = ActiveChartPane;

            if (contentPane != null)
            {
                if (contentPane.Content is IToolBarControl toolbarControl
                    && toolbarControl.UniqueSymbolName != null)
                {
                    Config.Instance.TradingState.SelectedSymbol = toolbarControl.UniqueSymbolName;
                }
            }
            else
            {
                var selectedSymbol = SymbolsViewModel.SelectedSymbolItem?.Symbol?.UniqueName;

                if (!string.IsNullOrEmpty(selectedSymbol))
                {
                    Config.Instance.TradingState.SelectedSymbol = selectedSymbol;
                }
            }
        }

        /// <summary>
        /// Built on first access and reused afterwards, so bindings always get the same command
        /// instance.
        /// </summary>
        public DelegateCommand ActivePaneChangedCommand =>
            _activePaneChangedCommand
            ?? (_activePaneChangedCommand = new DelegateCommand(OnActivePaneChanged));
        #endregion

        /// <summary>
        /// Stores the chart's period in the current charts profile under the control's Name, which
        /// serves as the chart's key there. The controller is then told, with that name and the
        /// chart's title. A null control does nothing.
        /// </summary>
        private void UpdateChartPeriodInProfile(NevronStockPageControl control)
        {
            if (control == null)
                return;

            _profileManager.UpdateChartPeriod(CurrentChartsProfile, control.Name, control.GraphPeriod);

            _controller.ChartPeriodChanged(control.Name, control.Title);
        }

        /// <summary>
        /// Saves the chart's template properties into the current charts profile under the
        /// control's Name; a null control does nothing.
        /// </summary>
        void UpdateChartTemplateInProfile(NevronStockPageControl control)
        {
            if (control == null)
                return;

            _profileManager.UpdateChartTemplate(CurrentChartsProfile, control.Name,
                control.ChartProps);
        }

    /// <summary>
    /// Forwards Ctrl+A, Ctrl+G and Ctrl+C to the grid of whichever bottom tab is selected,
    /// re-raising the same event args on it. The modifier test is an equality, so Ctrl combined
    /// with Shift or Alt is not forwarded. Only the first selected tab in this chain gets the
    /// event.
    /// </summary>
    private void ToolBoxContentPane_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (Keyboard.Modifiers == ModifierKeys.Control)
        {
            if (e.Key == System.Windows.Input.Key.A || e.Key == System.Windows.Input.Key.G || e.Key == System.Windows.Input.Key.C)
            {
                if (tabItemTerminalTrade != null && tabItemTerminalTrade.IsSelected)
                {
                    if (ordersGrid != null)
                        ordersGrid.RaiseEvent(e);
                }
                else if (tabItemAssets != null && tabItemAssets.IsSelected)
                {
                    if (assets != null)
                        assets.RaiseEvent(e);
                }
                else if (tabItemTerminalHistory != null && tabItemTerminalHistory.IsSelected)
                {
                    if (tradeHistory != null)
                        tradeHistory.RaiseEvent(e);
                }
                else if (tabItemTerminalAssetsHistory != null && tabItemTerminalAssetsHistory.IsSelected)
                {
                    if (assetsHistory != null)
                        assetsHistory.RaiseEvent(e);
                }
                else if (tabItemTerminalTriggerHistory != null && tabItemTerminalTriggerHistory.IsSelected)
                {
                        if (triggerHistory != null)
                            triggerHistory.RaiseEvent(e);
                }
                else if (tabItemAlerts != null && tabItemAlerts.IsSelected)
                {
                    if (alertsGrid != null)
                        alertsGrid.RaiseEvent(e);
                }
                else if (tabItemAlgoServerAlerts != null && tabItemAlgoServerAlerts.IsSelected)
                {
                    if (algoAlertsGrid != null)
                        algoAlertsGrid.RaiseEvent(e);
                }
                else if (tabItemJournal != null && tabItemJournal.IsSelected)
                {
                    if (JournalGrid != null)
                        JournalGrid.RaiseEvent(e);
                }
                else if (tabItemIndicators != null && tabItemIndicators.IsSelected)
                {
                    if (IndicatorsGrid != null)
                        IndicatorsGrid.RaiseEvent(e);
                }
                else if (tabItemDebug != null && tabItemDebug.IsSelected)
                {
                    if (debug != null)
                        debug.RaiseEvent(e);
                }
            }
        }
    }

    private void DocumentCloseBtn_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        //! Closing of document change DockingManager.ActivePane to null in internal realisation 
        //! Therefore we use opportunities of own implementation ZalraVo Terminal for get current ContentPane
        var pane = GetContentPaneByDocumentTitleBtn(sender);
        if (pane != null)
        {
            // IsClosedByUser is set before the close command runs, so the chart's state already
            // shows a user close when closing starts.
            var toolbarControl = pane.Content as IToolBarControl;

            //if charts already open and this one already in open mode
            //before close chart we should mark it is closed by user
            if (toolbarControl != null)
                toolbarControl.IsClosedByUser = true;

            ExecuteCommand(pane, ContentPaneCommands.Close);
        }

        return;
    }

    /// <summary>
    /// Runs a pane command inside a layout round trip. Before the command, it captures the active
    /// pane and the floating panes and calls RestoreChartsLayout(null). After it, the charts layout
    /// is saved, the earlier active pane is reactivated (except for Close), floating parameters are
    /// reset on the captured panes, and the profile is saved. A null pane does nothing.
    /// </summary>
    public void ExecuteCommand(ContentPane contentPane, RoutedCommand command)
    {
        if (contentPane != null)
        {
            var activePane = dockingManager.ActivePane;

            // Captured before the command runs, so the panes reset below are those that floated
            // before it, even if the command changes which panes float.
            var floatingPanes = dockingManager.GetFloatingContentPanes();

            _profileManager.RestoreChartsLayout(null);

            contentPane.ExecuteCommand(command);

            _profileManager.SaveChartsLayout();

            if (activePane != null)
            {
                // After Close the earlier active pane may be the one just closed, so it is
                // reactivated only for other commands; both Activate and the ActivatePane command
                // are used to restore focus.
                if (command != ContentPaneCommands.Close)
                {
                    activePane.Activate();
                    activePane.ExecuteCommand(ContentPaneCommands.ActivatePane);
                }
            }

            foreach (var pane in floatingPanes)
                pane.SetFloatingParameters(false);

            _profileManager.SaveProfile();
        }
    }


    #endregion Docking Manager

    #region Middle Pane

    #region Bottom Panel


    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The handler is copied to a local first, so a subscriber removed between the null check and
    /// the call cannot cause a null invocation.
    /// </summary>
    protected void RaisePropertyChanged(String propertyName)
    {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
            handler(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion Bottom Panel
    #region Trading Tab Control

    /// <summary>
    /// SelectionChanged is a routed event that also bubbles up from lists and grids inside the
    /// tabs. Checking that the source is a TabControl keeps only real tab switches. The selected
    /// flags of the algo alerts, news and journal view models follow their tabs on every tab
    /// switch.
    /// </summary>
    private void TradingTabControlTerminal_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        //! selection changed implement for algoserverAlerts or news subscriptions
        if (e.Source is TabControl && _viewModel != null)
        {
            if (_viewModel.AlgoAlerts != null)
                _viewModel.AlgoAlerts.IsSelected = tabItemAlgoServerAlerts.IsSelected;
            if (_viewModel.News != null)
                _viewModel.News.IsSelected = tabItemNews.IsSelected;
            if (_viewModel.Journal != null)
                _viewModel.Journal.IsSelected = tabItemJournal.IsSelected;
            // Leaving the trade tab clears the orders grid's selection, so the grid has nothing
            // selected when the tab is shown again.
            if (e.RemovedItems.Count > 0 && e.RemovedItems[0] == tabItemTerminalTrade)
                ordersGrid.ClearSelection();

            // Each time the alerts tab is selected, the controller is asked for the alert service
            // state.
            if (tabItemAlerts.IsSelected)
                _controller.GetAlertServiceState(true);
        }
    }
    #endregion
    #endregion Middle Pane
}
}
