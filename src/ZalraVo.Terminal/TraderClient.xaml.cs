/*
 * Handles part of the main trading window: the chart-symbol context menu, detaching and re-docking
 * panes, full-screen toggling of the active chart, the symbols grid menu, alert creation, the
 * symbols grid column options, chart reset after reconnect, and the memory and traffic readouts.
 * Chart-symbol menu items carry a Tuple of symbol name and target ContentPane in Tag, and the
 * click handler forwards that symbol to the pane's content. Symbols grid actions arrive as string
 * keys and pass through one switch, which also needs a non-empty symbol name. Grid options flip a
 * flag in Config.Instance first and then copy the result into _symbolsViewModel. Each layout
 * change that floats a pane, and each maximize, calls _profileManager.SaveProfile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Alerts;
using ZalraVo.Terminal.PagesCollection.News;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Properties;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Update.Common;
using System.Diagnostics;
using Infragistics.Windows.DockManager;
using WinFormsApp = System.Windows.Forms.Application;
using DevExpress.Xpf.Core;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.News;
using System.Security.Policy;
using System.Windows.Media.Animation;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        #region Dynamic Charting Window Setting

        /// <summary>
        /// Detaches the click handler and drops each item's Tag before the items are cleared, so
        /// removed MenuItems no longer reference content panes or this window's handler. Entries
        /// that are not MenuItems, such as separators, are simply removed.
        /// </summary>
        private void ClearChartSymbolsContextMenu()
        {
            foreach (var item in _chartSymbolsContextMenu.Items)
            {
                if (item is MenuItem mi)
                {
                    mi.Click -= CharSymbolsMenuItemClick;
                    mi.Tag = null;
                }
            }

            _chartSymbolsContextMenu.Items.Clear();
        }

        /// <summary>
        /// Each cast that fails ends the handler with no action. Tag must hold a Tuple whose first
        /// item is the symbol name and whose second is the target pane, and that pane's content
        /// must implement IToolBarControl to receive the symbol through OnDropSymbol.
        /// </summary>
        private void CharSymbolsMenuItemClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
                return;
            var tag = menuItem.Tag as Tuple<string, ContentPane>;
            if (tag == null)
                return;
            var contentPane = tag.Item2;
            if (contentPane == null)
                return;
            var toolBarControl = contentPane.Content as IToolBarControl;
            if (toolBarControl == null)
                return;
            toolBarControl.OnDropSymbol(tag.Item1);
        }

        /// <summary>
        /// A title button's Tag holds either the pane itself or the TabGroupPane containing it. For
        /// a group, the currently selected tab is returned, or null if that tab is not a
        /// ContentPane. A sender that is not a Button also gives null.
        /// </summary>
        private ContentPane GetContentPaneByDocumentTitleBtn(object sender)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                var contentPane = btn.Tag as ContentPane;
                if (contentPane != null)
                    return contentPane;

                var tabGroup = btn.Tag as TabGroupPane;
                if (tabGroup != null)
                    return tabGroup.SelectedContent as ContentPane;
            }
            return null;
        }

        #endregion

        #region Ticket Pane

        private void OnViewModel_DetachPulsePane(ContentPane contentPane)
        {
            // Records the pane's current container in Tag before floating moves the pane out of
            // it.
            contentPane.Tag = contentPane.Parent;
            contentPane.ExecuteCommand(ContentPaneCommands.ChangeToFloatingOnly);
            contentPane.Activate();
            // After ChangeToFloatingOnly the pane sits inside a PaneToolWindow, which is found by
            // walking up the visual parents. If none is found, styling is skipped but the profile
            // is still saved.
            var detachShape =  contentPane.GetParentOfType<PaneToolWindow>();
            if (detachShape != null)
            {
                ApplyToolWindowStyle(detachShape, contentPane);
            }

            _profileManager.SaveProfile();
        }

        /// <summary>
        /// Same steps as the pulse pane detach, except that the floating window's size is cleared
        /// afterwards.
        /// </summary>
        private void ClockPanelOnDetachContentPane(ContentPane contentPane)
        {
            contentPane.Tag = contentPane.Parent;
            contentPane.ExecuteCommand(ContentPaneCommands.ChangeToFloatingOnly);
            contentPane.Activate();
            var detachShape = contentPane.GetParentOfType<PaneToolWindow>();
            if (detachShape != null)
            {
                ApplyToolWindowStyle(detachShape, contentPane);

                // NaN is WPF's auto size, so the floating window sizes itself to the clock content
                // instead of keeping a fixed width and height.
                detachShape.Width = double.NaN;
                detachShape.Height = double.NaN;
            }
            _profileManager.SaveProfile();
        }

        /// <summary>
        /// The pane is made dockable first. ToggleDockedState then switches it between floating and
        /// docked, so a pane floated by the detach handlers returns to the dock.
        /// </summary>
        public void AttachQuotesPane(ContentPane contentPane)
        {
            contentPane.ExecuteCommand(ContentPaneCommands.ChangeToDockable);
            contentPane.ExecuteCommand(ContentPaneCommands.ToggleDockedState);
        }

        #endregion Ticket Pane

        #region Escape and Full Screen

        /// <summary>
        /// Acts only when the active chart pane floats as pane, then SplitPane, then a maximized
        /// PaneToolWindow. In that case the attached windows are restored. Docked panes, and
        /// floating windows that are not maximized, are left alone.
        /// </summary>
        private void Escape_Click()
        {
            if (ActiveChartPane is ContentPane pane)
            {
                if (pane.PaneLocation == PaneLocation.Floating)
                {
                    if (pane.Parent is SplitPane hostSplitPane)
                    {
                        if (hostSplitPane.Parent is PaneToolWindow parentFloatingWindow)
                        {
                            if (parentFloatingWindow.WindowState == WindowState.Maximized)
                            {
                                OnRestoreAttachedWindowsCommand();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles full screen for the active chart pane. A floating, maximized window is restored,
        /// and a floating window of normal size is maximized. A docked pane is floated and
        /// maximized. A floating pane whose parents are not SplitPane then PaneToolWindow is
        /// ignored.
        /// </summary>
        private void FullScreen_Click(object sender, RoutedEventArgs e)
        {
            if (ActiveChartPane is ContentPane pane)
            {
                if (pane.PaneLocation == PaneLocation.Floating)
                {
                    if (pane.Parent is SplitPane hostSplitPane)
                    {
                        if (hostSplitPane.Parent is PaneToolWindow parentFloatingWindow)
                        {
                            if (parentFloatingWindow.WindowState == WindowState.Maximized)
                            {
                                OnRestoreAttachedWindowsCommand();
                            }
                            else
                            {
                                // The profile is saved before the window state changes, so the
                                // stored layout holds the un-maximized arrangement.
                                _profileManager.SaveProfile();
                                parentFloatingWindow.WindowState = WindowState.Maximized;
                            }
                        }
                    }
                }
                else
                {
                    // A docked pane is saved in its docked layout first and then floated straight
                    // into a maximized window.
                    _profileManager.SaveProfile();
                    FloatPaneAndSetWindowState(pane, WindowState.Maximized);
                }
            }
        }

        /// <summary>
        /// Treats the pane as filling the document host when its width differs by under 20 and its
        /// height by under 40. For example, a host of 1600x900 and a pane of 1590x870 differ by 10
        /// and 30, giving true, while a pane of 1500x900 differs by 100 in width, giving false. A
        /// null host or pane gives false.
        /// </summary>
        private bool IsPaneMaximizedInDocumentArea(ContentPane pane)
        {
            if (mainDocumentHost == null || pane == null) return false;
            return Math.Abs(mainDocumentHost.ActualWidth - pane.ActualWidth) < 20 &&
                Math.Abs(mainDocumentHost.ActualHeight - pane.ActualHeight) < 40;
        }
        #endregion Escape and Full Screen

        public TraderClientViewModel ViewModel
        {
            get { return _viewModel; }
        }

        #region SymbolsMenu

        /// <summary>
        /// Called when any menu item was clicked. Redirects action to propriate handler.
        /// </summary>
        /// <param name="param">Menu item type</param>
        private void OnSymbolsMenuClickedCommand(string param)
        {
            // Nothing happens while the symbol list is missing or empty.
            if (SymbolsViewModel == null || SymbolsViewModel.GetIsSymbolSourceEmpty()) return;

            if (SymbolsViewModel.SelectedSymbolItem == null)
            {
                // With no selected row, only the four list-wide actions go ahead, and they receive
                // the pseudo-name ALL in place of a symbol. Every other action needs a selected
                // row and is dropped here.
                if (param == "ALL_SYMBOLS_PROPERTIES" || param == "SYMBOL_HIDE_ALL" || param == "SYMBOL_SHOW_ALL" || param == "SYMBOL_RESET_TO_DEFAULT_LIST")
                    SymbolsGridMenuClicked(param, "ALL");
                return;
            }
            // A selected item whose Symbol is null yields a null name, and SymbolsGridMenuClicked
            // then returns without acting.
            SymbolsGridMenuClicked(param, SymbolsViewModel.SelectedSymbolItem.Symbol?.UniqueName);
        }

        #endregion

        #region Alerts, Economic

        public void CreateAlertBySymbolQuotes(string uniqueSymbolName)
        {
            // Like the other alert factories, this creates nothing unless the current login exists
            // and is valid.
            var loginInfo = _controller.GetCurrentLogin();
            if (loginInfo == null || !loginInfo.IsValid)
            {
                return;
            }
            // If the storage or the symbol is not found, the display name stays null, but the
            // alert editor still opens with the unique name.
            var symbolDetails = _controller.GetSymbolsDataStorage()?.Get(uniqueSymbolName);
            var model = AlertEditorViewModel.CreateDefaultModel();
            model.AlertType = AlertType.Quotes;
            model.UniqueSymbolName = uniqueSymbolName;
            model.DisplaySymbolName = symbolDetails?.DisplayName;

            CreateAlert(model);
        }

        private void CreateAlertByOrderStatus(Order order)
        {
            var loginInfo = _controller.GetCurrentLogin();
            if (loginInfo == null || !loginInfo.IsValid)
            {
                return;
            }

            // Order alerts default to the position-closed condition, which a stop loss meets, and
            // are marked local.
            var _model = AlertEditorViewModel.CreateDefaultModel();
            _model.AlertType = AlertType.OrderStatus;
            _model.OrderCondition = AlertOrderCondition.OrderPositionClosed;
            // The order is dereferenced directly, so callers must pass a non-null order.
            _model.OrderId = order.OrderId;
            _model.OrderSymbol = order.Symbol;
            _model.IsLocalAlert = true;
            CreateAlert(_model);

        }

        private void OnOpenFdsSettingsEvent()
        {
            // Opens the options dialog directly on the FDS subtab of the Plugins tab.
            DisplayOptionsDialog(SettingTabEnum.Plugins, SettingSubtabEnum.PluginFDS_Settings);
        }

        private void CreateEconomicCalendarEventsAlert(List<EconomicCalendarItem> itemsList)
        {
            var loginInfo = _controller.GetCurrentLogin();
            if (loginInfo == null || !loginInfo.IsValid)
            {
                return;
            }
            var model = AlertEditorViewModel.CreateDefaultModel();
            model.AlertType = AlertType.EconomicCalendarEvent;
            // Each item is passed through its Clone method and cast back before being stored on
            // the model. A null list leaves the model's events null.
            model.EconomicCalendarEvents = itemsList?.ConvertAll(item => (EconomicCalendarItem)item.Clone());
            model.IsLocalAlert = true;
            CreateAlert(model, true);
        }

        #endregion Alerts, Economic

        #region SymbolGrid

        /// <summary>
        /// Unknown keys fall through the switch and do nothing. Any empty or null name stops the
        /// method before dispatch, and that includes names meant for the list-wide actions.
        /// </summary>
        private void SymbolsGridMenuClicked(string clickType, string forUniqueSymbolName)
        {
            if (string.IsNullOrEmpty(forUniqueSymbolName)) return;
            // The current time is taken once, in the trade time kind from the trading config, and
            // is passed to the chart and tick openers as their reference time.
            DateTime now = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            switch (clickType)
            {
                case "ADVANCED_BOOK":
                    OpenAdvancedBookWindow(forUniqueSymbolName);
                    break;
                case "TICKS":
                    OpenNewTickChartPage(forUniqueSymbolName, now);
                    break;
                case "CHART":
                    OpenNewNumberedBarsChartPage(forUniqueSymbolName, now, true);
                    break;
                case "TNS":
                    OpenTnSDialog(forUniqueSymbolName);
                    break;
                case "Quotes_Alert":
                    CreateAlertBySymbolQuotes(forUniqueSymbolName);
                    break;
                case "SYMBOL_PROPERTIES":
                    OpenSymbolPropertiesDialog(forUniqueSymbolName);
                    break;
                // For this key the name is the pseudo-name ALL sent by OnSymbolsMenuClickedCommand
                // when no row is selected.
                case "ALL_SYMBOLS_PROPERTIES":
                    OpenAllSymbolsPropertiesDialog(forUniqueSymbolName);
                    break;
                case "NEW_ORDER":
                    CreateNewOrder(forUniqueSymbolName);
                    break;
                // Strategies reuse the new-order path, with the extra flag set to true.
                case "STRATEGIES":
                    CreateNewOrder(forUniqueSymbolName, true);
                    break;
                case "SYMBOL_ADD_TO_FAVORITES":
                    AddSymbolToFavorites(forUniqueSymbolName);
                    break;
                case "SYMBOL_HIDE":
                    SymbolsViewModel.HideSymbol(forUniqueSymbolName);
                    break;
                // The list-wide actions ignore the symbol argument.
                case "SYMBOL_HIDE_ALL":
                    HideAllSymbols();
                    break;
                case "SYMBOL_SHOW_ALL":
                    ShowAllSymbols();
                    break;
                case "SYMBOL_RESET_TO_DEFAULT_LIST":
                    ResetToDefaultSymbols();
                    break;
                case "OPEN_SYMBOLS":
                    OpenSymbols();
                    break;
                case "SAVE_SYMBOLS":
                    SaveSymbols();
                    break;
            }
        }


        private void OpenSymbols()
        { }

        private void SaveSymbols()
        { }

        /// <summary>
        /// Each column toggle follows the same pattern. The IsVisible flag is flipped on the
        /// configured column, and the view model then receives the flag's new value, so Config and
        /// grid stay in step. If Columns is not a QuotesSymbolsColumns, nothing changes in either
        /// place.
        /// </summary>
        private void OnSymbolsTimeColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.Time.IsVisible = !column.Time.IsVisible;
            _symbolsViewModel.TimeColumnVisible = column.Time.IsVisible;
        }

        private void OnSymbolsSpreadColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.Spread.IsVisible = !column.Spread.IsVisible;
            _symbolsViewModel.SpreadColumnVisible = column.Spread.IsVisible;
        }

        private void OnSymbolsHighBidColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.HighBid.IsVisible = !column.HighBid.IsVisible;
            _symbolsViewModel.HighBidColumnVisible = column.HighBid.IsVisible;
        }

        private void OnSymbolsLowBidColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.LowBid.IsVisible = !column.LowBid.IsVisible;
            _symbolsViewModel.LowBidColumnVisible = column.LowBid.IsVisible;
        }

        private void OnSymbolsOpenBidColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.OpenBid.IsVisible = !column.OpenBid.IsVisible;
            _symbolsViewModel.OpenBidColumnVisible = column.OpenBid.IsVisible;
        }

        private void OnSymbolsCloseBidColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.CloseBid.IsVisible = !column.CloseBid.IsVisible;
            _symbolsViewModel.CloseBidColumnVisible = column.CloseBid.IsVisible;
        }

        private void OnSymbolsHighAskColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.HighAsk.IsVisible = !column.HighAsk.IsVisible;
            _symbolsViewModel.HighAskColumnVisible = column.HighAsk.IsVisible;
        }

        private void OnSymbolsLowAskColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.LowAsk.IsVisible = !column.LowAsk.IsVisible;
            _symbolsViewModel.LowAskColumnVisible = column.LowAsk.IsVisible;
        }

        private void OnSymbolsOpenAskColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.OpenAsk.IsVisible = !column.OpenAsk.IsVisible;
            _symbolsViewModel.OpenAskColumnVisible = column.OpenAsk.IsVisible;
        }

        private void OnSymbolsCloseAskColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.CloseAsk.IsVisible = !column.CloseAsk.IsVisible;
            _symbolsViewModel.CloseAskColumnVisible = column.CloseAsk.IsVisible;
        }

        private void OnSymbolsChangeBidColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.ChangeBid.IsVisible = !column.ChangeBid.IsVisible;
            _symbolsViewModel.ChangeBidColumnVisible = column.ChangeBid.IsVisible;
        }

        /// <summary>
        /// The config column BidVolume backs the view model's TotalBidVolumeColumnVisible. The ask
        /// toggle below pairs AskVolume with TotalAskVolumeColumnVisible in the same way.
        /// </summary>
        private void OnSymbolsTotalBidVolumeColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.BidVolume.IsVisible = !column.BidVolume.IsVisible;
            _symbolsViewModel.TotalBidVolumeColumnVisible = column.BidVolume.IsVisible;
        }

        private void OnSymbolsTotalAskVolumeColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.AskVolume.IsVisible = !column.AskVolume.IsVisible;
            _symbolsViewModel.TotalAskVolumeColumnVisible = column.AskVolume.IsVisible;
        }

        private void OnSymbolsMarginCurrencyColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.MarginCurrency.IsVisible = !column.MarginCurrency.IsVisible;
            _symbolsViewModel.MarginCurrencyColumnVisible = column.MarginCurrency.IsVisible;
        }

        private void OnSymbolsProfitCurrencyColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.ProfitCurrency.IsVisible = !column.ProfitCurrency.IsVisible;
            _symbolsViewModel.ProfitCurrencyColumnVisible = column.ProfitCurrency.IsVisible;
        }

        private void OnSymbolsSentimentIndicatorColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.SentimentIndicator.IsVisible = !column.SentimentIndicator.IsVisible;
            _symbolsViewModel.SentimentIndicatorColumnVisible = column.SentimentIndicator.IsVisible;
        }

        /// <summary>
        /// The Last columns are toggled in the same way as the bid and ask columns, each with its
        /// own config entry and view model property.
        /// </summary>
        private void OnSymbolsLastTimeColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.LastTime.IsVisible = !column.LastTime.IsVisible;
            _symbolsViewModel.LastTimeColumnVisible = column.LastTime.IsVisible;
        }

        private void OnSymbolsLastPriceColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.LastPrice.IsVisible = !column.LastPrice.IsVisible;
            _symbolsViewModel.LastPriceColumnVisible = column.LastPrice.IsVisible;
        }

        private void OnSymbolsLastVolumeColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.LastVolume.IsVisible = !column.LastVolume.IsVisible;
            _symbolsViewModel.LastVolumeColumnVisible = column.LastVolume.IsVisible;
        }

        private void OnSymbolsHighLastPriceColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.HighLastPrice.IsVisible = !column.HighLastPrice.IsVisible;
            _symbolsViewModel.HighLastPriceColumnVisible = column.HighLastPrice.IsVisible;
        }

        private void OnSymbolsLowLastPriceColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.LowLastPrice.IsVisible = !column.LowLastPrice.IsVisible;
            _symbolsViewModel.LowLastPriceColumnVisible = column.LowLastPrice.IsVisible;
        }

        private void OnSymbolsDailyVolumeColumnVisibleCommand()
        {
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column == null) return;
            column.DailyVolume.IsVisible = !column.DailyVolume.IsVisible;
            _symbolsViewModel.DailyVolumeColumnVisible = column.DailyVolume.IsVisible;
        }

        private void OnSymbolsAutoArrangeCommand()
        {
            // The new value is computed once and written to both Config and the view model. This
            // flag changes even when the column set cannot be cast and widths are not
            // recalculated.
            var val = !Config.Instance.Quotes.Symbols.AutoArrange;
            Config.Instance.Quotes.Symbols.AutoArrange = val;
            _symbolsViewModel.AutoArrangeColumns = val;
            var column = Config.Instance.Quotes.Symbols.Columns as QuotesSymbolsColumns;
            if (column != null)
                _symbolsViewModel.SetColumnWidths(column, val);
        }

        private void OnSymbolsGridLinesCommand()
        {
            // The flag is flipped in Config, and the view model then reads it back from there.
            Config.Instance.Quotes.Symbols.GridLines = !Config.Instance.Quotes.Symbols.GridLines;
            _symbolsViewModel.GridLinesVisible = Config.Instance.Quotes.Symbols.GridLines;
        }

        #endregion SymbolGrid

        /// <summary>
        /// Runs only while _isReloadChartsIfLogon is set. It clears the chart-symbol menu, clears
        /// the source of every pane whose content is an IToolBarControl, and refreshes every pane's
        /// title and language with false as the second argument.
        /// </summary>
        private void ClearChartsSourceIfReconnect()
        {
            if (!_isReloadChartsIfLogon)
                return;
            var storage = _controller.GetSymbolsDataStorage();
            ClearChartSymbolsContextMenu();
            var listContentPanes = dockingManager.GetContentPanes();
            if (listContentPanes != null)
            {
                for (int i = 0; i < listContentPanes.Count; i++)
                {
                    var contentPane = listContentPanes[i];
                    var toolbarControl = contentPane.Content as IToolBarControl;
                    // Panes whose content is not an IToolBarControl skip the source clear but
                    // still get their titles refreshed.
                    toolbarControl?.ClearSource();
                    UpdateDocumentTitleAndLanguage(contentPane, false);
                }
            }
            // Resetting the flag makes later calls return at once until something sets it again.
            _isReloadChartsIfLogon = false;
        }

        private void OnUpdateMemoryUsage(object sender, EventArgs e)
        {
            // Divides by 1024 up to three times while the value stays above 1024, moving through
            // the units b, K, M and G. For example, 3221225472 bytes becomes 3145728 K, then 3072
            // M, then 3, formatted as 3.00G. Exactly 1024 bytes is not above 1024 and prints as
            // 1024.00b. Anything past 1024 G stays in G.
            Func<long, string> convertBytesToReadableFormat = (size) =>
            {
                var label = new[] { "b", "K", "M", "G" };
                var pos = 0;
                var readable = (double)size;

                if (readable > 1024)
                {
                    readable /= 1024;
                    ++pos;
                    if (readable > 1024)
                    {
                        readable /= 1024;
                        ++pos;
                        if (readable > 1024)
                        {
                            readable /= 1024;
                            ++pos;
                        }
                    }
                }

                // Two decimal places are used, with the current culture's decimal separator.
                return string.Format("{0:0.00}{1}", readable, label[pos]);
            };

            // Reads four memory counters of the current process and shows them on one status line,
            // each in the readable form above.
            Process proc = Process.GetCurrentProcess();
            string ws = convertBytesToReadableFormat(proc.WorkingSet64);
            string privMem = convertBytesToReadableFormat(proc.PrivateMemorySize64);
            string pagedMem = convertBytesToReadableFormat(proc.PagedMemorySize64);
            string vmem = convertBytesToReadableFormat(proc.VirtualMemorySize64);

            textMemoryUsage.Text = $"Physical = {ws}, Private = {privMem}, Paged = {pagedMem}, Virtual = {vmem}";
        }

        /// <summary>
        /// Copies the received and sent byte counts from the controller's traffic event into the
        /// connection status control.
        /// </summary>
        void OnController_NotifyTraffic(object sender, TrafficUpdatedEventArgs e)
        {
            connectionStatusControl.IncomingTraffic = e.ReceivedBytes;
            connectionStatusControl.OutgoingTraffic = e.SentBytes;
        }
    }
}
