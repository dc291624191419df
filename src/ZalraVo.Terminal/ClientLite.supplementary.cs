/*
 * Wires the main toolbar's buttons to chart and trading handlers, builds the theme and language
 * menus, sends symbol-visibility changes from the symbol search dialog on to the heat map, pulse
 * and one-click panel models, and runs one-click trading actions. All trading actions share one
 * gate: the configured one-click mode, combined with whether the click was single or double,
 * decides between acting directly, asking for confirmation after a disclaimer check, or doing
 * nothing. Any action that goes ahead passes CheckTraderAvailability first and is then handed to
 * _octManager. Messages from the one-click and multi-asset sell managers are shown in one popup on
 * the dispatcher, which stays open for a time taken from the trading config.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.ToolBar;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.Common;
using System.Windows.Threading;
using ZalraVo.Terminal.Misc.Extensions;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Application = System.Windows.Application;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Assets.ViewModels;
using System.Security.Principal;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using static ZalraVo.Terminal.Common.Constants;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.DataModel.Extensions;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.PieChart;
using ZalraVo.Terminal.PieChart.Views;
using ZalraVo.Terminal.PulseTreeMap.Views;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using DevExpress.Xpf.Printing.Preview;
using DevExpress.Xpf.Printing;
using Microsoft.Win32;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Properties;
using ZalraVo.Terminal.SymbolProperties;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.Misc.Helpers;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {

        #region SUPPLEMENTARY_METHODS_AND_PROPS

        /// <summary>
        /// Creates the periodicity controller from the controller's periodicities and binds its
        /// Items to the toolbar. It then listens for a periodicity selection and attaches the
        /// button handlers. It calls GetPeriodicities on _controller, so _controller must be set
        /// before this runs.
        /// </summary>
        private void InitializeToolBar()
        {
            _guiPeriodicityToolBarController = new PeriodicityToolBarController(
              mainToolBar.periodicityToolBar,
              _controller.GetPeriodicities());
            mainToolBar.periodicityToolBar.ItemsSource = _guiPeriodicityToolBarController.Items;
            _guiPeriodicityToolBarController.PeriodictySelectedEvent += new PeriodicityToolBarController.PeriodictySelectedHandler(ToolBarPeriodicityController_PeriodictySelectedEvent);
            SubscribeToToolBarEvents(mainToolBar);
        }
        /// <summary>
        /// Attaches each main toolbar event to its handler in this window.
        /// UnsubscribeOfToolBarEvents removes the same set. A handler added here must also be
        /// removed there, or the toolbar keeps calling this window after unsubscription.
        /// </summary>
        private void SubscribeToToolBarEvents(ZalraVo.Terminal.PagesCollection.ToolBar.ToolBarControl tb)
        {
            tb.BarChartButton_Click += new System.Windows.RoutedEventHandler(toolBarBarChartButton_Click);
            tb.CandleChartButton_Click += new System.Windows.RoutedEventHandler(toolBarCandleChartButton_Click);
            tb.LineChartButton_Click += new System.Windows.RoutedEventHandler(toolBarLineChartButton_Click);
            tb.AreaChartButton_Click += new System.Windows.RoutedEventHandler(toolBarAreaChartButton_Click);
            tb.PlusButton_Click += new System.Windows.RoutedEventHandler(toolBarPlusButton_Click);
            tb.MinusButton_Click += new System.Windows.RoutedEventHandler(toolBarMinusButton_Click);
            tb.AutoScrollButton_Checked += new System.Windows.RoutedEventHandler(toolBarAutoScrollButton_Checked);
            tb.ShiftChartFromRightButton_Click += new System.Windows.RoutedEventHandler(toolBarShiftChartFromRightButton_Click);
            tb.CursorButton_Click += new System.Windows.RoutedEventHandler(toolBarCursorButton_Click);
            tb.CrossHairButton_Click += new System.Windows.RoutedEventHandler(toolBarCrossHairButton_Click);
            tb.DepthOfMarket_Click += new System.Windows.RoutedEventHandler(DepthOfMarketClick);
            tb.NewOrder_Click += new System.Windows.RoutedEventHandler(MenuOrderNewOrder);
            tb.SelectIntervalButton_Click += new RoutedEventHandler(OnSelectIntervalButton_Click);
            tb.LocalQuoteHistoryButton_Click += new RoutedEventHandler(OnLocalQuoteHistoryButton_Click);
            tb.CloseButton_Click += new RoutedEventHandler(OnHideToolBar_Click);
            tb.OnSearchTextExecute += new System.Action<string>(OnSearchTextExecute);
            tb.OptionsButton_Click += new System.Windows.RoutedEventHandler(Menu_OptionsClick);
        }

        /// <summary>
        /// Hides the toolbar of the active chart pane. If there is no active pane, or its content
        /// does not implement IToolBarControl, the click does nothing.
        /// </summary>
        private void OnHideToolBar_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            var content = ActiveChartPane;
            if (content?.Content is PagesCollection.Shared.IToolBarControl c)
            {
                c.ToolBarVisible = false;
            }
        }

        /// <summary>
        /// Opens the symbols dialog modally, seeded with the search text. ShowDialog blocks until
        /// the dialog closes, so the visibility handler is attached only while the dialog is open.
        /// It is removed afterwards so the view model stops calling this window. The dialog itself
        /// stays referenced in _symbolsDlg.
        /// </summary>
        private void OnSearchTextExecute(string text)
        {
            ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog.SymbolsInfoViewModel symbolsInfoViewModel = new ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog.SymbolsInfoViewModel(_controller, text, null);
            symbolsInfoViewModel.UpdateSymbolProperties += SymbolsVisibilityUpdate;
            _symbolsDlg = new ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog.SymbolsInfoDialog(symbolsInfoViewModel, ViewModel.ShowMergerAndAcquisitionDetailsWindowModal) { Owner = this };
            _symbolsDlg.ShowDialog();
            symbolsInfoViewModel.UpdateSymbolProperties -= SymbolsVisibilityUpdate;
        }

        /// <summary>
        /// Applies the symbols chosen in the dialog to the main symbols view model first, because
        /// the follow-up step reads that model's favorites flag and visible list.
        /// </summary>
        private void SymbolsVisibilityUpdate(IEnumerable<string> symbols)
        {
            SymbolsViewModel.ChangeSymbolsVisibility(symbols);
            SymbolsVisibilityUpdateForAtherModules();
        }

        /// <summary>
        /// The favorites flag is copied to the heat map, one-click panel and pulse models before
        /// any of them gets new symbols. Each module then already knows whether the favorites group
        /// is active when UpdateSymbols arrives. All three receive the same list and the same
        /// fullUpdateRequired flag from a single GetVisibleSymbolsForOtherMarketWatchModules call.
        /// UpdateSymbols(false) then refreshes this window's own symbol list.
        /// </summary>
        private void SymbolsVisibilityUpdateForAtherModules()
        {
            HeatmapViewModel.IsFavoritesSymbolGroup = SymbolsViewModel.IsFavoritesSymbolGroup;
            OctPanelsViewModel.IsFavoritesSymbolGroup = SymbolsViewModel.IsFavoritesSymbolGroup;
            PulseViewModel.IsFavoritesSymbolGroup = SymbolsViewModel.IsFavoritesSymbolGroup;

            SymbolsGrid_ClearSearchBox();

            bool fullUpdateRequired;
            var visibleSymbolsForOtherModules = GetVisibleSymbolsForOtherMarketWatchModules(out fullUpdateRequired);
            HeatmapViewModel.UpdateSymbols(visibleSymbolsForOtherModules, fullUpdateRequired);
            PulseViewModel.UpdateSymbols(visibleSymbolsForOtherModules, fullUpdateRequired);
            OctPanelsViewModel.UpdateSymbols(visibleSymbolsForOtherModules, fullUpdateRequired);

            UpdateSymbols(false);
        }

        /// <summary>
        /// Mirrors SubscribeToToolBarEvents. Removing with freshly created delegates works because
        /// delegate equality compares target and method, so each line removes the handler added by
        /// the matching line there.
        /// </summary>
        private void UnsubscribeOfToolBarEvents(ZalraVo.Terminal.PagesCollection.ToolBar.ToolBarControl tb)
        {
            tb.BarChartButton_Click -= new System.Windows.RoutedEventHandler(toolBarBarChartButton_Click);
            tb.CandleChartButton_Click -= new System.Windows.RoutedEventHandler(toolBarCandleChartButton_Click);
            tb.LineChartButton_Click -= new System.Windows.RoutedEventHandler(toolBarLineChartButton_Click);
            tb.AreaChartButton_Click -= new System.Windows.RoutedEventHandler(toolBarAreaChartButton_Click);
            tb.PlusButton_Click -= new System.Windows.RoutedEventHandler(toolBarPlusButton_Click);
            tb.MinusButton_Click -= new System.Windows.RoutedEventHandler(toolBarMinusButton_Click);
            tb.AutoScrollButton_Checked -= new System.Windows.RoutedEventHandler(toolBarAutoScrollButton_Checked);
            tb.ShiftChartFromRightButton_Click -= new System.Windows.RoutedEventHandler(toolBarShiftChartFromRightButton_Click);
            tb.CursorButton_Click -= new System.Windows.RoutedEventHandler(toolBarCursorButton_Click);
            tb.CrossHairButton_Click -= new System.Windows.RoutedEventHandler(toolBarCrossHairButton_Click);
            tb.DepthOfMarket_Click -= new System.Windows.RoutedEventHandler(DepthOfMarketClick);
            tb.NewOrder_Click -= new System.Windows.RoutedEventHandler(MenuOrderNewOrder);
            tb.SelectIntervalButton_Click -= new RoutedEventHandler(OnSelectIntervalButton_Click);
            tb.LocalQuoteHistoryButton_Click -= new RoutedEventHandler(OnLocalQuoteHistoryButton_Click);
            tb.CloseButton_Click -= new RoutedEventHandler(OnHideToolBar_Click);
            tb.OnSearchTextExecute -= new System.Action<string>(OnSearchTextExecute);
            tb.OptionsButton_Click -= new System.Windows.RoutedEventHandler(Menu_OptionsClick);
        }

        /// <summary>
        /// Creates an empty collection on first read, so bindings and loops get a collection rather
        /// than null. InitializeTopMenu replaces it through the setter with the full theme list.
        /// </summary>
        public ObservableCollection<ThemeMenuItemViewModel> ThemeMenuItems
        {
            get
            {
                if (_themeMenuItems == null)
                {
                    _themeMenuItems = new ObservableCollection<ThemeMenuItemViewModel>();
                }

                return _themeMenuItems;
            }
            set
            {
                _themeMenuItems = value;
            }
        }

        /// <summary>
        /// The command is created once and cached. Its parameter is the theme menu item that was
        /// clicked.
        /// </summary>
        public ICommand SelectThemeCommand
        {
            get
            {
                if (_selectThemeCommand == null)
                {
                    _selectThemeCommand = new DelegateCommand<ThemeMenuItemViewModel>(OnSelectThemeCommand);
                }

                return _selectThemeCommand;
            }
        }

        /// <summary>
        /// Radio-style selection: clears IsSelected on every item, marks the chosen one, then asks
        /// the controller to switch to that theme by name. The parameter must not be null, because
        /// IsSelected is set on it directly.
        /// </summary>
        private void OnSelectThemeCommand(ThemeMenuItemViewModel themeMenuItem)
        {
            foreach (var tm in ThemeMenuItems)
            {
                tm.IsSelected = false;
            }

            themeMenuItem.IsSelected = true;

            _controller.SetNewTheme(themeMenuItem.ThemeName);
        }

        /// <summary>
        /// Reads true when the configured theme name is "generic". The setter acts only when the
        /// value changes. True selects the item named "generic". False selects the first item, in
        /// menu order, whose name is not "generic". For items named generic, A and B, setting false
        /// while generic is active selects A. If no item matches, nothing changes.
        /// </summary>
        public bool IsLightTheme
        {
            get
            {
                return Config.Instance.ThemeConfig.CurrentThemeName == "generic";
            }
            set
            {
                if (value != IsLightTheme)
                {
                    foreach (var tm in ThemeMenuItems)
                    {
                        if ((value && tm.ThemeName == "generic") || (!value && tm.ThemeName != "generic"))
                        {
                            OnSelectThemeCommand(tm);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created lazily like ThemeMenuItems, and refilled by InitializeTopMenu.
        /// </summary>
        public ObservableCollection<LanguageMenuItemViewModel> LanguageMenuItems
        {
            get
            {
                if (_languageMenuItems == null)
                {
                    _languageMenuItems = new ObservableCollection<LanguageMenuItemViewModel>();
                }

                return _languageMenuItems;
            }
            set
            {
                _languageMenuItems = value;
            }
        }

        /// <summary>
        /// The command is created once and cached. Its parameter is the language menu item that was
        /// clicked.
        /// </summary>
        public ICommand SelectLanguageCommand
        {
            get
            {
                if (_selectLanguageCommand == null)
                {
                    _selectLanguageCommand = new DelegateCommand<LanguageMenuItemViewModel>(OnSelectLanguageCommand);
                }

                return _selectLanguageCommand;
            }
        }

        /// <summary>
        /// Same radio-style pattern as the theme menu. Assigning _controller.Language is the step
        /// that requests the language change.
        /// </summary>
        private void OnSelectLanguageCommand(LanguageMenuItemViewModel languageMenuItem)
        {
            foreach (var lm in LanguageMenuItems)
            {
                lm.IsSelected = false;
            }

            languageMenuItem.IsSelected = true;

            _controller.Language = languageMenuItem.LanguageName;
        }

        /// <summary>
        /// Clears the language items first, so repeated calls do not add duplicates. It rebuilds
        /// them from _controller.LanguageItems and marks the entry whose key equals the current
        /// language. The theme list is replaced wholesale. The account menu entries are enabled
        /// according to the availability flags for each service.
        /// </summary>
        private void InitializeTopMenu()
        {
            LanguageMenuItems.Clear();
            foreach (var item in _controller.LanguageItems)
            {
                LanguageMenuItems.Add(
                    new LanguageMenuItemViewModel()
                    {
                        LanguageName = item.Key,
                        Culture = item.Value.Culture,
                        LanguageCode = item.Value.LanguageCode,
                        IsSelected = (_controller.Language == item.Key)
                    });
            }

            ThemeMenuItems = ThemeMenuItemViewModel.CreateCollection();

            menuOpenAnAccount.IsEnabled = IsRegistraionServiceAvailable;
            menuOpenLiveAccount.IsEnabled = IsLiveRegistraionServiceAvailable;
            menuOpenAccountManagementWizard.IsEnabled = IsAccountManagementWizardAvailable;
        }


        /// <summary>
        /// Re-titles each depth-of-market pane from its book's symbol display name. Panes whose
        /// content is not an AdvancedBook are skipped.
        /// </summary>
        private void SetDepthOfMarketTitles()
        {
            var dictionaries = GetDepthOfMarketList();

            foreach (var pane in dictionaries)
            {
                var book = pane.Content as ZalraVo.Terminal.AdvancedBook.AdvancedBook;
                if (book != null)
                {
                    pane.SetHeaderWithUnderscope(ZalraVo.Terminal.AdvancedBook.AdvancedBook.GetHeaderBySymbolName(book.Symbol.DisplayName));
                }
            }
        }

        /// <summary>
        /// Does nothing when no new-order pane exists.
        /// </summary>
        private void SetNewOrderTitle()
        {
            NewOrderContentPane?.UpdateLanguage();
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the tab's space in the layout. If the tab is hidden
        /// while it is selected, the selection moves to the first tab, so an invisible tab is never
        /// left showing.
        /// </summary>
        private void InitializeDebugTab(bool enable)
        {
            tabItemDebug.Visibility = enable ? Visibility.Visible : Visibility.Hidden;

            if (!enable && tabControlTerminal.SelectedItem == tabItemDebug)
                tabControlTerminal.SelectedIndex = 0;
        }
        #endregion

        #region TERMINAL_EVENTS

        /// <summary>
        /// Switches to the trade tab and filters the orders grid by the given assets. If the trade
        /// tab is not among the tab control's items, IndexOf returns -1 and no filter is applied
        /// either.
        /// </summary>
        private void OnAssets_ApplyFilterByAssetsEvent(IEnumerable<string> assets)
        {
            int indexNeededTab = tabControlTerminal.Items.IndexOf(tabItemTerminalTrade);
            if (indexNeededTab != -1)
            {
                tabControlTerminal.SelectedIndex = indexNeededTab;

                ordersGrid.ApplyFilterByCurrencies(assets);
            }
        }

        /// <summary>
        /// Shows a modal period dialog, pre-filled from the event args and given the current time
        /// in the session's time kind. When the user confirms, the chosen range and period are
        /// written back into e. ShowDialog returning false or null sets e.Cancel, telling the
        /// raiser that the user declined.
        /// </summary>
        private void tradeHistory_RequestHistoryPeriodEvent(object sender, Common.RequestHistoryPeriodEventArgs e)
        {
            var historyPeriod = new PagesCollection.HistoryPeriodDialog(Common.TimeCommon.Now(Config.CurrentSessionTimeKind)) { Owner = this };
            historyPeriod.FromDateTime = e.From;
            historyPeriod.ToDateTime = e.To;
            historyPeriod.Period = e.Period;
            historyPeriod.CustomDateEnabled = true;

            bool? newDlgRes = historyPeriod.ShowDialog();
            if (newDlgRes.HasValue && newDlgRes.Value)
            {
                e.From = historyPeriod.FromDateTime;
                e.To = historyPeriod.ToDateTime;
                e.Period = historyPeriod.Period;
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region ORDERS_GRID_NEW_ORDER_PRESSED
        /// <summary>
        /// The handler receives symbol then parameter, but SymbolsGridMenuClicked takes them in the
        /// opposite order.
        /// </summary>
        private void ordersGrid_NewOrderPressedEvent(string symbol, string parameter)
        {
            SymbolsGridMenuClicked(parameter, symbol);
        }
        #endregion

        #region ONE_CLICK_TRADING
        /// <summary>
        /// Passes the insufficient-funds flag through, so a one-click rejection for lack of funds
        /// can show the add-funds buttons.
        /// </summary>
        private void OctManagerOnOctOrderMessage(object sender, ZalraVo.Terminal.Common.OctMessageEventArgs e)
        {
            ShowOctPopupMessage(e.EventText, e.InsufficientFunds);
        }

        /// <summary>
        /// No insufficient-funds flag is passed, so messages from the multi-asset sell manager
        /// never show the add-funds buttons.
        /// </summary>
        private void SellMultipleAssetsManagerOnOrderMessage(object sender, ZalraVo.Terminal.Common.MessageEventArgs e)
        {
            ShowOctPopupMessage(e.EventText);
        }

        /// <summary>
        /// The work is queued with Dispatcher.BeginInvoke, so callers on any thread return at once
        /// and the popup is touched only on the UI thread. If a popup is already open, it is closed
        /// first, so the new text gets a fresh display period.
        /// </summary>
        private void ShowOctPopupMessage(string message, bool insufficientFunds = false)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                popupOctText.Text = message;

                if (popupOct.IsOpen)
                {
                    popupOct.Close();
                }

                // In double-click mode the popup is set to stay open, and nothing here resets
                // StaysOpen for the other modes.
                if (ZalraVo.Terminal.Settings.Configs.Config.OneClickTrading == OneClickTradingModes.doubleClickTrading)
                {
                    popupOct.StaysOpen = true;
                }

                // The add-funds buttons need both a funds shortfall and an enabled add-funds link.
                // Visibility is assigned only when it actually differs from the current state.
                var showAddFundsButtons = insufficientFunds && IsAddFundsLinkEnabled;
                if (showAddFundsButtons && popupOctAddFundsButtons.Visibility != Visibility.Visible)
                {
                    popupOctAddFundsButtons.Visibility = Visibility.Visible;
                }
                else if (!showAddFundsButtons && popupOctAddFundsButtons.Visibility == Visibility.Visible)
                {
                    popupOctAddFundsButtons.Visibility = Visibility.Collapsed;
                }

                // The popup stays 1.5 times longer when the buttons are shown, rounded with
                // Math.Round's default to-even rule. For example, 3333 ms becomes 4999.5 and
                // rounds to 5000 ms.
                var tradeNotificationDurationInMs = showAddFundsButtons
                      ? (int)Math.Round(1.5 * Config.Instance.Trading.TradeNotificationDurationInMs)
                      : Config.Instance.Trading.TradeNotificationDurationInMs;
                popupOct.Open(tradeNotificationDurationInMs);
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Closes the popup, then opens the funding site for the current login. Any exception from
        /// either step is discarded, so this click never raises an error to the caller.
        /// </summary>
        private void popupOctBtnAddFunds_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (popupOct.IsOpen)
                {
                    popupOct.Close();
                }

                ViewModel.OpenAccountFundingSite(_controller.GetCurrentLogin());
            }
            catch { }
        }

        /// <summary>
        /// Closes the popup only if it is open.
        /// </summary>
        private void popupOctBtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (popupOct.IsOpen)
            {
                popupOct.Close();
            }
        }

        /// <summary>
        /// Three states: null when there is no controller or no account info, otherwise whether the
        /// accounting type is Cash.
        /// </summary>
        private bool? IsCashAccount
        {
            get
            {
                var accountInfo = _controller?.GetAccountInfo();
                if (accountInfo == null)
                    return null;
                return accountInfo.AccountingType == AccountingType.Cash;
            }
        }

        /// <summary>
        /// Same three states as IsCashAccount, testing for Net. The reverse confirmation reads it
        /// with GetValueOrDefault, so an unknown account counts as not net.
        /// </summary>
        private bool? IsNetAccount
        {
            get
            {
                var accountInfo = _controller?.GetAccountInfo();
                if (accountInfo == null)
                    return null;
                return accountInfo.AccountingType == AccountingType.Net;
            }
        }

        /// <summary>
        /// Sends a market order for a one-click request and returns _octManager.NewOrderRequest's
        /// result. It returns null whenever nothing was sent: a disclaimer was due, the mode and
        /// click did not allow it, the user declined, or the trader check failed.
        /// </summary>
        private string OCT_NewOrderRequest(string uniqueSymbolName, bool isBuy, bool isDoubleClick, decimal volume, decimal price)
        {
            // In confirmation mode a pending disclaimer takes the place of the trade. The
            // disclaimer is shown and nothing is sent, even if the user has not yet been asked.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (NeedShowDisclaimer())
                {
                    ShowDisclaimer();
                    return null;
                }
            }

            var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName);
            // The incoming volume is in lot-quantity units. It is converted to lots, passing
            // through double, for the request definition.
            decimal volumeInLots = (decimal)symbol.LotQtyVolumeToLots((double)volume);

            var newOrderRequest = _octManager.DefineNewOrderRequest(uniqueSymbolName, isBuy ? OrderSide.Buy : OrderSide.Sell, volumeInLots);
            string message = string.Empty;

            // The confirmation text is built only in confirmation mode and stays empty otherwise.
            // Its second formatting argument is true only when IsDefaultSlippage is explicitly
            // false, because a null counts as default.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToOpenNewOrder1", null), newOrderRequest.ToOrder().ToLocalizedStringLong(null, !newOrderRequest.IsDefaultSlippage.GetValueOrDefault(true), true, true));
            }

            // Gate by mode and click kind. With one-click trading enabled, a single click goes
            // straight through. With double-click trading, a double click goes straight
            // through. A confirmation-mode click sends only if the user confirms. Any other mode
            // and click pair returns null.
            if (Config.OneClickTrading != OneClickTradingModes.oneClickTrading || isDoubleClick)
            {
                if (!(Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDoubleClick))
                {
                    // ConfirmTradeRequest is reached only in confirmation mode, because of
                    // short-circuit evaluation. Traced through the conditions: in confirmation
                    // mode a double click is also asked to confirm; in one-click mode a double
                    // click returns null; in double-click mode a single click returns null.
                    if (Config.OneClickTrading != OneClickTradingModes.confirmTradeRequest || !ConfirmTradeRequest(message))
                    {
                        return null;
                    }
                }
            }

            // The close-only check works on the volume in base currency for a market order. Its
            // result becomes the last argument of the availability check.
            var volumeInBaseCurrency = symbol.LotQtyToVolume(volume);
            var isCloseOnly = _controller.CheckIsSymbolCloseOnlyModeForNewOrder(uniqueSymbolName, OrderType.Market, false, isBuy ? OrderSide.Buy : OrderSide.Sell, volumeInBaseCurrency);
            if (!CheckTraderAvailability(uniqueSymbolName, true, true, true, true, true, true, true, isCloseOnly))
            {
                return null;
            }

            return _octManager.NewOrderRequest(newOrderRequest, null, true);
        }

        /// <summary>
        /// Passes the ladder requests to _octManager unchanged, without the mode gate, disclaimer
        /// or availability check used for single orders.
        /// </summary>
        private void NewLadderOrdersRequest(List<NewOrderRequest> newOrderRequests)
        {
            _octManager.LadderOrdersRequest(newOrderRequests);
        }

        /// <summary>
        /// Without account info, or on a cash account, a reverse is refused before any mode check,
        /// so no dialog appears.
        /// </summary>
        private void OCT_ReverseOrder(Order order, bool isDblCkick)
        {
            var account = _controller?.GetAccountInfo();
            if (account == null || account.AccountingType == AccountingType.Cash)
            {
                return;
            }

            // Direct path: a single click with one-click trading enabled, or a double click in
            // double-click mode. No disclaimer or confirmation is shown on this path. Other mode
            // and click pairs fall through to the confirmation branch, which only acts in
            // confirmation mode.
            if (Config.OneClickTrading == OneClickTradingModes.oneClickTrading && !isDblCkick
                || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDblCkick))
            {
                // The availability check runs right before the reverse is sent.
                if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, true))
                {
                    return;
                }

                _octManager.ReverseOrder(account.AccountingType, order);
                return;
            }

            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (NeedShowDisclaimer())
                {
                    ShowDisclaimer();
                    return;
                }

                var message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToReversePosition", null), order.ToLocalizedStringLong());
                var connectedSlTpOrders = order.GetSlTpOrdersByNetPosition(_controller);
                // When the account is net and the position has connected SL/TP orders, a note is
                // added to the confirmation text. A count of zero adds no note.
                message = IsNetAccount.GetValueOrDefault().AddNoteAboutClosingNetPositionWithSlTp(message, connectedSlTpOrders.Count > 0);
                if (ConfirmTradeRequest(message))
                {
                    // The check runs after the user confirms, so it reflects the state at send
                    // time rather than when the dialog opened.
                    if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, true))
                    {
                        return;
                    }

                    _octManager.ReverseOrder(account.AccountingType, order);
                }
            }
        }

        /// <summary>
        /// The close is routed through the shared close path, which applies its own handling. This
        /// method only filters by mode: a double click works only in double-click mode, and a
        /// single click works in enabled or confirmation mode.
        /// </summary>
        private void OCT_CloseOrder(Order order, bool isDblCkick)
        {
            // Traced through the condition: in confirmation mode a double click does nothing here,
            // and in double-click mode a single click does nothing.
            if ((isDblCkick && Config.OneClickTrading == OneClickTradingModes.doubleClickTrading)
                || (!isDblCkick && (Config.OneClickTrading == OneClickTradingModes.oneClickTrading || Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)))
                CloseOrders(new List<Order>() { order });
        }

        /// <summary>
        /// Same mode gate as OCT_ReverseOrder, but there is no account check. The last availability
        /// argument is false, where the reverse passes true.
        /// </summary>
        private void OCT_ResetTakeProfit(Order order, bool isDblCkick)
        {
            if (Config.OneClickTrading == OneClickTradingModes.oneClickTrading && !isDblCkick
                || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDblCkick))
            {
                if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, false))
                {
                    return;
                }

                _octManager.ResetTakeProfit(order);
                return;
            }

            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (NeedShowDisclaimer())
                {
                    ShowDisclaimer();
                    return;
                }

                // The wording differs for a position and for a pending order, chosen by
                // IsPosition.
                string message = string.Format(order.IsPosition ? LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToResetPositionTakeProfit", null) : LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToResetOrderTakeProfit", null), order.ToLocalizedStringLong());
                if (ConfirmTradeRequest(message))
                {
                    // Availability is checked again after confirmation, just before the take
                    // profit is reset.
                    if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, false))
                    {
                        return;
                    }

                    _octManager.ResetTakeProfit(order);
                }
            }
        }

        /// <summary>
        /// Same flow as OCT_ResetTakeProfit, applied to the stop loss: either a direct reset, or a
        /// disclaimer check and confirmation in confirmation mode.
        /// </summary>
        private void OCT_ResetStopLoss(Order order, bool isDblCkick)
        {
            if (Config.OneClickTrading == OneClickTradingModes.oneClickTrading && !isDblCkick
                || (Config.OneClickTrading == OneClickTradingModes.doubleClickTrading && isDblCkick))
            {
                if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, false))
                {
                    return;
                }

                _octManager.ResetStopLoss(order);
                return;
            }

            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                if (NeedShowDisclaimer())
                {
                    ShowDisclaimer();
                    return;
                }

                // The wording differs for a position and for a pending order, chosen by
                // IsPosition.
                string message = string.Format(order.IsPosition ? LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToResetPositionStopLoss", null) : LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToResetOrderStopLoss", null), order.ToLocalizedStringLong());
                if (ConfirmTradeRequest(message))
                {
                    // Availability is checked after confirmation, just before the stop loss is
                    // reset.
                    if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, false))
                    {
                        return;
                    }

                    _octManager.ResetStopLoss(order);
                }
            }
        }
        #endregion
    }
}
