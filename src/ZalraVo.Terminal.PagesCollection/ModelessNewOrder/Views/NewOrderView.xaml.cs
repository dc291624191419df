/*
 * Code-behind for the new-order window. It reacts to connection, login, symbol, tick, bar,
 * account, request-status and execution-report callbacks, and to changes in the trading settings.
 * The results go into the order body model, its view model and the body control. Most handlers
 * move their work onto the UI thread through the Dispatcher. The handlers share state such as
 * _symbol, _lastTick, _requests, the symbol-arrival flags and the slippage fields. Slippage values
 * are converted from their stored unit into the configured unit and copied to the main controls
 * and to the OCO, OTA and OBD legs. Placed requests stay in _requests until a final report or
 * status is matched.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.ControlsLibrary;
using ZalraVo.Terminal.Core;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.SymbolProperties;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using Configs = ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Interaction logic for NewOderView.xaml
    /// </summary>
    public partial class NewOrderView : UserControl, IQuoteSubscriber, IBarSubscriber
    {
        /// <summary>
        /// Converts the profile's market and stop slippage into the configured slippage unit and
        /// writes the results to every slippage control. The profile is saved through the
        /// controller only when its unit changed.
        /// </summary>
        private void UpdateSlippageControls(Symbol symbol, ISlippageControlProfile profile, FeedTick lastTick)
        {
            // Without a profile nothing is converted and the controls keep their current values.
            if (profile == null)
                return;

            // When called from a feed thread, the method re-enters itself synchronously on the UI
            // thread, so every control write below runs on the dispatcher thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => UpdateSlippageControls(symbol, profile, lastTick));
            }
            else
            {
                // This flag stays true for every control write below and is cleared only after the
                // profile has been handled.
                _isSlippageInitialising = true;

                // The old unit is read before the next line overwrites it, because the stored
                // values are still in that unit. For example, a profile held in pips with a
                // configured unit of percent has its values converted from pips to percent.
                var profileSlippageType = profile.SlippageType;
                profile.SlippageType = Configs.Config.Instance.Trading.SlippageType;
                // The best price may come back without a value. In that case OnTick calls this
                // method again on later ticks until a value exists.
                _bestPriceForSlippageCalculation = CalculateBestPriceForSlippageCalculation(lastTick, symbol);

                decimal slippageForMarket;
                // Default or unset market slippage comes from the symbol's default, in the
                // symbol's own unit. A missing symbol gives 0 in pips.
                if (profile.IsDefaultSlippageForMarket || profile.SlippageForMarket == null)
                {
                    slippageForMarket = symbol.ConvertSlippage(
                        (symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault(),
                        symbol?.SlippageType ?? SlippageType.InPips,
                        Configs.Config.Instance.Trading.SlippageType,
                        _bestPriceForSlippageCalculation);
                }
                else
                {
                    // The profile value is rewritten in place in the new unit, so it matches the
                    // SlippageType set just above. A later save then stores consistent data.
                    profile.SlippageForMarket =
                        (double?)symbol.ConvertSlippage((profile.SlippageForMarket).GetDecimalOrDefault(),
                            profileSlippageType, Configs.Config.Instance.Trading.SlippageType,
                            _bestPriceForSlippageCalculation);
                    // Value always exists here, because the converted decimal was just cast and
                    // assigned.
                    slippageForMarket = (decimal)profile.SlippageForMarket.Value;
                }

                decimal slippageForStop;
                // Stop slippage uses the pending price in spinPending2 as its reference price
                // instead of the best tick price.
                if (profile.IsDefaultSlippageForStop || profile.SlippageForStop == null)
                {
                    slippageForStop = symbol.ConvertSlippage(
                        (symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault(),
                        symbol?.SlippageType ?? SlippageType.InPips,
                        Configs.Config.Instance.Trading.SlippageType,
                        newOrderBody.spinPending2.Value);
                }
                else
                {
                    profile.SlippageForStop =
                        (double?)symbol.ConvertSlippage((profile.SlippageForStop).GetDecimalOrDefault(),
                            profileSlippageType, Configs.Config.Instance.Trading.SlippageType,
                            newOrderBody.spinPending2.Value);
                    slippageForStop = (decimal)profile.SlippageForStop.Value;
                }

                // The controls are set up for the configured unit before the values are written
                // into them.
                newOrderBody.InitializeSlippageControls(Configs.Config.Instance.Trading.SlippageType);
                newOrderBody.SetSlippageForMarket(slippageForMarket);
                newOrderBody.SetSlippageForStop(slippageForStop);

                //oco
                _newOrderBodyViewModel.InitializeOcoSlippageControls();
                // Every OCO, OTA and OBD leg takes the stop slippage, not the market slippage.
                _newOrderBodyViewModel.OcoOrder1Vm.SetSlippageValue(slippageForStop);
                _newOrderBodyViewModel.OcoOrder2Vm.SetSlippageValue(slippageForStop);

                //ota
                _newOrderBodyViewModel.InitializeOtaSlippageControls();
                _newOrderBodyViewModel.OtaOrder1Vm.SetSlippageValue(slippageForStop);
                _newOrderBodyViewModel.OtaOrder2Vm.SetSlippageValue(slippageForStop);

                //obd
                _newOrderBodyViewModel.InitializeObdSlippageControls();
                _newOrderBodyViewModel.ObdOrderVm.SetSlippageValue(slippageForStop);

                // The profile is persisted only when its unit was converted. When the unit is
                // unchanged, the in-place rewrite is not saved from here.
                if (profileSlippageType != Configs.Config.Instance.Trading.SlippageType)
                    _controller.UpdateSlippageControlProfile(symbol, profile);

                _isSlippageInitialising = false;
            }
        }

        /// <summary>
        /// Asks the host callback for the symbol's volume steps and iceberg steps, rounds the
        /// volume, and feeds both lists to the main model and to the OCO, OTA, ladder and OBD
        /// panels.
        /// </summary>
        private void UpdateNewSymbolVolume(Symbol symbol, decimal volume = 0)
        {
            if (symbol == null)
                return;

            // The arrays start empty, so a missing callback gives empty step lists rather than
            // null ones.
            decimal[] volumeSteps = new decimal[0], icebergVolumeSteps = new decimal[0];
            var uniqueName = symbol.UniqueName;

            // Both the name and the volume are passed by ref, so the callback can replace the
            // requested volume.
            GetVolumesBySymbolCallBack?.Invoke(ref uniqueName, ref volume, out volumeSteps, out icebergVolumeSteps);

            // Rounds to the volume step precision of _newOrder.Symbol, not of the symbol argument.
            // Math.Round uses banker's rounding by default: with precision 2, 1.23456 becomes 1.23
            // and 0.125 becomes 0.12.
            volume = (decimal)Math.Round((double)volume, _newOrder.Symbol.VolumeStepPrecision());

            _newOrderBodyModel.SetVolumes(volumeSteps, volume);
            _newOrderBodyModel.SetIcebergVolumes(icebergVolumeSteps, true);

            //oco
            _newOrderBodyViewModel.UpdateOcoVolumesBySymbol(symbol, volumeSteps, volume, icebergVolumeSteps, true, true);

            //ota
            _newOrderBodyViewModel.UpdateOtaVolumesBySymbol(symbol, volumeSteps, volume, icebergVolumeSteps, true, true);

            //ladder
            _newOrderBodyViewModel.UpdateLadderVolumesBySymbol(symbol, volumeSteps, volume, icebergVolumeSteps, true, true);

            //obd
            _newOrderBodyViewModel.UpdateObdVolumesBySymbol(symbol, volumeSteps, volume, icebergVolumeSteps, true, true);

            // A zero volume leaves the existing order amounts alone. A positive volume sets all
            // four amounts from the model's Volume after SetVolumes, converted from lots.
            if (volume > 0)
                _newOrderMarketBuy.Amount = _newOrderLimit.Amount = _newOrderStop.Amount = _newOrder.Amount =
                    _newOrder.Symbol.LotQtyToVolume(_newOrderBodyModel.Volume);
        }

        /// <summary>
        /// Reuses the volume callback with a null name so the callback can supply the default
        /// symbol name. The volume outputs are thrown away, and a missing callback gives null.
        /// </summary>
        private string GetDefaultSymbolName()
        {
            decimal[] dummy1;
            decimal[] dummy2;
            decimal dummy3 = 0;
            string symbolName = null;

            GetVolumesBySymbolCallBack?.Invoke(ref symbolName, ref dummy3, out dummy1, out dummy2);

            return symbolName;
        }


        /// <summary>
        /// Runs on the UI thread. The limit button stays enabled when the price is OK and also when
        /// the state is TakerFeePrice.
        /// </summary>
        private void OnLimitOrderValidator_ValidationChangedEvent(object sender, OrderValidationChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                var isEnabled = e.State == OrderValidationState.OK || e.State == OrderValidationState.TakerFeePrice;
                _newOrderBodyModel.LimitButtonIsEnabled = isEnabled;
                DefineIsLimitPriceCorrect(e.State);
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Stop validator counterpart of the limit handler above, run on the UI thread.
        /// </summary>
        private void OnStopOrderValidator_ValidationChangedEvent(object sender, OrderValidationChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                // A stop price that triggers at once is still a valid stop, so the button stays
                // enabled in that state as well as in OK.
                var isEnabled = e.State == OrderValidationState.OK || e.State == OrderValidationState.ActivationPrice;
                _newOrderBodyModel.StopButtonIsEnabled = isEnabled;
                DefineIsStopPriceCorrect(e.State);
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// The limit and stop validators share PendingPriceState. Each one writes it only while its
        /// own order type is selected, so one validator's results never overwrite the other's.
        /// </summary>
        public void DefineIsLimitPriceCorrect(OrderValidationState eState)
        {
            if (_newOrderBodyModel.CurrentOrderType == OrderType.Limit)
            {
                _newOrderBodyViewModel.PendingPriceState = ValidationHelper.GetPendingPriceState(eState);
            }
        }

        /// <summary>
        /// Both Stop and StopLimit orders use the stop validator's result.
        /// </summary>
        public void DefineIsStopPriceCorrect(OrderValidationState eState)
        {
            if (_newOrderBodyModel.CurrentOrderType == OrderType.Stop || _newOrderBodyModel.CurrentOrderType == OrderType.StopLimit)
            {
                _newOrderBodyViewModel.PendingPriceState = ValidationHelper.GetPendingPriceState(eState);
            }
        }

        #region Callbacks

        /// <summary>
        /// Runs asynchronously on the UI thread. Only Online and the three transitional states
        /// change anything.
        /// </summary>
        private void OnConnectionStatusChanged(object sender, ConnectionStatusEventArgs e)
        {
            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                switch (e.State)
                {
                    case ConnectionState.Online:
                        // A re-init happens only after the trade session is online and the symbol list
                        // has arrived. It keeps the chosen symbol if one was set, or else uses the
                        // default.
                        if (e.EventSource == ClientSide.Trading && _isSymbolsArrived)
                        {
                            Init(_isSymbolInitialized ? _uniqueSymbolName : GetDefaultSymbolName());
                        }
                        break;
                    case ConnectionState.Connecting:
                    case ConnectionState.Reconnecting:
                    case ConnectionState.Disconnecting:
                        // When the feed starts to reconnect, the symbols are marked as stale.
                        // OnSymbolsUpdated then clears the lists before the next init.
                        if (e.EventSource == ClientSide.Feeding)
                        {
                            _isSymbolsArrived = false;
                        }
                        break;
                    // A failed connection needs no action here. The stale-symbol flag is set by
                    // the transitional states instead.
                    case ConnectionState.ConnectionFailed:
                        break;
                    default:
                        break;
                }
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Runs synchronously, so the reset is finished before the login event returns. Because
        /// _isSymbolInitialized is now false, the next init uses the default symbol name instead of
        /// the previously chosen one.
        /// </summary>
        private void OnLogInNotification(object sender, LogInNotificationEventArgs e)
        {
            this.Dispatcher.Invoke((new Action(() =>
            {
                _isSymbolInitialized = false;
                _newOrderBodyViewModel?.ClearInMemorySymbols();
                _newOrderBodyViewModel?.ClearSelectedSymbol();
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Handles only finished NewOrderRequest statuses that belong to this window's own
        /// _requests. Matching statuses unlock the body and show the result. The request itself is
        /// removed later, by the execution report handler or by the OTA failure path.
        /// </summary>
        private void OnRequestStatusUpdated(object sender, RequestStatusEventArgs e)
        {
            if (e.Status.Result == RequestResult.InProgress)
                return;

            if (e.Status is NewOrderRequest nor)
            {
                this.Dispatcher.BeginInvoke((new Action(() =>
                {
                    if (_requests.Contains(nor))
                    {
                        IsPendingOperation = false;
                        EnableNewOrderBody(true);

                        // The third argument marks the message as a funds or asset shortage when
                        // the result is NoMoneyOrNoAsset.
                        ShowLocalMessageBox(true, e.Status.ToLocalizedString(), e.Status.Result == RequestResult.NoMoneyOrNoAsset);
                        ShowMessageIfOtaStrategyIsNotDone(e);
                    }
                })), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Converts the lot quantity into a volume, copies it to all four order objects and the
        /// in-mio display, recalculates both balances, and revalidates the stop price against the
        /// last tick.
        /// </summary>
        private void OnVolumeChanged()
        {
            if (_symbol != null)
            {
                var volume = _symbol.LotQtyToVolume(_newOrderBodyModel.Volume);
                _newOrderMarketBuy.Amount = _newOrderLimit.Amount = _newOrderStop.Amount = _newOrder.Amount = volume;
                _newOrderBodyModel.VolumeInMio = (double)volume;
                CalculateLockedAvailableBalance();
                CalculateMarketAvailableBalance();
                _orderValidationNotifierStop?.UpdateQuotes(_lastTick, true);
            }
        }

        /// <summary>
        /// The overlay grid is hidden when trading is enabled and shown over the body when it is
        /// disabled.
        /// </summary>
        private void EnableNewOrderBody(bool state)
        {
            gridDisableTrading.Visibility = state ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        #region INewOrderView IOperationAvailibilityNotifier
        /// <summary>
        /// The title comes from the "Strings" localization dictionary.
        /// </summary>
        public string GetTitle()
        {
            return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "newOrderDialogTitle");
        }

        /// <summary>
        /// Refreshes the localized texts, re-initializes the main, OCO, OTA and OBD slippage
        /// controls for the configured unit, and recalculates the ladder balance.
        /// </summary>
        public void UpdateLanguage()
        {
            _newOrderBodyViewModel?.UpdateTimeInForceLanguage();
            _newOrderBodyViewModel?.UpdateTooltips();
            _newOrderBodyViewModel?.UpdatePlacePendingButtonsText();
            _newOrderBodyViewModel?.UpdateLocalizedStrings();

            newOrderBody.InitializeSlippageControls(Configs.Config.Instance.Trading.SlippageType);

            _newOrderBodyViewModel?.InitializeOcoSlippageControls();
            _newOrderBodyViewModel?.InitializeOtaSlippageControls();
            _newOrderBodyViewModel?.InitializeObdSlippageControls();

            //update Ladder Panel
            CalculateLadderLockedAvailableBalance();
        }
        #endregion

        #region IQoteService

        /// <summary>
        /// The first call after the feed marked the symbols stale clears the selected symbol and
        /// the cached lists. Every call then re-initializes with the saved name, or with the
        /// default name before the first init. For example, after a login the default name is used
        /// once, and later updates keep _uniqueSymbolName.
        /// </summary>
        public void OnSymbolsUpdated()
        {
            if (!_isSymbolsArrived)
            {
                _newOrderBodyViewModel?.ClearSelectedSymbol();
                _newOrderBodyViewModel?.ClearInMemorySymbols();
                _isSymbolsArrived = true;
            }
            Init(_isSymbolInitialized ? _uniqueSymbolName : GetDefaultSymbolName(), 0, OrderType.Market, OrderSide.Buy, 0, false, false, true);
            _isSymbolInitialized = true;
        }

        public void UpdateMarketWatchSymbols(List<string> marketWatchSymbolNames)
        {
            _newOrderBodyViewModel?.UpdateMarketWatchSymbols(marketWatchSymbolNames);
        }

        /// <summary>
        /// The favourites list is null when there is no callback. In that case the market watch
        /// list stays unchanged.
        /// </summary>
        public void InitMarketWatchSymbols()
        {
            List<string> symbols = GetMarketWatchFavoriteSymbolsCallBack?.Invoke();
            if (symbols != null)
                _newOrderBodyViewModel?.UpdateMarketWatchSymbols(symbols, false);
        }

        /// <summary>
        /// Optionally rebuilds the traded symbol list, then unlocks the body and selects the
        /// order's symbol. VolumeInMio is also set from the order amount.
        /// </summary>
        private void SetInitialState(bool initSymbolsList)
        {
            if (initSymbolsList)
                _newOrderBodyViewModel.UpdateTradedSymbolsCollection(true);
            EnableNewOrderBody(true);
            _newOrderBodyViewModel.SelectSymbol(_newOrder.Symbol?.UniqueName);
            _newOrderBodyModel.VolumeInMio = (double)_newOrder.Amount;
        }

        /// <summary>
        /// The cheap filters run on the feed thread: stopped updates, null ticks, no symbol, or a
        /// tick for another symbol. Everything else runs later on the UI thread.
        /// </summary>
        public void OnTick(FeedTick tick)
        {
            if (_stopGettingTicks || tick == null || _symbol == null || _symbol.UniqueName != tick.Symbol) { return; }

            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                var oldTick = _lastTick;
                // Out-of-order ticks are dropped. If the last tick of the same symbol is at
                // 10:00:05, an incoming tick stamped 10:00:03 is ignored.
                if (oldTick != null && oldTick.Time > tick.Time && tick.Symbol == oldTick.Symbol)
                    return;
                _lastTick = tick;
                _newOrderBodyModel.UpdateLastTick(_lastTick);

                newOrderBody.OnTickArrived(_lastTick);
                _orderValidationNotifierStop?.UpdateQuotes(_lastTick, false);

                // Pending IOC orders are checked with the IOC-specific quote update. Other pending
                // limit orders use the normal one.
                if (_newOrderBodyViewModel != null && _newOrderBodyViewModel.IsPendingOrderIoc)
                {
                    _orderValidationNotifierLimit?.UpdateQuotesIoc(_lastTick);
                }
                else
                {
                    _orderValidationNotifierLimit?.UpdateQuotes(_lastTick, false);
                }
                CalculateMarketAvailableBalance();

                // Slippage is recomputed from ticks only until a best price is known. After that,
                // ticks no longer touch the slippage controls.
                if (!_bestPriceForSlippageCalculation.HasValue)
                    UpdateSlippageControls(_symbol, _newOrderBodyModel.SlippageControlMdl, _lastTick);

            }
            )), DispatcherPriority.Normal);
        }

        /// <summary>
        /// The symbol check runs on the UI thread, after any symbol change queued before it. A live
        /// bar from today sets the high and low. A closed bar, or one from another day, resets
        /// them, and the slider is refreshed in both cases.
        /// </summary>
        public void OnBar(PairBarUpdate pairBarUpdate)
        {
            if (pairBarUpdate?.PairBar == null || string.IsNullOrEmpty(pairBarUpdate.Symbol)) { return; }

            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                if (_symbol == null || _symbol.UniqueName != pairBarUpdate.Symbol) return;
                if (!pairBarUpdate.IsClosedBarUpdate && pairBarUpdate.PairBar.IsTodayBar(DateTime.UtcNow))
                    _newOrderBodyModel?.UpdateHighLowByBar(pairBarUpdate.PairBar);
                else
                    _newOrderBodyModel?.ResetHighLow();
                _newOrderBodyViewModel?.UpdateHighLowSlider();
            })), DispatcherPriority.Normal);
        }

        #endregion

        #region ITradeListener Members

        /// <summary>
        /// Stores the new account info on the UI thread and then re-evaluates the profit conversion
        /// subscription against it.
        /// </summary>
        private void OnAccountInfo(AccountInfo prevAccInfo, AccountInfo accInfo)
        {
            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                _newOrderBodyModel.AccountInfo = accInfo;
                ManageProfitConversionSubscription();
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Fetches the account info from the controller only when none is cached or the cached one
        /// is invalid. Otherwise the stored instance is returned.
        /// </summary>
        private AccountInfo GetAccountInfo()
        {
            if (_newOrderBodyModel.AccountInfo == null || !_newOrderBodyModel.AccountInfo.IsValid)
                _newOrderBodyModel.AccountInfo = _controller.GetAccountInfo();

            return _newOrderBodyModel.AccountInfo;
        }
        /// <summary>
        /// Stores the session info and looks up the status group of the current symbol. The chart
        /// is redrawn only when the annotations report that the symbol's session status changed.
        /// Any exception inside the dispatched action is swallowed.
        /// </summary>
        private void OnTradeSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                try
                {
                    _newOrderBodyModel.TradeSessionInfo = e.Info;

                    StatusGroupInfo info = e.Info?.StatusGroups?.Find(g => g.StatusGroupId == _symbol?.StatusGroupId);
                    if (info != null && _tickChart.Annotations.ChangeSymbolSessionStatus(info.DisabledFeatures.GetClientSymbolSessionStatus()))
                        _tickChart.RefreshChartCtrl();
                }
                catch { /* Ignore */ }
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Only cash accounts take the available balance from account state updates.
        /// </summary>
        private void OnAccountStateUpdate(AccountStateUpdatedEventArgs e)
        {
            if (IsCashAccount == false)
                return;

            UpdateAvailableBalance(e.AccountState, false);
        }
        #endregion

        /// <summary>
        /// Matches the report to a tracked request by its client order id or its original client
        /// order id. Notifications are shown only when the report has a client order id and passes
        /// the timeout check.
        /// </summary>
        private void OnExecutionReportReceived(ExecutionReport er)
        {
            // PendingNew reports are dropped before dispatching, so the PendingNew case in the
            // switch below is never reached from here.
            if (er.Order.Status == OrderStatus.PendingNew)
                return;
            this.Dispatcher.BeginInvoke((new Action(() =>
            {
                var request = _requests.FirstOrDefault(n =>
                                n.CliendOrderId == er.Order.ClientOrderId || n.CliendOrderId == er.Order.OrigClientOrderId);
                if (!string.IsNullOrEmpty(er.Order.ClientOrderId) && request != null && IsShowNotificationAccordingTimeout(er))
                {
                    // A rejected execution unlocks the body, ends the pending operation and shows
                    // the message, with the insufficient-funds flag taken from the report.
                    if (er.ExecType == ExecutionType.Rejected)
                    {
                        EnableNewOrderBody(true);
                        IsPendingOperation = false;
                        ShowLocalMessageBox(true, er.ToLocalizedString(), er.IsInsufficientFundsError());
                    }
                    else
                    {
                        switch (er.Order.Status)
                        {
                            case OrderStatus.PendingNew: break;
                            case OrderStatus.Filled:
                            case OrderStatus.PartiallyFilled:
                            case OrderStatus.Canceled:
                            case OrderStatus.Expired:
                                EnableNewOrderBody(true);
                                IsPendingOperation = false;
                                ShowLocalMessageBox(true, er.ToLocalizedString(), er.IsInsufficientFundsError());
                                break;
                            // A rejected order status ends the pending operation and shows the
                            // message, but does not change the overlay.
                            case OrderStatus.Rejected:
                                IsPendingOperation = false;
                                ShowLocalMessageBox(true, er.ToLocalizedString());
                                break;
                            // For New, Calculated and Activated orders a message is shown, while
                            // the body overlay and the pending flag stay as they are.
                            case OrderStatus.New:
                            case OrderStatus.Calculated:
                            case OrderStatus.Activated:
                                ShowLocalMessageBox(true, er.ToLocalizedString());
                                break;
                        }
                    }
                    // remove request from collection of requests only after showing notification!
                    if (er.IsLastReportInRange())
                    {
                        // The request stays tracked when the report belongs to the second order of
                        // an OTA pair, so later reports for that pair still find it.
                        if (er.Order == null || !er.Order.IsSecondOrderInOta)
                            _requests.Remove(request);
                    }
                }
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Applies when an OperationOverload status comes for a request triggered by another order,
        /// meaning it has a nonzero OrderIdTriggeredBy. All tracked requests are dropped and a
        /// localized OTA-failure message follows the generic one.
        /// </summary>
        private void ShowMessageIfOtaStrategyIsNotDone(RequestStatusEventArgs e)
        {
            if (e.Status.Result == RequestResult.OperationOverload && e.Status is NewOrderRequest newOrderRequest && newOrderRequest.OrderIdTriggeredBy != null && newOrderRequest.OrderIdTriggeredBy != 0)
            {
                _requests.Clear();

                string failedStrategymessage = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "otaStrategyFailed");
                ShowLocalMessageBox(true, failedStrategymessage, false);
            }
        }

        /// <summary>
        /// Any order update only re-applies the last tick to the model. The update arguments are
        /// not read.
        /// </summary>
        private void OnOrdersUpdate(List<ItemsUpdatedEventArgs<Order>> lstArgs)
        {
            _newOrderBodyModel.UpdateLastTick(_lastTick);
        }
        /// <summary>
        /// After the lots-or-mio setting flips, the min and max volumes are refreshed and the
        /// depth-of-market unit is set to the opposite of lots. The volumes are then rebuilt with a
        /// zero volume, so the amounts change only if the callback returns a positive volume.
        /// </summary>
        private void OnVolumeInLotsChanged(object sender, EventArgs eventArgs)
        {
            if (_newOrderBodyModel != null)
            {
                _newOrderBodyModel.UpdateMinMaxTradeVolumes(_symbol);
                _newOrderBodyModel.IsDepthOfMarketInMio = !Configs.Config.Instance.Trading.IsVolumeInLots;
            }
            UpdateNewSymbolVolume(_symbol);
            if (_newOrderBodyViewModel != null)
                _newOrderBodyViewModel.DmOnSymbolChanged();
            ChangeLinesByOrderType();
        }

        /// <summary>
        /// Only Gross and Net accounts react. The spin boxes and strategy stop levels are rebuilt
        /// synchronously from the current account state.
        /// </summary>
        private void OnStopLevelTypeChanged(object sender, EventArgs eventArgs)
        {
            if (AccountType == AccountingType.Gross || AccountType == AccountingType.Net)
            {
                Dispatcher.Invoke((new Action(() =>
                {
                    newOrderBody.StopLevelType = Configs.Config.Instance.Trading.StopLevelType;
                    var acc = _controller.GetAccountState();
                    var symbol = _symbol;
                    if (symbol != null)
                    {
                        newOrderBody.InitializeStopLevelSpinBoxes(symbol, acc);
                        _newOrderBodyViewModel.UpdateStrategyStopLevelControls(symbol, acc, _tpBackgroundInProfit,
                            _slBackgroundInProfit, false);
                    }
                })), DispatcherPriority.Normal);
            }
        }

        private void OnHistogramOptionsChanged(object sender, EventArgs eventArgs)
        {
            _newOrderBodyModel.Level2Mdl.UpdateHistogramOptions();
        }

        /// <summary>
        /// Runs synchronously and does nothing unless the model's unit differs from the configured
        /// unit. The model's old unit is the source for converting values the user entered, and the
        /// symbol's own unit is the source for default values.
        /// </summary>
        private void OnSlippageTypeChanged(object sender, EventArgs eventArgs)
        {
            Dispatcher.Invoke((new Action(() =>
            {
                _isSlippageInitialising = true;
                var modelSlippageType = _newOrderBodyModel.SlippageControlMdl.SlippageType;
                if (modelSlippageType != Configs.Config.Instance.Trading.SlippageType)
                {
                    _newOrderBodyModel.SlippageControlMdl.SlippageType = Configs.Config.Instance.Trading.SlippageType;
                    // The spin values are read before the controls are re-initialized, so the
                    // numbers still in the old unit are kept for the conversion.
                    decimal slippageForMarket = newOrderBody.spinSlippageForMarket.Value;
                    decimal slippageForStop = newOrderBody.spinSlippageForStop.Value;

                    newOrderBody.InitializeSlippageControls(Configs.Config.Instance.Trading.SlippageType);
                    _newOrderBodyViewModel.InitializeOcoSlippageControls();
                    _newOrderBodyViewModel.InitializeOtaSlippageControls();
                    _newOrderBodyViewModel.InitializeObdSlippageControls();

                    _bestPriceForSlippageCalculation = CalculateBestPriceForSlippageCalculation(_lastTick, _symbol);

                    var defSlippage = (_symbol?.DefaultSlippage ?? 0).GetDecimalOrDefault();
                    var symbolSlippageType = _symbol?.SlippageType ?? SlippageType.InPips;

                    if (_newOrderBodyModel.IsDefaultSlippageForMarket)
                        newOrderBody.SetSlippageForMarket(_symbol.ConvertSlippage(defSlippage,
                            symbolSlippageType, Configs.Config.Instance.Trading.SlippageType, _bestPriceForSlippageCalculation));
                    else
                        newOrderBody.SetSlippageForMarket(_symbol.ConvertSlippage(slippageForMarket,
                            modelSlippageType, Configs.Config.Instance.Trading.SlippageType, _bestPriceForSlippageCalculation));

                    // As in UpdateSlippageControls, stop slippage is converted against the pending
                    // price. The result is shared with every OCO, OTA and OBD leg.
                    var slippageForStopResult = _newOrderBodyModel.IsDefaultSlippageForStop ?
                        _symbol.ConvertSlippage(defSlippage,
                            symbolSlippageType, Configs.Config.Instance.Trading.SlippageType, newOrderBody.spinPending2.Value) :
                        _symbol.ConvertSlippage(slippageForStop,
                            modelSlippageType, Configs.Config.Instance.Trading.SlippageType, newOrderBody.spinPending2.Value);

                    newOrderBody.SetSlippageForStop(slippageForStopResult);
                    _newOrderBodyViewModel.OcoOrder1Vm.SetSlippageValue(slippageForStopResult);
                    _newOrderBodyViewModel.OcoOrder2Vm.SetSlippageValue(slippageForStopResult);

                    _newOrderBodyViewModel.OtaOrder1Vm.SetSlippageValue(slippageForStopResult);
                    _newOrderBodyViewModel.OtaOrder2Vm.SetSlippageValue(slippageForStopResult);

                    _newOrderBodyViewModel.ObdOrderVm.SetSlippageValue(slippageForStopResult);

                    // The profile is saved after every unit change handled here, with its
                    // SlippageType already updated above.
                    _controller.UpdateSlippageControlProfile(_symbol, _newOrderBodyModel.SlippageControlMdl);
                }
                _isSlippageInitialising = false;
            })), DispatcherPriority.Normal);
        }
    }
}
