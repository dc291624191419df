/*
 * Routes market-watch, language, theme and order-grid events from the main window to the views and
 * services behind it. Each tick goes to every market-watch view and the books. When the symbols
 * grid changes its list or order, the heat map, pulse view and oct panels are sent the recomputed
 * visible symbol list. A drag in the heat map or oct panels is written back into the symbols
 * profile, saved, and then sent to the other panel. Subscription changes are queued on
 * _subscriptionQueue and run later, while order close and OCO actions pass availability and
 * confirmation checks before reaching _octManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.DockManager;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.HeatMap.ViewModels;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.OctPanels.ViewModels;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.OctManager;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;
using ZalraVo.Terminal.PulseTreeMap.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.SymbolsGrid.ViewModels;
using ZalraVo.Terminal.ViewModels;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal
{
    /// <summary>
    /// Interaction logic for ClientLite.xaml
    /// </summary>
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-posts itself with the same flag
        /// and returns at once, so the caller does not wait for the update.
        /// </summary>
        private void UpdateCurrenciesInAssets(bool symbolsArrived = false)
        {
            if (!Dispatcher.CheckAccess())
            {
                // BeginInvoke is asynchronous; when the posted call runs on the dispatcher thread,
                // CheckAccess is true and execution falls through to the update below.
                Dispatcher.BeginInvoke(new Action<bool>(UpdateCurrenciesInAssets), symbolsArrived);
                return;
            }
            try
            {
                // If ViewModel or Assets is null, nothing happens. Any exception from
                // UpdateCashCurrencies is swallowed, so a failed refresh leaves the asset
                // currencies as they were and reports nothing.
                ViewModel?.Assets?.UpdateCashCurrencies(symbolsArrived);
            } catch { }
        }

        /// <summary>
        /// Every tick is fanned out to the four market-watch views in this order, then to the open books.
        /// </summary>
        public void OnTick(FeedTick tick)
        {
            // There is no try/catch here, so an exception escaping one of these calls skips every
            // view after it for this tick.
            AddTickToSymbolsgrid(tick);
            AddTickToHeatMap(tick);
            AddTickToOctPanels(tick);
            AddTickToPulseTab(tick);
            AddTickToBooks(tick);
        }

        public void OnBar(PairBarUpdate pairBarUpdate)
        {
            // Only the symbols view model takes daily bar updates; while it is null, the bar is
            // dropped.
            SymbolsViewModel?.HandleDailyBarUpdate(pairBarUpdate);
        }

        private void OnController_OnQuoteTimeEvent(DateTime dt)
        {
            // ViewModel is dereferenced without a null check, so it must exist before the
            // controller raises quote-time events.
            ViewModel.SetMarketTimeFromTick(dt);
        }

        private void SetSymbolsGridColumnWidths()
        {
            // The type pattern also rejects a null Columns, so without a configured column set the
            // grid keeps its current widths and auto-arrange flag.
            if (Config.Instance.Quotes.Symbols.Columns is QuotesSymbolsColumns columns)
            {
                var autoArrange = Config.Instance.Quotes.Symbols.AutoArrange;
                // The auto-arrange flag is set on the view model before the widths are pushed, and
                // the same flag goes with them.
                _symbolsViewModel.AutoArrangeColumns = autoArrange;

                _symbolsViewModel.SetColumnWidths(columns, autoArrange);
            }
        }

        /// <summary>
        /// Copies every current column width from the view model back into the config column set,
        /// but only when auto-arrange is off; in auto-arrange mode the stored widths are left as
        /// they were.
        /// </summary>
        private void OnSymbolsViewModel_SaveColumnWidths()
        {
            try
            {
                if (Config.Instance.Quotes.Symbols.Columns is QuotesSymbolsColumns columns
                    && _symbolsViewModel != null
                    && !Config.Instance.Quotes.Symbols.AutoArrange)
                {
                    // Each width is stored as its ToString text. The catch below swallows any
                    // failure, so an exception partway leaves the columns above it updated and the
                    // rest unchanged.
                    columns.Symbol.Width = _symbolsViewModel.SymbolColumnWidth.ToString();
                    columns.Bid.Width = _symbolsViewModel.BidColumnWidth.ToString();
                    columns.Ask.Width = _symbolsViewModel.AskColumnWidth.ToString();
                    columns.Spread.Width = _symbolsViewModel.SpreadColumnWidth.ToString();
                    columns.Time.Width = _symbolsViewModel.TimeColumnWidth.ToString();
                    columns.HighBid.Width = _symbolsViewModel.HighBidColumnWidth.ToString();
                    columns.LowBid.Width = _symbolsViewModel.LowBidColumnWidth.ToString();
                    columns.OpenBid.Width = _symbolsViewModel.OpenBidColumnWidth.ToString();
                    columns.CloseBid.Width = _symbolsViewModel.CloseBidColumnWidth.ToString();
                    columns.HighAsk.Width = _symbolsViewModel.HighAskColumnWidth.ToString();
                    columns.LowAsk.Width = _symbolsViewModel.LowAskColumnWidth.ToString();
                    columns.OpenAsk.Width = _symbolsViewModel.OpenAskColumnWidth.ToString();
                    columns.CloseAsk.Width = _symbolsViewModel.CloseAskColumnWidth.ToString();
                    columns.ChangeBid.Width = _symbolsViewModel.ChangeBidColumnWidth.ToString();
                    columns.BidVolume.Width = _symbolsViewModel.BidVolumeColumnWidth.ToString();
                    columns.AskVolume.Width = _symbolsViewModel.AskVolumeColumnWidth.ToString();
                    columns.LastTime.Width = _symbolsViewModel.LastTimeColumnWidth.ToString();
                    columns.LastPrice.Width = _symbolsViewModel.LastPriceColumnWidth.ToString();
                    columns.LastVolume.Width = _symbolsViewModel.LastVolumeColumnWidth.ToString();
                    columns.HighLastPrice.Width = _symbolsViewModel.HighLastPriceColumnWidth.ToString();
                    columns.LowLastPrice.Width = _symbolsViewModel.LowLastPriceColumnWidth.ToString();
                    columns.DailyVolume.Width = _symbolsViewModel.DailyVolumeColumnWidth.ToString();
                    columns.MarginCurrency.Width = _symbolsViewModel.MarginCurrencColumnWidth.ToString();
                    columns.ProfitCurrency.Width = _symbolsViewModel.ProfitCurrencColumnWidth.ToString();
					columns.SentimentIndicator.Width = _symbolsViewModel.SentimentIndicatorColumnWidth.ToString();
				}
            }
            catch { }
        }

        /// <summary>
        /// Both the plain and the grouped symbols grid get the same widths and flag, so switching
        /// between them keeps the layout.
        /// </summary>
        private void OnSymbolsViewModel_SetColumnWidths(QuotesSymbolsColumns clmns, bool autoArr)
        {
            symbolsGridControl.SetColumnWidths(clmns, autoArr);
            GroupSymbolsGridControl.SetColumnWidths(clmns, autoArr);
        }

        private void OnSymbolsViewModel_SymbolsUpdated()
        {
            // isSwitched comes back from the same call and is passed unchanged to every view, so
            // all of them treat the list the same way.
            var symbols = GetVisibleSymbolsForOtherMarketWatchModules(out bool isSwitched);

            HeatmapViewModel.UpdateSymbols(symbols, isSwitched);
            PulseViewModel.UpdateSymbols(symbols, isSwitched);
            OctPanelsViewModel.UpdateSymbols(symbols, isSwitched);

            // After the three other views are updated, UpdateSymbols(true) runs last.
            UpdateSymbols(true);
        }
        private void OnMarketWatch_SymbolsUpdated(ChangeSubscriptionEventArgs e)
        {
            // The work is deferred to _subscriptionQueue. The current value of
            // _isReloadCloseBarsIfLogon is read at enqueue time and handed to the delegate as its
            // argument, while e is captured by the closure. Inside, removals run first, then quote
            // subscriptions, then the two kinds of daily bar subscription, and the close-bar
            // request comes last.
            _subscriptionQueue.Enqueue(delegate (object arg)
            {
                var isReloadCloseBarsIfLogon = (bool)arg;

                // Null and empty lists are both skipped. The same items are removed from both
                // quote and bar subscriptions.
                if (e.ItemsToUnsubscribe != null && e.ItemsToUnsubscribe.Count > 0)
                {
                    _controller.UnsubscribeOfQuotes(e.ItemsToUnsubscribe, this);
                    _controller.UnsubscribeOfBars(e.ItemsToUnsubscribe, this);
                }

                if (e.ItemsToSubscribe != null && e.ItemsToSubscribe.Count > 0)
                {
                    // Each entry's key goes into the request and its value is the symbol set. Last
                    // ticks are refreshed right after that set is subscribed.
                    foreach (var itemSet in e.ItemsToSubscribe)
                    {
                        this._controller.SubscribeToQuotes(itemSet.Value, new ModuleQuoteSubscribeRequest(this, itemSet.Key, false) { ModuleName = ModuleNameEnum.MarketWatch });
                        this.SymbolsViewModel.UpdateLastTicksForSymbols(itemSet.Value);
                    }
                }

                if (e.HighLowBarUpdatesToSubscribe != null && e.HighLowBarUpdatesToSubscribe.Count > 0)
                {
                    // High/low symbols get D1 bars in HighLowUpdates mode; the next block uses the
                    // same period in LastBarSubscription mode.
                    this._controller.SubscribeToBars(e.HighLowBarUpdatesToSubscribe, new ModuleBarSubscribeRequest(this, BarPeriod.D1, BarSubscriptionMode.HighLowUpdates) { ModuleName = ModuleNameEnum.MarketWatch });
                }

                if (e.LastBarUpdatesToSubscribe != null && e.LastBarUpdatesToSubscribe.Count > 0)
                {
                    this._controller.SubscribeToBars(e.LastBarUpdatesToSubscribe, new ModuleBarSubscribeRequest(this, BarPeriod.D1, BarSubscriptionMode.LastBarSubscription) { ModuleName = ModuleNameEnum.MarketWatch });
                }

                // Close bars are requested only when the captured flag is false. This list is
                // checked only for null, so an empty list is still sent.
                if (!isReloadCloseBarsIfLogon && e.ItemsToCloseBarsRequest != null)
                {
                    SendSymbolsCloseBarRequest(e.ItemsToCloseBarsRequest);
                }
            }, _isReloadCloseBarsIfLogon);
        }

        private void OnSymbolsViewModel_SymbolsCountLimitMessageEvent(int maxSymbolsCountInMarketWatch)
        {
            // The localized format string gets the limit as its only argument. ShowDialog below
            // blocks until the user closes the warning.
            var dialog = new OkDialog(string.Format(
                LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMaxNumberOfSymbolsShown", null), maxSymbolsCountInMarketWatch),
                LocalizeDictionary.GetLocalizedString("Strings", "symbols", null), System.Drawing.SystemIcons.Warning)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// symbolName and targetIndex are not used; the whole visible list is recomputed and sent
        /// to the other three views.
        /// </summary>
        void symbolsGrid_OrderUpdate(string symbolName, int targetIndex)
        {
            var symbols = GetVisibleSymbolsForOtherMarketWatchModules(out bool isSwitched);

            HeatmapViewModel.UpdateSymbols(symbols, isSwitched);
            PulseViewModel.UpdateSymbols(symbols, isSwitched);
            OctPanelsViewModel.UpdateSymbols(symbols, isSwitched);
        }

        /// <summary>
        /// Moves the dragged item to the slot right after prevItemName in the symbols profile.
        /// Example: profile [A,B,C] with prevItemName B gives FindIndex 1, incremented to 2. With
        /// prevItemName C it gives 2, incremented to 3, then clamped to 2.
        /// </summary>
        void heatMap_UpdateItemPosition(string itemName, string prevItemName)
        {
            if (SymbolsViewModel != null)
            {
                var symbolNames = SymbolsViewModel.GetSymbolsProfile(false, false).Select(s => s.UniqueSymbolName).ToList();
                // When prevItemName is not in the profile, FindIndex returns -1. The increment in
                // the else branch turns that into 0, so the item goes to the front.
                var prevSymbolIndex = symbolNames.FindIndex(s => s == prevItemName);

                if (prevSymbolIndex < -1)
                    prevSymbolIndex = 0;
                else
                    prevSymbolIndex++;

                if (prevSymbolIndex > symbolNames.Count - 1)
                    prevSymbolIndex = symbolNames.Count - 1;

                SymbolsViewModel.MoveSymbolToIndex(itemName, prevSymbolIndex);
                // The new order is saved to the profile before any other view is refreshed.
                SymbolsViewModel.SaveProfile();
            }
            // Only the oct panels get the new list here; the symbols grid was changed directly
            // above.
            if (OctPanelsViewModel != null)
            {
                var symbols = GetVisibleSymbolsForOtherMarketWatchModules(out bool isSwitched);
                OctPanelsViewModel.UpdateSymbols(symbols, isSwitched);
            }
        }

        /// <summary>
        /// Same placement logic as heat map drags, including the -1 to 0 and clamp-to-last cases,
        /// but here the heat map is the view that gets the new list.
        /// </summary>
        void OctPanels_UpdateItemPosition(string itemName, string prevItemName)
        {
            if (SymbolsViewModel != null)
            {
                var symbolNames = SymbolsViewModel.GetSymbolsProfile(false, false).Select(s => s.UniqueSymbolName).ToList();
                var prevSymbolIndex = symbolNames.FindIndex(s => s == prevItemName);

                if (prevSymbolIndex < -1)
                    prevSymbolIndex = 0;
                else
                    prevSymbolIndex++;

                if (prevSymbolIndex > symbolNames.Count - 1)
                    prevSymbolIndex = symbolNames.Count - 1;

                SymbolsViewModel.MoveSymbolToIndex(itemName, prevSymbolIndex);
                SymbolsViewModel.SaveProfile();
            }
            if (HeatmapViewModel != null)
            {
                var symbols = GetVisibleSymbolsForOtherMarketWatchModules(out bool isSwitched);
                HeatmapViewModel.UpdateSymbols(symbols, isSwitched);
            }
        }

        private void OnController_LanguageChanged(object sender, EventArgs e)
        {
            // Account and login info are read once at the start; the asset header and column
            // headers below use these values.
            var accInfo = _controller.GetAccountInfo();
            var loginInfo = _controller.GetCurrentLogin();

            // _ticksLoc is cached in the new culture before any title or view is redrawn.
            _ticksLoc = LocalizeDictionary.GetLocalizedString("Strings", "ticks", LocalizeDictionary.Instance.Culture);

            // Each docked content pane gets its title and language refreshed; a null pane list
            // skips this step.
            var panes = dockingManager.GetContentPanes();
            if (panes != null)
            {
                foreach (var pane in panes)
                    UpdateDocumentTitleAndLanguage(pane, true);
            }

            _guiPeriodicityToolBarController.RefreshTips();
            SetWindowTitle();
            UpdateTradeAssetHeader(accInfo);
            SetConnectionStatusText();
            // Column header text depends on the account's accounting type. A missing login or
            // account passes null.
            SymbolsViewModel.RefreshColumnHeadersForAccount(loginInfo?.Account?.AccountingType);
            SetDepthOfMarketTitles();
            SetNewOrderTitle();
            UpdateLanguageMenu();
            UpdateThemeMenu();
            // The symbols dialog and modify-order pane may be absent and are skipped.
            // SymbolsViewModel, navigatorGrid and pulseTreeMap are used without null checks.
            _symbolsDlg?.UpdateLanguage();
            ModifyOrderPane?.View.UpdateLanguage();
            navigatorGrid.UpdateLanguage();
            pulseTreeMap.UpdateLanguage();
        }

        private void UpdateLanguageMenu()
        {
            // Each menu item re-reads its own localized text; the language list itself is not
            // rebuilt.
            foreach (var item in LanguageMenuItems)
                item.UpdateLanguage();
        }

        private void UpdateThemeMenu()
        {
            // Theme menu items are also refreshed through UpdateLanguage, since their captions are
            // localized too.
            foreach (var item in ThemeMenuItems)
                item.UpdateLanguage();
        }

        private void OnThemeChanging(object sender, EventArgs e)
        {
            // Raising IsLightTheme first lets bindings that depend on it re-evaluate before the
            // controls repaint.
            RaisePropertyChanged(nameof(IsLightTheme));
            mainToolBar.UpdateTheme();
            assets.UpdateTheme();
            UpdateChartsTheme();
            // The tick chart is optional. Its colors come from the config's current tick chart
            // theme, not from the event arguments.
            _tickChart?.UpdateColors(Config.Instance.ThemeConfig.CurrentTickChartTheme);
            ViewModel.Orders.UpdateTheme();
        }

        private void UpdateChartsTheme()
        {
            // The false argument is passed straight to GetContentPaneChartList.
            IList<ContentPane> chartPanes = GetContentPaneChartList(false);

            foreach(var pane in chartPanes)
            {
                // Only panes whose content implements IToolBarControl are re-themed; other chart
                // content is skipped.
                var themeChange = (pane.Content as IToolBarControl);
                if (themeChange != null)
                {
                    themeChange.UpdateTheme();
                }
            }
        }

        private void OnOrdersGrid_ModifyOrderPressedEvent(Order order)
        {
            // If trading is not available for the order's symbol, the request ends without opening
            // the dialog.
            if (!CheckTraderAvailability(order.Symbol.UniqueName))
                return;

            OpenModifyOrderDialog(order, isSelectLinkOcoTab: false);
        }

        private void OnLinkOcoOrderRequest(Order order)
        {
            // Linking reuses the OCO modify path but opens the dialog with the link-OCO tab
            // selected.
            OnOrdersGrid_ModifyOcoOrderPressedEvent(order, isSelectLinkOcoTab: true);
        }

        private void OnOrdersGrid_ModifyOcoOrderPressedEvent(Order order, bool isSelectLinkOcoTab)
        {
            if (!CheckTraderAvailability(order.Symbol.UniqueName))
                return;

            OpenModifyOrderDialog(order, isSelectLinkOcoTab: isSelectLinkOcoTab);
        }

        private void OnOrdersGrid_LinkTwoOcoOrdersEvent(Order order1, Order order2)
        {
            // A null on either side makes this a no-op, with no message.
            if (order1 == null || order2 == null)
                return;

            // A confirmation is asked only in confirmTradeRequest mode: a prompt line followed by
            // one line per order. Declining leaves both orders unlinked; in other modes the link
            // is sent at once.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                var sb = new StringBuilder();
                sb.AppendLine(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToLinkOrdersToOcoPair", null));
                sb.AppendLine(order1.ToLocalizedStringLong());
                sb.AppendLine(order2.ToLocalizedStringLong());
                if (!ConfirmTradeRequest(sb.ToString()))
                    return;
            }

            _octManager.LinkTwoOcoOrders(order1, order2);
        }

        private void OnOrdersGrid_UnlinkOcoEvent(Order order)
        {
            if (order == null)
                return;

            // Same confirmation pattern as linking: in confirm mode, a prompt line plus the order,
            // and declining cancels.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                var sb = new StringBuilder();
                sb.AppendLine(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToUnlinkOco", null));
                sb.AppendLine(order.ToLocalizedStringLong());
                if (!ConfirmTradeRequest(sb.ToString()))
                    return;
            }

            _octManager.UnlinkOco(order);
        }

        private void OnOrdersGrid_UnlinkOcoAndDeleteEvent(Order order)
        {
            if (order == null)
                return;

            // Same as unlinking, but the prompt warns that the order will also be deleted.
            if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                var sb = new StringBuilder();
                sb.AppendLine(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToUnlinkAndDelete", null));
                sb.AppendLine(order.ToLocalizedStringLong());
                if (!ConfirmTradeRequest(sb.ToString()))
                    return;
            }

            _octManager.UnlinkOcoAndDelete(order);
        }

        /// <summary>
        /// Closes positions and cancels orders after disclaimer, ladder, confirmation, availability
        /// and additional-session checks. Any step can end the whole request or drop individual
        /// orders.
        /// </summary>
        void CloseOrders(List<Order> orders)
        {
            if (orders == null || orders.Count == 0)
                return;

            // count is taken before the ladder check, which can replace orders through ref, so the
            // single-versus-multiple branch below uses the original size.
            var count = orders.Count;

            if (count == 1 && Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
            {
                // Only a single order in confirm mode checks the disclaimer. If it must be shown,
                // it is shown and nothing is closed.
                var show = this.NeedShowDisclaimer(null);
                if (show)
                {
                    ShowDisclaimer(null);
                    return;
                }
            }

            if (!IsContinueIfAnyOrderIsLadder(ref orders))
                return;


            // Several orders always get one yes/no dialog, whatever the one-click mode. Each line
            // uses the close-position text for positions and the cancel-order text for other
            // orders.
            if (count > 1)
            {
                string message = string.Empty;
                foreach (var order in orders)
                    message = message + Environment.NewLine +
                        string.Format(order.IsPosition ?
                        LocalizeDictionary.GetLocalizedString("Strings", "fmtStrClosePosition", null) :
                        LocalizeDictionary.GetLocalizedString("Strings", "fmtStrCancelOrder", null), order.ToLocalizedStringLong());

                var yesNoDlg = new YesNoDialog(LocalizeDictionary.GetLocalizedString("Strings", "closeReverseSelectedOrdersMessage", null) + Environment.NewLine + message, LocalizeDictionary.GetLocalizedString("Strings", "closeCancelSelectedItems", null), System.Drawing.SystemIcons.Question)
                {
                    Owner = this,
                    Width = 500,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                bool? yesNoResult = yesNoDlg.ShowDialog();
                // A null result, such as the dialog being closed, counts as No.
                if (yesNoResult == null || !(bool)yesNoResult)
                    return;
            }
            else
            {
                // A single order is confirmed only in confirmTradeRequest mode; in other modes it
                // is closed without asking.
                var order = orders[0];
                if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest)
                {
                    string text;
                    // OCO and OTA orders share the strategy-order format, which adds a line saying
                    // the paired order is also deleted.
                    if (order.IsOco)
                        text = string.Format(
                        LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToDeleteStrategyOrder", null),
                         order?.ToLocalizedStringLong(), Environment.NewLine, LocalizeDictionary.GetLocalizedString("Strings", "ocoPairAlsoDeleted", null));
                    else if (order.IsOta)
                        text = string.Format(
                        LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToDeleteStrategyOrder", null),
                         order?.ToLocalizedStringLong(), Environment.NewLine, LocalizeDictionary.GetLocalizedString("Strings", "otaPairAlsoDeleted", null));
                    else
                    {
                        text = string.Format(
                            orders[0].IsPosition 
                                ? LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToClosePosition", null)
                                : LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToCancelOrder", null),
                            order.ToLocalizedStringLong());

                        var slTps = order.GetSlTpOrdersByNetPosition(_controller);
                        // A null IsNetAccount counts as false. The note is added depending on
                        // whether the net position has any SL/TP orders.
                        text = DataModel.Extensions.Extensions.AddNoteAboutClosingNetPositionWithSlTp(IsNetAccount ?? false, text, slTps.Count > 0);
                    }


                    if (!ConfirmTradeRequest(text))
                        return;
                }
            }

            var ordersList = new List<Order>();

            // Orders whose symbol fails the availability check are dropped without a message. The
            // session check is skipped here; additional sessions are handled below.
            foreach (var o in orders)
            {
                if (CheckTraderAvailability(o.Symbol?.UniqueName, checkSymbolSession: false))
                {
                    ordersList.Add(o);
                }
            }

            var currentAddSession = _controller.GetTradeSessionInfo()?.LatestSessionInfo;
            var notConfirmedAdditionalSessionSymbols = GetNotConfirmedAdditionalSessionSymbols(ordersList, currentAddSession);

            if (notConfirmedAdditionalSessionSymbols.Count > 0)
            {
                var message = GetAdditionalSessionNotification(notConfirmedAdditionalSessionSymbols.Values, currentAddSession);

                // If the user declines, only orders on unconfirmed symbols are removed and the
                // rest still close.
                if (!ConfirmAdditionalSessionTrading(message, out var isDontShowCheckBox1Checked))
                {
                    ordersList = ordersList.Where(order => order?.Symbol != null && !notConfirmedAdditionalSessionSymbols.ContainsKey(order.Symbol.UniqueName)).ToList();
                }

                if (isDontShowCheckBox1Checked)
                {
                    // Once the don't-show box is checked, those status groups are marked confirmed
                    // even when the user declined.
                    SetAdditionalSessionsConfirmed(notConfirmedAdditionalSessionSymbols.Values.Select(symbol => symbol.StatusGroupId));
                }
            }

            // The filtered list is passed even when the filters have emptied it.
            _octManager.CloseOrders(ordersList);
        }
    }
}
