/*
 * Handles connection, account, order and trade events for the orders grid view model and exposes
 * the grid's context-menu and toolbar commands. Handlers coming from the trading and data sources
 * put UI-facing work onto the application dispatcher. They set the accounting-mode flags (gross,
 * net, cash) and refresh order rows while holding _ordersItemsLockObj. Commands read SelectedItem
 * or SelectedItems and pass the chosen order models to events for other code to act on. Several of
 * them do nothing until IsGrossLogic has a value, which happens once account info has arrived.
 * SetSession and Reset attach and detach the handlers this view model uses.
 */
using System;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using System.Windows.Threading;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DevExpress.Mvvm;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.Settings.Configs;
using Point = System.Drawing.Point;
using System.Drawing;
using Color = System.Windows.Media.Color;
using Size = System.Drawing.Size;
using DevExpress.Xpf.Grid;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel : CollectionViewModelBase<OrderViewModel>, IClipboardSupportable, ISupportServices, IQuoteSubscriber
    {
        #region Service methods
        /// <summary>
        /// Keeps the controller in _session so that Reset can later unsubscribe the same
        /// connection-status handler from it.
        /// </summary>
        private void SetSession(IController ctrl)
        {
            _session = ctrl;
            _session.SubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
        }

        /// <summary>
        /// Detaches this view model's handlers from the controller, feed, trading, trading-data and
        /// session sources. Each block checks its own source for null, so Reset can run when only
        /// some of those sources were ever assigned.
        /// </summary>
        public void Reset()
        {
            if (_controller != null)
                _controller.LanguageChanged -= OnControllerLanguageChanged;

            if (_feeding != null)
                _feeding.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdate);

            if (_trading != null)
            {
                _trading.UnsubscribeOnTradeNotification(OnTradeNotification);
                _trading.UnsubscribeOnBalanceNotification(OnBalanceNotification);
                _trading.UnsubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
                _trading.UnsubscribeOnAssetLogosChanged(OnAssetLogosChanged);
                _trading.UnsubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
                _trading.UnsubscribeOnStocksAsset2LogosVisibilityChanged(OnStocksAsset2LogosVisibilityChanged);
                _trading.UnsubscribeOnProfitLossDisplayModeChanged(OnProfitLossDisplayModeChanged);
                _trading.UnsubscribeOnBasicModeChanged(OnBasicModeChanged);
                _controller.UnsubscribeOnDemoServerFundingStatusUpdated(OnDemoServerFundingStatusUpdated);
            }

            if (_tradingData != null)
            {
                _tradingData.UnsubscribeOnMarginCall(OnTradingMarginCall);
                _tradingData.UnsubscribeOnAccountInfo(OnTradingAccountInfo);
                _tradingData.UnsubscribeOnOrdersUpdate(OnTradingOrdersUpdate);
                _tradingData.UnsubscribeOnNetPositionsUpdate(OnTradingNetPositionsUpdate);
                _tradingData.UnsubscribeOnAccountStateUpdate(OnAccountStateUpdate);
            }

            if (_session != null)
                _session.UnsubscribeOnConnectionStatusUpdate(OnConnectionStatusUpdate);
        }

        /// <summary>
        /// Recomputes nothing itself: the displayed total comes from rebuilding the account state
        /// text out of _currAccountState, which OnAccountStateUpdate has already filled.
        /// </summary>
        private void UpdateTotalProfit()
        {
            SetAccountStateString();
        }

        /// <summary>
        /// Only a trading-side Connected event queues the filter work. UpdateCommands runs for
        /// every status event, on the calling thread.
        /// </summary>
        private void OnConnectionStatusUpdate(object sender, ConnectionStatusEventArgs e)
        {
            if (e.EventSource == ClientSide.Trading && e.State == ConnectionState.Connected)
            {
                // Filters are cleared only when the login or server name differs from the last
                // trade connection, so a reconnect to the same account keeps the user's grid
                // filters.
                Application.Current?.Dispatcher?.BeginInvoke( new Action(() =>
                {
                    // Tuple equality compares login and server name by value, so the same login on
                    // a different server counts as a new account and clears the filters.
                    var newLogin = Tuple.Create(e.Login, e.ServerName);
                    if (_lastLogin == null || !_lastLogin.Equals(newLogin))
                    {
                        _lastLogin = newLogin;
                        // A failing ClearFilter is only logged at debug level. The remaining
                        // clears and UpdateCanAddFunds are then skipped for this connection, but
                        // _lastLogin is already updated.
                        try
                        {
                            GrossOrdersService?.ClearFilter();
                            GrossStrategyOrdersService?.ClearFilter();
                            NetOrdersService?.ClearFilter();
                            NetStrategyOrdersService?.ClearFilter();
                            CashOrdersService?.ClearFilter();
                            CashStrategyOrdersService?.ClearFilter();

                            UpdateCanAddFunds();
                        }
                        catch (Exception ex)
                        {
                            LoggerClass.Instance.Debug(LogSource.Trading, ex.Message);
                        }
                    }
                }), DispatcherPriority.Normal);
            }

            // This call is not dispatched, so it normally runs before the queued filter-clearing
            // work.
            UpdateCommands();
        }

        private void OnTradingMarginCall(AccountInfoLevel level, AccountInfo accInfo)
        {
        }

        /// <summary>
        /// The whole update runs later on the UI dispatcher, so the mode flags and rows change on
        /// the UI thread rather than on the thread that raised the event.
        /// </summary>
        private void OnTradingAccountInfo(AccountInfo prevAccountInfo, AccountInfo accInfo)
        {
            Application.Current?.Dispatcher.BeginInvoke( new Action(() =>
            {
                TokenCommissionInfo currentTokenCommissionInfo;
                lock (_accountInfo)
                {
                    _accountInfo = accInfo;
                    // After the first account info IsGrossLogic is non-null, which enables the
                    // commands that return early on null. Gross and Cash both false means net
                    // logic.
                    IsGrossLogic = _accountInfo.AccountingType == AccountingType.Gross;
                    IsCashLogic = _accountInfo.AccountingType  == AccountingType.Cash;
                    _accountState.IsCashLogic = IsCashLogic;

                    // Only cash accounts read token commission data from the account. Other
                    // accounting types pass a newly constructed TokenCommissionInfo to the update
                    // below.
                    if (IsCashLogic)
                        currentTokenCommissionInfo = _accountInfo.GetTokenCommissionInfo();
                    else
                        currentTokenCommissionInfo = new TokenCommissionInfo();

                    // Trailing stops are enabled only for gross accounting.
                    _isTrailingStopEnabled = _accountInfo.AccountingType == AccountingType.Gross;
                }

                // Notifications for the mode-dependent properties are raised after the account
                // lock is released, so bindings see the new flags together.
                AccountState.UpdateProperties();
                RaisePropertyChanged(UseCashLogicPropertyName);
                RaisePropertyChanged(UseGrossLogicPropertyName);
                RaisePropertyChanged(UseNetLogicPropertyName);
                RaisePropertyChanged(UseTrailingStopPropertyName);
                RaisePropertyChanged(nameof(GrossToolboxConfigInfo));
                RaisePropertyChanged(nameof(NetToolboxConfigInfo));
                RaisePropertyChanged(nameof(CashToolboxConfigInfo));
                UpdateCanAddFunds();
                _accountState.MarginLevelState = accInfo.MarginLevelState;
                
                lock (_ordersItemsLockObj)
                {
                    // Update's result drives two things: when it is true the conversion
                    // subscription is renewed and every row gets the new commission info.
                    // Separately, while commission is enabled, every row's conversion rate is
                    // refreshed on each account update, even if nothing changed.
                    bool isTokenCommissionCurrencyChanged = _tokenCommissionInfo.Update(currentTokenCommissionInfo);
                    bool isTokenCommissionEnabled = currentTokenCommissionInfo.IsTokenCommissionEnabled;

                    if (isTokenCommissionCurrencyChanged)
                        UpdateTokenCommissionCurrencyConversionSubscription();
                    
                    if (isTokenCommissionCurrencyChanged || isTokenCommissionEnabled)
                    {
                        foreach (var order in this._ordersItems.OfType<OrderViewModel>())
                        {
                            if (order is null)
                                continue;
                            
                            if (isTokenCommissionCurrencyChanged)
                                order.UpdateTokenCommission(currentTokenCommissionInfo);
                            
                            if (isTokenCommissionEnabled)
                                UpdateTokenCurrencyConversionRate(order);
                        }
                    }
                }
                
                lock (_ordersItemsLockObj)
                {
                    // The grid list holds no null entry for cash accounts and exactly one for the
                    // others. The Contains checks keep the entry from being duplicated when
                    // account info repeats.
                    if (accInfo.AccountingType == AccountingType.Cash)
                    {
                        if (this._ordersItems.Contains(null))
                            this._ordersItems.Remove(null);
                    }
                    else
                    {
                        if (!this._ordersItems.Contains(null))
                            this._ordersItems.Add(null);
                    }
                }

                // Counts are recomputed after the null entry may have been added or removed.
                UpdateTotalItemsCount();
                UpdateVisibleItemsCount();
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// The pip threshold is copied into the static OrderViewModel.SlTpPipsToWarning, shared by
        /// all rows, before any row is recolored. That way every row uses the new value.
        /// </summary>
        public void UpdateSlTpWarnings()
        {
            OrderViewModel.SlTpPipsToWarning = Config.Instance.Trading.TpSlPips;

            lock (_ordersItemsLockObj)
            {
                foreach (var item in _ordersItems.OfType<OrderViewModel>())
                {
                    item?.UpdateSlTpPriceColors();
                }
            }
        }

        /// <summary>
        /// Each update in the batch goes to the gross path for cash and gross accounts and to the
        /// net path otherwise. Updates that arrive before IsGrossLogic is known are dropped, and
        /// this handler does not dispatch to the UI thread.
        /// </summary>
        private void OnTradingOrdersUpdate(List<ItemsUpdatedEventArgs<Order>> lstArgs)
        {
            foreach (var args in lstArgs)
            {
                if (IsGrossLogic.HasValue)
                {
                    if (IsCashLogic || IsGrossLogic.Value)
                        UpdateOrdersForGross(args);
                    else
                        UpdateOrdersForNet(args);
                }
            }

            // Menu visibility, trailing-stop checks and the commission subscription are refreshed
            // once per batch, not once per update.
            RefreshItemsInContextMenu();
            VerifyTrailingStopOrdersBySymbol();
            UpdateTokenCommissionCurrencyConversionSubscription();
        }

        /// <summary>
        /// Stores the new account state and success flag, then recalculates each row's profit using
        /// the same gross/cash versus net split as order updates.
        /// </summary>
        private void OnAccountStateUpdate(AccountStateUpdatedEventArgs e)
        {
            if (e is null)
                return;

            // If reading the event's properties throws, the handler returns without touching any
            // rows.
            try
            {
                _currAccountState = e.AccountState;
                _isFinancialInfoOk = e.IsSuccess;
            }
            catch
            {
                return;
            }

            bool isBeginSuspendedUpdate;
            lock (_ordersItemsLockObj)
            {
                // Large grids are wrapped in BeginUpdate/EndUpdate. For example, 51 rows are
                // wrapped and 50 are not. The decision is kept in a local so EndUpdate runs only
                // when BeginUpdate did, even if the count changes between the locks.
                isBeginSuspendedUpdate = _ordersItems.Count > 50;
            }

            if (isBeginSuspendedUpdate)
                BeginUpdate();

            lock (_ordersItemsLockObj)
            {
                foreach (var item in _ordersItems.OfType<OrderViewModel>())
                {
                    if (item is null)
                        continue;

                    if (IsGrossLogic.HasValue)
                    {
                        if (IsCashLogic || IsGrossLogic.Value)
                            UpdateGrossOrderProfit(item, _currAccountState);
                        else
                            UpdateNetPositionProfit(item, _currAccountState);
                    }

                    if (_tokenCommissionInfo.IsTokenCommissionEnabled)
                        UpdateTokenCurrencyConversionRate(item);
                }

                // The total is rebuilt after the loop, while still holding the lock, so it
                // reflects the freshly updated rows.
                UpdateTotalProfit();
            }

            if (isBeginSuspendedUpdate)
                EndUpdate();
        }

        /// <summary>
        /// Only notification types that map to a margin level state have an effect; that state is
        /// applied on the UI dispatcher.
        /// </summary>
        private void OnTradeNotification(TradeNotification info)
        {
            MarginLevelState? marginLevelState = info.Type.GetMarginLevelState();
            if (marginLevelState.HasValue)
            {
                Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                {
                    _accountState.MarginLevelState = marginLevelState;
                }), DispatcherPriority.Normal);
            }
        }

        private void OnBalanceNotification(BalanceNotification info)
        {
        }

        private void OnSymbolsUpdate(SymbolListReport symbolsListReport)
        {
        }
        #endregion


        /// <summary>
        /// Order view models are unsubscribed while they are still in the list. Then the list,
        /// trailing-stop state, commission tracking and item count are cleared under the same lock.
        /// </summary>
        public void ClearOrders()
        {
            lock (_ordersItemsLockObj)
            {
                UnsubscribeOfAllOrderVm();

                _ordersItems.Clear();
                ClearTrailingStopOrders();
                ClearOrdersByCommission();
                _trailingStopStoredTicks.Clear();
                _trailingStopPendingItems.Clear();
                ResetTotalItemsCount();
            }

            // The account state is reset and its display text rebuilt outside the lock.
            _currAccountState.Reset();
            SetAccountStateString();
            _isFinancialInfoOk = true;
        }

        private void SetAccountStateString()
        {
            _accountState.UpdateFromModel(_currAccountState, _isFinancialInfoOk);
        }

        public DelegateCommand<string> NewOrderCommand => _newOrderCommand;
        /// <summary>
        /// Sends the selected row's symbol unique name, or null when nothing is selected, together
        /// with the command parameter. Nothing is sent before the accounting mode is known.
        /// </summary>
        private void OnNewOrderCommand(string parameter)
        {
            if (IsGrossLogic == null)
                return;
            var orderVm = SelectedItem;
            string s = null;
            if (orderVm is object)
                s = orderVm.Symbol?.UniqueName;
            NewOrderPressedEvent(s, parameter);
        }

        /// <summary>
        /// Reads and changes grouping only on the gross orders service.
        /// </summary>
        public bool IsGroupBySymbol
        {
            get { return GrossOrdersService.IsGroupedBy(SymbolFieldName); }
            set
            {
                // The early return skips regrouping and the change notification when the value is
                // already set.
                if (IsGroupBySymbol == value)
                    return;

                string expandFields = String.Empty;
                string collapseFields = String.Empty;

                // Exactly one of the two field lists gets SymbolFieldName and the other stays
                // empty. For example, true leads to ChangeGrouping(empty, SymbolFieldName).
                if (value == true)
                    expandFields = SymbolFieldName;
                else
                    collapseFields = SymbolFieldName;

                GrossOrdersService.ChangeGrouping(collapseFields, expandFields);
                RaisePropertyChanged(nameof(IsGroupBySymbol));
            }
        }

        public DelegateCommand<string> GroupByCommand => _groupByCommand;
        private void OnGroupByCommand(string parameter)
        {
            // Only the Symbol column name toggles grouping; other parameters are ignored.
            if (parameter == nameof(Column.Symbol))
                IsGroupBySymbol = !IsGroupBySymbol;
        }

        public DelegateCommand ChangeAutoArrangeGridCommand => _changeAutoArrangeGridCommand;
        private void OnChangeAutoArrangeGridCommand()
        {
            // Cash is tested first because cash accounts also have IsGrossLogic false and would
            // otherwise toggle the net settings.
            if (IsCashLogic)
                CashToolboxConfigInfo.AutoArrange = !CashToolboxConfigInfo.AutoArrange;
            
            else if (IsGrossLogic != null)
            {
                if (IsGrossLogic == true)
                    GrossToolboxConfigInfo.AutoArrange = !GrossToolboxConfigInfo.AutoArrange;
                else
                    NetToolboxConfigInfo.AutoArrange = !NetToolboxConfigInfo.AutoArrange;
            }
        }

        public DelegateCommand ChangeGridLinesVisibilityCommand => _changeGridLinesVisibilityCommand;
        private void OnChangeGridLinesVisibilityCommand()
        {
            // Same mode order as auto-arrange: cash first, then gross or net. Nothing happens
            // while the mode is unknown.
            if (IsCashLogic)
                CashToolboxConfigInfo.GridLines = !CashToolboxConfigInfo.GridLines;
            
            else if (IsGrossLogic != null)
            {
                if (IsGrossLogic == true)
                    GrossToolboxConfigInfo.GridLines = !GrossToolboxConfigInfo.GridLines;
                else
                    NetToolboxConfigInfo.GridLines = !NetToolboxConfigInfo.GridLines;
            }
        }

        public DelegateCommand ModifyOrderCommand => _modifyOrderCommand;
        private void OnModifyOrderCommand()
        {
            // Modification needs a known accounting mode and a selected row; the row's model is
            // passed to the event.
            if (IsGrossLogic == null)
                return;
            
            var orderVm = SelectedItem;
            if (orderVm is object)
                ModifyCloseOrderPressedEvent(orderVm.Model);
        }

        /// <summary>
        /// Visibility is worked out each time it is read, by running the full link check on the
        /// current selection.
        /// </summary>
        public bool IsLinkToOcoPairVisible
        {
            get
            {
                Order order1;
                Order order2;
                return GetSelectedItemsThatCanBeLinkedToOco(out order1, out order2);
            }
        }

        private bool IsBasicMode => Config.Instance.MiscellaneousConfig.IsBasicMode;

        void OnBasicModeChanged(object sender, EnabledEventArgs e)
        {
            RefreshItemsInContextMenu();
        }

        void RefreshItemsInContextMenu()
        {
            RaisePropertyChanged(() => IsLinkToOcoPairVisible);
            RaisePropertyChanged(() => IsUnlinkOcoVisible);
            RaisePropertyChanged(() => IsStrategyItemAndAdvancedMode);
        }

        /// <summary>
        /// Returns false in basic mode, without a selection, or unless IsGrossLogic is exactly
        /// false. With one selected row it yields only order1, when any non-null row in the grid
        /// can link with it. With two rows it yields both, when the first can link to the second.
        /// Any other selection count gives false.
        /// </summary>
        bool GetSelectedItemsThatCanBeLinkedToOco(out Order order1, out Order order2)
        {
            order1 = null;
            order2 = null;

            if (IsBasicMode || SelectedItems == null ||
                IsGrossLogic != false)
                return false;

            switch (SelectedItems.Count)
            {
                case 1:
                    {
                        OrderViewModel orderVm = this.SelectedItems[0];

                        if (orderVm?.Model == null)
                            return false;

                        lock (_ordersItemsLockObj)
                        {
                            // The scan over all grid rows is done under the items lock because
                            // other handlers change the list.
                            if (_ordersItems.OfType<OrderViewModel>().Where(i=>i != null).Select(l=>l.Model).Where(o => orderVm.Model.CanLinkToOcoPair(o)).Any())
                            {
                                order1 = orderVm?.Model;
                                return true;
                            }
                        }
                    }
                    return false;
                case 2:
                    {
                        OrderViewModel orderVm1 = SelectedItems[0];
                        OrderViewModel orderVm2 = SelectedItems[1];

                        if (orderVm1?.Model == null)
                            return false;

                        if (orderVm2?.Model == null)
                            return false;

                        if (orderVm1.Model.CanLinkToOcoPair(orderVm2.Model))
                        {
                            order1 = orderVm1.Model;
                            order2 = orderVm2.Model;
                            return true;
                        }
                    }
                    return false;
                default:
                    return false;
            }
        }

        public DelegateCommand LinkToOcoPairCommand => _linkToOcoPairCommand;
        /// <summary>
        /// The check is repeated at execution time rather than relying on the menu state. Two
        /// orders are linked directly; a single order opens the modify dialog with true passed.
        /// </summary>
        void OnLinkToOcoPair()
        {
            Order order1, order2;
            GetSelectedItemsThatCanBeLinkedToOco(out order1, out order2);

            if (order1 != null && order2 != null)
                LinkTwoOcoOrdersEvent.Invoke(order1, order2);
            else if (order1 != null)
                OpenModifyOrderDialogRequest.Invoke(order1, true);
        }

        public DelegateCommand UnlinkOcoCommand => _unlinkOcoCommand;

        /// <summary>
        /// Shown only for a single selected row, with IsGrossLogic false and the row's order
        /// already flagged one-cancels-the-other.
        /// </summary>
        public bool IsUnlinkOcoVisible => SelectedItems != null && SelectedItems.Count == 1 && IsGrossLogic == false && SelectedItems[0].Model.OneCancelsTheOtherFlag;

        void OnUnlinkOco()
        {
            var orderVm = SelectedItem;
            if (orderVm is object)
                UnlinkOcoEvent.Invoke(orderVm.Model);
        }

        public bool IsStrategyItemAndAdvancedMode
        {
            get
            {
                // True only for a single selected strategy row outside basic mode.
                return SelectedItems != null && SelectedItems.Count == 1 && SelectedItems[0].IsStrategy && !IsBasicMode;
            }
        }

        public DelegateCommand UnlinkOcoAndDeleteCommand => _unlinkOcoAndDeleteCommand;

        /// <summary>
        /// Passes the selected row's model to the unlink-and-delete event; with no selection
        /// nothing is raised.
        /// </summary>
        internal void OnUnlinkOcoAndDelete()
        {
            var orderVm = SelectedItem;
            if (orderVm is object)
                UnlinkOcoAndDeleteEvent.Invoke(orderVm.Model);
        }

        internal void OnDeleteOco()
        {
            var orderVm = SelectedItem;
            if (orderVm is object)
            {
                // In one-click trading mode the close goes ahead without asking the
                // user for a reason.
                bool DontAskForReason = Config.OneClickTrading == OneClickTradingModes.oneClickTrading;

                CloseOrderPressed.Invoke(orderVm.Model, DontAskForReason);
            }
        }

        public DelegateCommand OrderStatusAlertCommand => _orderStatusAlertCommand;
        /// <summary>
        /// Raises the alert event with the selected row's model and does not check the accounting
        /// mode.
        /// </summary>
        private void OnOrderStatusAlertCommand()
        {
            var orderVm = SelectedItem;
            if (orderVm is object)
                OrderStatusAlertEvent(orderVm.Model);
        }

        public DelegateCommand CloseSelectedOrdersCommand => _closeSelectedOrdersCommand;
        /// <summary>
        /// All selected rows are sent as one list of models in a single event. An empty selection
        /// or an unknown mode raises nothing.
        /// </summary>
        private void OnCloseSelectedOrdersCommand()
        {
            if (IsGrossLogic == null)
                return;

            if (SelectedItems != null && SelectedItems.Count > 0)
                CloseSeveralOrdersEvent(SelectedItems.Select(vm=>vm.Model).ToList());
        }

        public DelegateCommand ReverseSelectedOrdersCommand => _reverseSelectedOrdersCommand;
    }
}
