/*
 * Handles the trading, alert and symbol-selection parts of the main terminal window. Alert import
 * reads a list of alerts from an XML file, checks each one against the account's saved profile and
 * passes new ones to the controller; triggered alerts go out as push notifications and as
 * non-modal message boxes. Before any trade UI opens, CheckTraderAvailability checks connection,
 * account, symbol and session state, and reports the first failure it finds. New-order requests
 * reuse one docked new-order pane if one exists, and otherwise build it with callbacks back into
 * this window. Quote subscriptions for the order panels are sent again whenever their depth
 * settings change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Helpers;
using ZalraVo.Terminal.PagesCollection;
using ZalraVo.Terminal.PagesCollection.Alerts;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views;
using ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        private void OnAlertsGrid_ImportAlerts(object sender, EventArgs eventArgs)
        {
            // The dialog is a Windows Forms one. It starts in the application directory and
            // accepts only existing files.
            var openFileDialog1 = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = Config.ApplicationDirectory,
                Title = LocalizeDictionary.GetLocalizedString("Strings", "importAlertsDialogTitle", Config.Instance.CurrentCulture),
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = ".xml",
                Filter =  LocalizeDictionary.GetLocalizedString("Strings", "xmlFilter", Config.Instance.CurrentCulture),
                FilterIndex = 0,
                RestoreDirectory = false
            };

            // These three flags record the user's last answer in the duplicate dialog. They stop
            // it from reappearing only once the user has ticked "do for all".
            bool doForAllImportedAlerts = false;
            bool keepBothForAllImportedAlerts = false;
            bool skipSelectedForAllImportedAlerts = false;

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // A read or parse failure throws, and the catch below logs it, so a bad file
                    // ends the import without any message to the user.
                    var importedAlertList = DataContractXmlSerializer<List<Alert>>.Deserialize(openFileDialog1.FileName);

                    if (importedAlertList == null || importedAlertList.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        // Alerts are stored per login and server, so the import cannot go on
                        // without a current login.
                        var loginInfo = (_controller as ISession)?.GetCurrentLogin();
                        if (loginInfo == null)
                            return;

                        var alertProfile = Config.Instance.AlertsConfig.GetAlertsByAccountInfo(loginInfo.Login, loginInfo.Server?.Address);

                        // With no saved profile, the comparison list is empty, so every imported
                        // alert counts as new.
                        var alerts = alertProfile?.AlertsList ?? new List<Alert>();

                        foreach (var importedAlert in importedAlertList)
                        {
                            // Order alerts are imported only when GetIsAlertOrderExist returns true
                            // for them; the rest are dropped silently without asking the user.
                            if (importedAlert.AlertType == AlertType.OrderStatus && !GetIsAlertOrderExist(importedAlert))
                                continue;

                            // A match here means an equivalent alert already exists in the
                            // profile, as judged by IsEqualForImport.
                            if (alerts.Exists(a => a.IsEqualForImport(importedAlert)))
                            {
                                if (!doForAllImportedAlerts)
                                {
                                    var actionDialog = new AlertsImportActionDialog(importedAlert) { Owner = this };
                                    actionDialog.ShowDialog();

                                    // Closing or cancelling the dialog ends the whole import.
                                    // Alerts added earlier in this loop stay added.
                                    if (!actionDialog.DialogResult.HasValue || !actionDialog.DialogResult.Value)
                                        return;

                                    doForAllImportedAlerts = actionDialog.DoForAll;
                                    skipSelectedForAllImportedAlerts = actionDialog.SkipSelected;
                                    keepBothForAllImportedAlerts = actionDialog.KeepBothSelected;
                                }

                                // If neither keep-both nor skip was chosen, this method does not
                                // add the duplicate, and the loop moves to the next alert.
                                if (keepBothForAllImportedAlerts)
                                {
                                    // A fresh GUID lets the kept copy sit beside the existing
                                    // alert rather than share its identity.
                                    importedAlert.AlertGuid = Guid.NewGuid().ToString();
                                    (_controller as IAlert)?.AddAlert(importedAlert);
                                }
                                else if (skipSelectedForAllImportedAlerts)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                // Each new alert gets a fresh GUID before it is added, so the
                                // identifier from the file is never reused.
                                importedAlert.AlertGuid = Guid.NewGuid().ToString();
                                (_controller as IAlert)?.AddAlert(importedAlert);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception during import is logged at debug level only, and alerts
                    // already added stay in place.
                    LoggerClass.Instance.Debug(LogSource.Cbbs, e.ToString());
                }
            }
        }

        /// <summary>
        /// Runs when an alert fires. A push is sent only when regular-alert pushes are enabled in
        /// config; otherwise a warning naming the current login is logged. A message box is shown
        /// only for alerts that have the notification action.
        /// </summary>
        private void OnAlertNotification(AlertEventArgs e)
        {
            // Without trigger details there is nothing to send or show, so none of the actions
            // run.
            if (e.Alert.TriggeredAlertInfo == null)
                return;

            var sendMail = e.Alert.IsMailNotificationAction;
            var sendTelegram = e.Alert.IsTelegramNotificationAction;
            var sendPush = e.Alert.IsPushNotificationAction;

            if (sendPush)
            {
                if (Config.Instance.AlertsConfig.EnablePushNotificationsForRegularAlerts)
                    (_controller as IAlert)?.SendPushNotification(e.Alert.TriggeredAlertInfo, e.Alert.PushNotificationSource, e.Alert.IsTestAlert);
                else
                    LoggerClass.Instance.WarnFormat(LogSource.AlertsGrid, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPushNotificationNotSentSinceDisabledForCustomAlerts", null), (_controller as ISession)?.GetCurrentLogin()?.Login);
            }

            // The push step above runs whether or not this notification action is set.
            if (!e.Alert.IsNotificationAction)
                return;

            // The message box is created through the Dispatcher, so the notification may arrive on
            // a non-UI thread. BeginInvoke queues the work and does not wait for the box to
            // appear.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var alertMessageBox = new AlertMessageBox(e.Alert);

                alertMessageBox.Owner = this;
                alertMessageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // The closing handler is the only place that acts on the user's choice to switch
                // the alert off.
                alertMessageBox.Closing += AlertMessageBox_OnClosing;
                // Show rather than ShowDialog, so several alert boxes can be open at once without
                // blocking the main window.
                alertMessageBox.Show();

            }), DispatcherPriority.Normal);
        }



        /// <summary>
        /// Handles the alert box closing. If the user asked to switch the alert off, the alert is
        /// disabled and sent to the controller as a modification.
        /// </summary>
        private void AlertMessageBox_OnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            var alertMessageBox = sender as AlertMessageBox;

            if (alertMessageBox == null)
                return;

            // Unsubscribing here stops the main window from keeping a handler reference to a box
            // that is closing.
            alertMessageBox.Closing -= AlertMessageBox_OnClosing;

            if (alertMessageBox.IsSwitchOffAlert)
            {
                alertMessageBox.MsgBoxAlert.Enable = false;

                (_controller as IAlert)?.ModifyAlert(alertMessageBox.MsgBoxAlert);
            }
        }

        private void OnAlertActivationFinished(AlertEventArgs e)
        {
            (_controller as IAlert)?.AlertSendQuotesUpdate(e.Alert);
        }


        /// <summary>
        /// Rebuilds the tick chart for the symbol from the controller's cached tick history.
        /// </summary>
        private void SelectSymbolForGraph(string uniqueSymbolName)
        {
            InitNevronTickGraph(ticksHistoryNevronChartControl, uniqueSymbolName, _controller.GetTickHistoryItemsCache().HistoryItem(uniqueSymbolName));
        }

        private void SelectSymbolForHeatMap(string uniqueSymbolName)
        {
            HeatmapViewModel.SymbolSelected = uniqueSymbolName;
        }

        private void SelectSymbolForOctPanels(string uniqueSymbolName)
        {
            OctPanelsViewModel.SymbolSelected = uniqueSymbolName;
        }

        private void SelectSymbolForSymbolsGrid(string uniqueSymbolName)
        {
            SymbolsViewModel.SelectSymbolItemBySymbolName(uniqueSymbolName);
        }

        private void SelectSymbolForPulsePanel(string uniqueSymbolName)
        {
            PulseViewModel.SymbolSelected = uniqueSymbolName;
        }

        private void AddTickToHeatMap(FeedTick tick)
        {
            HeatmapViewModel.UpdateValues(tick);
        }

        private void AddTickToOctPanels(FeedTick tick)
        {
            OctPanelsViewModel.UpdateValues(tick);
        }

        private void AddTickToPulseTab(FeedTick tick)
        {
            PulseViewModel.OnNewTick(tick);
        }

        private void AddTickToSymbolsgrid(FeedTick tick)
        {
            SymbolsViewModel.UpdateValues(tick);
        }

        /// <summary>
        /// Pushes a new symbol list to the grid, then reopens whichever symbol dialog is visible so
        /// it shows the new list. The properties dialog is checked first, so only one of the two is
        /// reopened.
        /// </summary>
        private void FillSymbolsGrid(IEnumerable<string> uniqueSymbolNames)
        {
            SymbolsViewModel.UpdateValues(uniqueSymbolNames);

            if (_symbolPropDlg != null && _symbolPropDlg.IsVisible)
            {
                // The name is read before Close so the reopened dialog shows the same symbol.
                var openedSymbolUniqueName = _symbolPropDlg.SymbolProperties.UniqueName;
                _symbolPropDlg.Close();
                OpenSymbolPropertiesDialog(openedSymbolUniqueName);
            }
            else if (_symbolsDlg != null && _symbolsDlg.IsVisible)
            {
                // The new view model carries over the search text and selected symbol, so the user
                // keeps their place.
                var viewModel = new SymbolsInfoViewModel(_controller, _symbolsDlg.ViewModel?.SearchSymbolString, _symbolsDlg.ViewModel?.SelectedSymbol?.UniqueSymbolName);
                viewModel.UpdateSymbolProperties += SymbolsVisibilityUpdate;
                _symbolsDlg.Close();
                _symbolsDlg = new SymbolsInfoDialog(viewModel, ViewModel.ShowMergerAndAcquisitionDetailsWindowModal) {Owner = this};
                // ShowDialog blocks, so the unsubscribe on the next line runs only after the user
                // closes this new dialog.
                _symbolsDlg.ShowDialog();
                viewModel.UpdateSymbolProperties -= SymbolsVisibilityUpdate;
            }
        }

        #region CheckTraderAvailability

        /// <summary>
        /// Checks whether a trade action on the symbol may proceed. The first failing check sets
        /// the message, and the optional flags switch single checks off. For example,
        /// CreateNewOrder passes checkBalance=false and checkSymbolSession=false, so a low balance
        /// is not reported and the additional-session prompt below is never reached.
        /// </summary>
        public bool CheckTraderAvailability(string uniqueSymbolName, bool showMessageIfError = true, bool showPopUpIfError = false, bool checkBalance = true, bool checkSymbolSession = true, bool confirmAdditionalSessionTrading = true, bool checkIsReadOnlyAccount = true, bool checkIsTradeDisabled = true, bool checkIsCloseOnly = false)
        {
            // Any drag-and-drop in progress is reset first, so a failed check cannot leave a drag
            // hanging.
            ResetDragDrop();

            bool available = true;
            var message = string.Empty;

            if (!_controller.IsOnline)
            {
                var reason = string.Empty;
                message = LocalizeDictionary.GetLocalizedString("Strings", "traderNotReady", null);

                var state = _controller.GetTradeSessionInfo();
                // The feed connection is checked before the trade connection, so only the first
                // broken link is named in the message.
                if (state.Feed.ConnectionState.State != ConnectionState.Connected)
                {
                    reason = state.Feed.ConnectionState.StateReason.ToLocalizedString();
                }
                else if (state.Trade.ConnectionState.State != ConnectionState.Connected)
                {
                    reason = state.Trade.ConnectionState.StateReason.ToLocalizedString();
                }

                if (!string.IsNullOrEmpty(reason))
                {
                    // The reason goes on a new line, in brackets, under the generic not-ready
                    // text.
                    message += $"{"\n"}({reason})";
                }

                available = false;
            }
            else
            {
                var tradeSessionInfo = _controller.GetTradeSessionInfo();
                var accountInfo = _controller.GetAccountInfo();
                var accountState = _controller.GetAccountState();
                var symbol = _controller.GetSymbolsDataStorage().Get(uniqueSymbolName, false);

                // A missing account snapshot returns false at once and shows no message, even when
                // showMessageIfError is true.
                if (accountState == null || accountInfo == null)
                    return false;

                if (accountInfo.Blocked)
                {
                    message = LocalizeDictionary.GetLocalizedString("Strings", "blockedAccount", null);
                    available = false;
                }
                else if (accountInfo.IsReadOnly && checkIsReadOnlyAccount)
                {
                    message = LocalizeDictionary.GetLocalizedString("Strings", "readOnlyAccount", null);
                    available = false;
                }
                else if (checkBalance && !accountState.IsPositiveBalance(accountInfo.AccountingType == AccountingType.Cash, accountInfo.IsOverdraftEnabled()))
                {
                    message = LocalizeDictionary.GetLocalizedString("Strings", "notEnoughMoney", null);
                    available = false;
                }
                else if (symbol == null)
                {
                    message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolIsNotAvailable", null), uniqueSymbolName);
                    available = false;
                }
                else if (!symbol.IsTradeEnabled && (checkIsTradeDisabled || _controller.GetIsLastSymbol(symbol.UniqueName)))
                {
                    message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "tradeIsDisabledForSymbol", null), symbol.DisplayName);
                    available = false;
                }
                else if (checkIsCloseOnly && symbol.TradingMode == TradingMode.CloseOnly)
                {
                    message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "symbolIsCloseOnlyFormat", null), symbol.DisplayName);
                    available = false;
                }
                else if (tradeSessionInfo != null && tradeSessionInfo.LatestSessionInfo != null)
                {
                    // A closed global session blocks trading before any per-symbol session status
                    // is looked at.
                    if (tradeSessionInfo.LatestSessionInfo.Status == SessionStatus.Closed)
                    {
                        message = LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_TradeSessionIsClosed", null);
                        available = false;
                    }
                    else if (checkSymbolSession && symbol != null)
                    {
                        // The symbol's status group is found by StatusGroupId. With no matching
                        // group, the symbol passes the session check.
                        var statusGroup = tradeSessionInfo.LatestSessionInfo.StatusGroups?.Find(g => g.StatusGroupId == symbol.StatusGroupId);
                        if (statusGroup != null)
                        {
                            var symbolStatus = statusGroup.DisabledFeatures.GetClientSymbolSessionStatus();
                            if (symbolStatus == SymbolSessionStatus.Closed)
                            {
                                message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTradeSessionIsClosedForSymbol", null), symbol.DisplayName);
                                available = false;
                            }
                            else if (confirmAdditionalSessionTrading && symbolStatus == SymbolSessionStatus.OpenAdditional && !IsAdditionalSessionConfirmed(symbol.StatusGroupId))
                            {
                                var notification = GetAdditionalSessionNotification(new[] { symbol }, tradeSessionInfo.LatestSessionInfo);
                                bool cancel;
                                var confirmed = ConfirmAdditionalSessionTrading(notification, out cancel);
                                // The cancel out-value marks this status group as confirmed, so
                                // later checks do not ask again.
                                if (cancel)
                                    SetAdditionalSessionsConfirmed(new[] { symbol.StatusGroupId });
                                // A declined confirmation returns false and shows no error
                                // message, because the user has already answered the prompt.
                                if (!confirmed)
                                    return false;
                            }
                        }
                    }
                }
            }

            if (!available && showMessageIfError)
            {
                // When trade notifications are switched off, the failure is logged and counted in
                // the journal instead of being shown.
                if (Config.Instance.Trading.ShowTradeNotification)
                {
                    if (showPopUpIfError)
                    {
                        // The pop-up is a non-blocking option; the OkDialog below is modal, 400 by
                        // 200.
                        MessagePopUpTxt.Text = message;
                        MessagePopUp.IsOpen = true;
                    }
                    else
                    {
                        OkDialog Msg = new OkDialog(message, LocalizeDictionary.GetLocalizedString("Strings", "appTitle", null), System.Drawing.SystemIcons.Error, 400, 200);
                        Msg.Owner = this;
                        Msg.ShowDialog();
                    }
                }
                else
                {
                    LoggerClass.Instance.Info(LogSource.Trading, message);
                    ViewModel.Journal.OctMsgCounter++;
                }
            }

            return available;
        }
        #endregion


        /// <summary>
        /// Returns true only for cash or net accounts, and only when at least one current order
        /// passes this order's CanLinkToOcoPair test.
        /// </summary>
        private bool IsOrderCanBeLinkedToOcoPair(long orderId)
        {
            // The comparison with true handles nullable flags, so an unknown account type counts
            // as neither.
            if (IsCashAccount == true || IsNetAccount == true)
            {
                // The read lock keeps the order lookup and the scan of all orders consistent. The
                // finally releases it on every path, including the early return.
                _controller.GetLockRoot().ReadLock();
                try
                {
                    var order = _controller.GetOrderData(orderId);
                    if (order != null)
                    {
                        var orders = _controller.GetOrders();
                        if (orders != null)
                        {
                            var allOcoPairs = orders.Where(o => order.CanLinkToOcoPair(o));
                            if (allOcoPairs.Any())
                                return true;
                        }
                    }
                }
                finally
                {
                    _controller.GetLockRoot().ReadUnlock();
                }
            }

            return false;
        }

        /// <summary>
        /// Re-subscribes order-panel quotes after a symbol profile changes. The depth is the
        /// configured book depth when Level 2 is required, and 1 (top of book only) otherwise.
        /// </summary>
        private void OnOctSettingsChanged(object sender, SymbolProfileEventArgs e)
        {
            var depth = e.SymbolProfile.IsL2Require ? Config.Instance.Trading.DepthOfBook : 1;

            // "Apply to all" re-subscribes every symbol in the order panels at the same depth;
            // otherwise only the edited symbol is re-subscribed.
            if (e.IsApplyToAll)
                _controller.SubscribeToQuotes(OctPanelsViewModel.GetSymbolNames(), new ModuleQuoteSubscribeRequest(this, depth, false) { ModuleName = ModuleNameEnum.OCT });
            else
                _controller.SubscribeToQuotes(e.SymbolProfile.UniqueSymbolName, new ModuleQuoteSubscribeRequest(this, depth, false) { ModuleName = ModuleNameEnum.OCT });
        }




        /// <summary>
        /// After the configured book depth changes, the VWAP symbols of the order panels are
        /// subscribed again at the new depth.
        /// </summary>
        private void OnLevel2DepthChanged(object sender, Level2DepthEventArgs e)
        {
            var depth = Config.Instance.Trading.DepthOfBook;

            _controller.SubscribeToQuotes(OctPanelsViewModel.GetVwapSymbolNames(), new ModuleQuoteSubscribeRequest(this, depth, false) { ModuleName = ModuleNameEnum.OCT });
        }


        /// <summary>
        /// Opens the new-order window for a market buy. GetDefaultTradeParameters may replace the
        /// symbol name through ref and supplies the default volume, and the availability check then
        /// runs against that resolved name.
        /// </summary>
        private void CreateNewOrder(string uniqueSymbolName, bool openStrategies = false, bool checkIsTradeDisabled = true)
        {
            decimal volume = 0;
            decimal[] allowedVolumes;
            decimal[] allowedVolumeSteps;
            GetDefaultTradeParameters(ref uniqueSymbolName, ref volume, out allowedVolumes, out allowedVolumeSteps);
            // Positional flags: show message, modal dialog, no balance check, no session check,
            // confirmation allowed but unreachable without the session check, no read-only check,
            // trade-disabled check as given, no close-only check.
            if (!CheckTraderAvailability(uniqueSymbolName, true, false, false, false, true, false, checkIsTradeDisabled, false))
                return;

            OpenNewOrderWindow(uniqueSymbolName, volume, OrderType.Market, OrderSide.Buy, 0m, false, openStrategies);
        }

        #region NewOrder

        /// <summary>
        /// Looks up the first new-order pane in pane activation order, or null. It queries the
        /// docking manager on each access rather than caching.
        /// </summary>
        public NewOrderContentPane NewOrderContentPane
        {
            get
            {
                var panes = mainDockingManager.GetPanes(Infragistics.Windows.DockManager.PaneNavigationOrder.ActivationOrder);
                return panes.OfType<NewOrderContentPane>().FirstOrDefault();
            }
        }


        /// <summary>
        /// Reuses an existing new-order pane by giving it the new parameters and bringing it to the
        /// front. Only when none exists is a new docked pane built.
        /// </summary>
        private void OpenNewOrderWindow(string symbol, decimal volume, OrderType type = OrderType.Market, OrderSide side = OrderSide.Buy, decimal price = 0, bool instantExecute = false, bool openStrategies = false)
        {
            if (NewOrderContentPane != null)
            {
                NewOrderContentPane.ChangeParameters(symbol, volume, type, side, price, instantExecute, openStrategies);
                NewOrderContentPane.Activate();
                NewOrderContentPane.ExecuteCommand(Infragistics.Windows.DockManager.ContentPaneCommands.ActivatePane);
                NewOrderContentPane.Focus();
                return;
            }


            // The view gets callbacks into this window for defaults, availability checks, order
            // modification, close bids and favourites, so it does not call the window directly.
            var newOrderView = new NewOrderView(_controller,
                symbol, volume,
                GetDefaultTradeParameters,
                CheckTraderAvailability,
                OpenModifyOrderDlg,
                GetOrRequestCloseBid,
                GetMarketWatchFavoriteSymbols,
                type, side, price, instantExecute, openStrategies
                );
            newOrderView.OpenSettingsCallBack = NewOrderOnOpenSettings;
            newOrderView.OpenNewLadderCallBack = NewLadderOrdersRequest;
            newOrderView.AddFundsCallBack = ViewModel.OnAddFundsRequested;

            var contentPane = new NewOrderContentPane(newOrderView);
            Help.SetKeyword(contentPane, "newOrderWindow");
            contentPane.CreateAlertCallBack = CreateAlertBySymbolQuotes;
            contentPane.OpenStockChartCallBack = OpenStockChartBySymbol;
            contentPane.OpenTNSCallBack = OpenTNSBySymbol;

            var newOrderPane = new Infragistics.Windows.DockManager.SplitPane();
            newOrderPane.Panes.Add(contentPane);
            // A new pane starts docked on the left, 256 wide. Its floating size comes from the
            // view's size, and its floating position is centred for when the user undocks it.
            newOrderPane.SetValue(Infragistics.Windows.DockManager.XamDockManager.InitialLocationProperty, Infragistics.Windows.DockManager.InitialPaneLocation.DockedLeft);
            Size panelSize = new Size(newOrderView.Width, newOrderView.Height);
            newOrderPane.Width = 256;
            newOrderPane.SetValue(Infragistics.Windows.DockManager.XamDockManager.FloatingSizeProperty, panelSize);
            Infragistics.Windows.DockManager.XamDockManager.SetFloatingLocation(newOrderPane, GetCenterPosition(panelSize));
            mainDockingManager.Panes.Add(newOrderPane);
        }

        /// <summary>
        /// Opens the options dialog on the Trade tab.
        /// </summary>
        public void NewOrderOnOpenSettings()
        {
            DisplayOptionsDialog(SettingTabEnum.Trade, SettingSubtabEnum.None, null);
        }

        /// <summary>
        /// Opens the options dialog on the Miscellaneous tab.
        /// </summary>
        public void ClockPanelOnOpenSettings()
        {
            DisplayOptionsDialog(SettingTabEnum.Miscellaneous, SettingSubtabEnum.None, null);
        }

        /// <summary>
        /// Builds a new-order view for the symbol named in config. If that symbol is not stored, it
        /// falls back to the first stored symbol, or to Symbol.Default when none are loaded.
        /// </summary>
        private NewOrderView CreateNewOrderView()
        {
            var symbolName = Config.GetSymbolNameByConfiguration();

            var symbol = _controller.GetSymbolsDataStorage().Get(symbolName, false);
            if (symbol == null)
            {
                if (_controller.GetSymbolsDataStorage().ItemsCount > 0)
                    symbol = _controller.GetSymbolsDataStorage().Get(_controller.GetSymbolsDataStorage().Items.FirstOrDefault(), true);
                else
                    symbol = Symbol.Default;
            }

            decimal[] allowedLotSizes;

            // The lot size comes from the resolved symbol, while the view is still given the
            // configured symbol name.
            var lotSize = symbol.GetDefaultVolumes(out allowedLotSizes);

            var newOrderView = new NewOrderView(_controller,
                symbolName, lotSize,
                GetDefaultTradeParameters,
                CheckTraderAvailability,
                OpenModifyOrderDlg,
                GetOrRequestCloseBid,
                GetMarketWatchFavoriteSymbols);
            newOrderView.OpenSettingsCallBack = NewOrderOnOpenSettings;
            newOrderView.OpenNewLadderCallBack = NewLadderOrdersRequest;
            newOrderView.AddFundsCallBack = ViewModel.OnAddFundsRequested;
            return newOrderView;
        }

        /// <summary>
        /// Forwards with default arguments, so it fits the single-argument callback passed to
        /// NewOrderView.
        /// </summary>
        private void OpenModifyOrderDlg(Order order)
        {
            OpenModifyOrderWindow(order);
        }

        /// <summary>
        /// Forwards every option to OpenModifyOrderWindow, including the price-edit flags, the new
        /// price and whether to open on the OCO link tab.
        /// </summary>
        private void OpenModifyOrderDialog(Order order, bool isPendingPrice = false, bool isSl = false, bool isTp = false, decimal newPrice = 0, bool isSelectLinkOcoTab = false)
        {
            OpenModifyOrderWindow(order, isPendingPrice, isSl, isTp, newPrice, isSelectLinkOcoTab);
        }
        #endregion
    }
}
