/*
 * For cash accounts, works out how much of a symbol's two assets a planned order would lock,
 * compares that with what is available, and can fill the volume field with the largest amount the
 * balance covers. Asset X is shown in the symbol's margin currency and asset Y in its profit
 * currency. UpdateAvailableBalance and UpdateAvailableVolumePrecision refresh the shared
 * _availableBalance and then rerun the Calculate methods. Those methods build or reuse an Order,
 * price it, grade it with GetAvailableBalanceState and push formatted text to a view model. The
 * click handlers run the calculation in reverse, dividing available volume by price and reduction
 * coefficients to get lots. The Reset and Clear helpers detach handlers and drop references when
 * the view is torn down.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart.API;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    public partial class NewOrderView : IQuoteSubscriber, IBarSubscriber
    {
        #region Methods

        #region Timer

        /// <summary>
        /// Stops the timer and detaches OnTradingTimeOut before dropping the reference, so a queued
        /// tick cannot reach the view afterwards; a second call finds null and does nothing.
        /// </summary>
        private void ResetTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= OnTradingTimeOut;
                _timer = null;
            }
        }

        #endregion

        #region Model

        /// <summary>
        /// Detaches every handler this view attached to the body view model, then calls Reset and
        /// drops the reference; while any handler stays attached, the view model's events keep a
        /// reference to this view and keep invoking it.
        /// </summary>
        private void ResetNewOrderBodyViewModel()
        {
            if (_newOrderBodyViewModel != null)
            {
                _newOrderBodyViewModel.OnSelectedSymbolChanged -= NewOrderBodyViewModelOnOnSelectedSymbolChanged;
                _newOrderBodyViewModel.OnPendingValueChanged -= NewOrderBodyViewModelOnOnPendingValueChanged;
                _newOrderBodyViewModel.OnStopLimitOrderLimitPriceChanged -= NewOrderBodyViewModelOnStopLimitOrderLimitPriceChanged;
                _newOrderBodyViewModel.OnPendingSellOrderAvailableBalanceClick -= NewOrderBodyViewModelOnPendingSellOrderAvailableBalanceClick;
                _newOrderBodyViewModel.OnPendingBuyOrderAvailableBalanceClick -= NewOrderBodyViewModelOnPendingBuyOrderAvailableBalanceClick;
                _newOrderBodyViewModel.OnLadderOrdersAvailableBalanceClick -= NewOrderBodyViewModelOnLadderOrdersAvailableBalanceClick;
                _newOrderBodyViewModel.OnMarketOrderAvailableBalanceClick -= NewOrderBodyViewModelOnMarketOrderAvailableBalanceClick;
                _newOrderBodyViewModel.LadderDataChanged -= OnLadderDataChanged;
                _newOrderBodyViewModel.OcoDataChanged -= OnOcoDataChanged;
                _newOrderBodyViewModel.OtaDataChanged -= OnOtaDataChanged;
                _newOrderBodyViewModel.OtaAvailableBalanceClick -= OnOtaAvailableBalanceClick;
                _newOrderBodyViewModel.ObdDataChanged -= OnObdDataChanged;
                _newOrderBodyViewModel.ObdAvailableBalanceClick -= OnObdAvailableBalanceClick;
                _newOrderBodyViewModel.ObdOrderTypeChanged -= OnObdOrderTypeChanged;
                _newOrderBodyViewModel.OrderTypeChanged -= ChangeLinesByOrderType;
                _newOrderBodyViewModel.FocusStrategyEvent -= NewOrderBodyViewModelOnFocusStrategyEvent;
                // Level2VM may be absent, so its EditOrder handler is detached only when it
                // exists.
                if (_newOrderBodyViewModel.Level2VM != null)
                    _newOrderBodyViewModel.Level2VM.EditOrder -= Level2OnEditOrder;
                _newOrderBodyViewModel.Reset();
                _newOrderBodyViewModel = null;
            }
        }
        #endregion

        /// <summary>
        /// Clears the externally supplied callbacks so none of them can be invoked once the view
        /// has been reset.
        /// </summary>
        private void ResetCallbacks()
        {
            GetVolumesBySymbolCallBack = null;
            CheckTraderAvailabilityCallBack = null;
            OpenSettingsCallBack = null;
            OpenNewLadderCallBack = null;
            ModifyOrderCallBack = null;
            GetCloseBidCallBack = null;
            GetMarketWatchFavoriteSymbolsCallBack = null;
            AddFundsCallBack = null;
        }

        #endregion

        #region Chan

        /// <summary>
        /// The chart's position-change handler is detached even when no tick chart exists;
        /// everything else runs only when _tickChart is set.
        /// </summary>
        private void ClearTickChart()
        {
            ticksHistoryNevronChartControl.ChangePositionRequest -= TickChart_ChangeTradeLevel;
            if (_tickChart != null)
            {
                if (_tickChart.DataMdl != null)
                    _tickChart.DataMdl.GetSymbolStatusToolTipRows = null;
                _tickChart.Clear();
                // Each price line is disposed only if it was created, and its field is nulled so
                // it reads as absent afterwards.
                if (_slLine != null)
                {
                    _slLine.Dispose();
                    _slLine = null;
                }
                if (_tpLine != null)
                {
                    _tpLine.Dispose();
                    _tpLine = null;
                }
                if (_pendingLine != null)
                {
                    _pendingLine.Dispose();
                    _pendingLine = null;
                }
                if (_stopLimitOrderLimitLine != null)
                {
                    _stopLimitOrderLimitLine.Dispose();
                    _stopLimitOrderLimitLine = null;
                }
                // After _tickChart.Clear the strategy line entries are only nulled and the list
                // emptied, without a separate annotation removal.
                for (int i = 0; i < _strategyLines.Count; i++)
                    _strategyLines[i] = null;
                _strategyLines.Clear();
            }
        }

        /// <summary>
        /// Unlike ClearTickChart, removes each strategy line from the chart annotations before
        /// dropping it; the list is emptied even when no chart exists.
        /// </summary>
        private void RemoveStrategyLines()
        {
            if (_tickChart != null)
            {
                for (int i = 0; i < _strategyLines.Count; i++)
                {
                    _tickChart.Annotations.RemoveDynamicLine(_strategyLines[i]);
                    if (_strategyLines[i] != null)
                        _strategyLines[i] = null;
                }
            }
            _strategyLines.Clear();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Switching order type moves the display between the pending path and the market path, so
        /// both balance calculations run, then the lines are redrawn and both validation notifiers
        /// are forced to recheck against the last tick.
        /// </summary>
        private void NewOrderBodyModelOnOrderTypeChanged()
        {
            CalculateLockedAvailableBalance();
            CalculateMarketAvailableBalance();
            ChangeLinesByOrderType();
            _orderValidationNotifierLimit?.UpdateQuotes(_lastTick, true);
            _orderValidationNotifierStop?.UpdateQuotes(_lastTick, true);
        }

        /// <summary>
        /// Only the pending-order locked figure is recomputed here; the market balance display is
        /// left as it is.
        /// </summary>
        private void NewOrderBodyModelOnIcebergVolumeChanged()
        {
            CalculateLockedAvailableBalance();
        }

        #endregion

        #region Available balance

        /// <summary>
        /// Amount of asset X a pending sell would lock, at the price chosen by
        /// GetPriceForLockedVolumeCalculation and honouring the hidden flag; 0 whenever the pending
        /// side is not Sell.
        /// </summary>
        private decimal LockedVolumeByPriceSell
        {
            get
            {
                if (PendingOrderSide == OrderSide.Sell)
                    return PendingOrder.LockedVolumeSell(GetPriceForLockedVolumeCalculation(OrderSide.Sell), _newOrderBodyModel.IsHidden);
                return 0;
            }
        }

        /// <summary>
        /// Amount of asset Y a pending buy would lock; 0 whenever the pending side is not Buy, so
        /// at most one of these two properties is nonzero.
        /// </summary>
        private decimal LockedVolumeByPriceBuy
        {
            get
            {
                if (PendingOrderSide == OrderSide.Buy)
                    return PendingOrder.LockedVolumeBuy(GetPriceForLockedVolumeCalculation(OrderSide.Buy), _newOrderBodyModel.IsHidden);
                return 0;
            }
        }

        /// <summary>
        /// Picks the price used for locked volume. Stop-limit uses the limit price, and stop uses
        /// the stop price shifted by slippage converted to pips. Market uses the shared
        /// market-order helper, returning 0 when it gives null, and every other type uses the
        /// pending price. Callers treat 0 as no usable price.
        /// </summary>
        private decimal GetPriceForLockedVolumeCalculation(OrderSide side)
        {
            if (_newOrderBodyModel.CurrentOrderType == OrderType.StopLimit)
                return newOrderBody.spinLimitPrice2.Value;
            if (_newOrderBodyModel.CurrentOrderType == OrderType.Stop)
            {
                decimal? slippage = null;
                decimal stopPrice = newOrderBody.spinPending2.Value;
                // Reads _symbol once so the null check and both conversions use the same instance.
                var symbol = _symbol;
                // Without a symbol the slippage stays null and AdjustPriceForSlippage receives
                // null.
                if (symbol != null)
                {
                    // The symbol's default slippage is expressed in the symbol's own slippage
                    // type, while a user-entered value is in the configured trading slippage type;
                    // both are converted to pips at the stop price.
                    if (_newOrderBodyViewModel.IsDefaultSlippageForStop)
                        slippage = symbol.ConvertSlippage(symbol.DefaultSlippage.GetDecimalOrDefault(), symbol.SlippageType, SlippageType.InPips, stopPrice);
                    else
                        slippage = symbol.ConvertSlippage(newOrderBody.spinSlippageForStop.Value, Config.Instance.Trading.SlippageType, SlippageType.InPips, stopPrice);
                }
                return stopPrice.AdjustPriceForSlippage(slippage);
            }
            if (_newOrderBodyModel.CurrentOrderType == OrderType.Market)
            {
                return SymbolVolumeExtension.GetPriceForMarketOrderLockedVolumeCalculation(_newOrderBodyViewModel.IsDefaultSlippageForMarket,
                     newOrderBody.spinSlippageForMarket.Value,
                     Config.Instance.Trading.SlippageType,
                    _symbol,
                    _lastTick,
                    side) ?? 0;
            }

            return newOrderBody.spinPending2.Value;
        }

        /// <summary>
        /// Stop and stop-limit share _newOrderStop; every other type, market included, maps to
        /// _newOrderLimit.
        /// </summary>
        private Order PendingOrder
        {
            get
            {
                if (_newOrderBodyModel.CurrentOrderType != OrderType.Stop && _newOrderBodyModel.CurrentOrderType != OrderType.StopLimit)
                    return _newOrderLimit;
                return _newOrderStop;
            }
        }

        /// <summary>
        /// Cash accounts only. With a symbol passed, the precisions come from the Symbol property's
        /// margin and profit currencies; with null they are reset. The |= keeps changed true once
        /// either update reports a change, and the displays are recomputed only then.
        /// </summary>
        public void UpdateAvailableVolumePrecision(Symbol symbol)
        {
            if (IsCashAccount)
            {
                var changed = false;
                if (symbol != null)
                    changed |= _availableBalance.UpdateVolumePrecision(Symbol.MarginCurrencyPrecision, Symbol.ProfitCurrencyPrecision);
                else
                    changed |= _availableBalance.ResetVolumePrecision();

                if (changed)
                {
                    CalculateLockedAvailableBalance();
                    CalculateMarketAvailableBalance();
                }
            }
        }

        /// <summary>
        /// Refreshes both asset volumes from the account state for the symbol's margin and profit
        /// currencies, or resets them when either is missing. All five displays are recalculated on
        /// a change, or unconditionally when isUpdateAnyway is set.
        /// </summary>
        public void UpdateAvailableBalance(AccountState accState, bool isUpdateAnyway = false)
        {
            if (IsCashAccount)
            {
                var changed = false;
                if (accState != null && Symbol != null)
                    changed |= _availableBalance.UpdateAvailableVolume(accState, Symbol.MarginCurrency, Symbol.ProfitCurrency);
                else
                    changed |= _availableBalance.ResetAvailableVolume();

                if (changed || isUpdateAnyway)
                {
                    CalculateLockedAvailableBalance();
                    CalculateMarketAvailableBalance();
                    CalculateOtaLockedAvailableBalance();
                    CalculateLadderLockedAvailableBalance();
                    CalculateObdLockedAvailableBalance();
                }
            }
        }

        /// <summary>
        /// Limit, Stop and StopLimit take the pending path; any other type goes through
        /// CalculateMarketAvailableBalance and the market click handler.
        /// </summary>
        bool IsPendingOrder
        {
            get
            {
                return _newOrderBodyModel.CurrentOrderType == OrderType.Limit
                    || _newOrderBodyModel.CurrentOrderType == OrderType.Stop
                    || _newOrderBodyModel.CurrentOrderType == OrderType.StopLimit;
            }
        }

        /// <summary>
        /// When the order is not pending or has no symbol, the defaults are pushed unchanged: empty
        /// strings, zero balances and Ok states, which blanks the pending panel.
        /// </summary>
        private void CalculateLockedAvailableBalance()
        {
            if (IsCashAccount)
            {
                var lockedCurrencyX = string.Empty;
                var availableBalanceXStr = string.Empty;
                decimal availableBalanceX = 0;
                var lockedCurrencyY = string.Empty;
                var availableBalanceYStr = string.Empty;
                decimal availableBalanceY = 0;
                var availableBalanceXState = AvailableBalanceState.Ok;
                var availableBalanceYState = AvailableBalanceState.Ok;

                if (Symbol != null && IsPendingOrder && PendingOrder.Symbol != null)
                {
                    // Both sides are always filled, but only the side matching PendingOrderSide
                    // has a nonzero locked amount; the other shows 0 locked against its balance.
                    var lockedPriceBy = LockedVolumeByPriceBuy;
                    availableBalanceY = _availableBalance.AssetY.AvailableVolume;
                    // Locked Y is formatted through Symbol.VolumeYToString with the side, while
                    // locked X uses asset X's volume precision.
                    lockedCurrencyY = string.Format("{0} {1}", Symbol.VolumeYToString(lockedPriceBy, PendingOrderSide), Symbol.ProfitCurrency);
                    availableBalanceYStr = BalanceToStr(availableBalanceY, _availableBalance.AssetY.VolumePrecision, Symbol.ProfitCurrency);
                    availableBalanceYState = GetAvailableBalanceState(availableBalanceY, lockedPriceBy);

                    var lockedPriceMoney = LockedVolumeByPriceSell;
                    availableBalanceX = _availableBalance.AssetX.AvailableVolume;
                    lockedCurrencyX = string.Format("{0} {1}", lockedPriceMoney.ToFormattedString(_availableBalance.AssetX.VolumePrecision, true), Symbol.MarginCurrency);
                    availableBalanceXStr = BalanceToStr(availableBalanceX, _availableBalance.AssetX.VolumePrecision, Symbol.MarginCurrency);
                    // With 10 available, 12 locked gives NotEnoughMoney, 10 gives
                    // EqualsToLockedAmount and 8 gives Ok.
                    availableBalanceXState = GetAvailableBalanceState(availableBalanceX, lockedPriceMoney);
                }

                _newOrderBodyViewModel?.UpdateLockedVolumeAndAvailableBalance(
                    lockedCurrencyX, availableBalanceX, availableBalanceXStr, availableBalanceXState,
                    lockedCurrencyY, availableBalanceY, availableBalanceYStr, availableBalanceYState
                );
            }
        }

        /// <summary>
        /// Shows both asset balances with no locked amount, graded from the balance alone. Nothing
        /// is pushed for pending types, so the market display keeps whatever it last showed.
        /// </summary>
        private void CalculateMarketAvailableBalance()
        {
            if (IsCashAccount && Symbol != null)
            {
                if (!IsPendingOrder)
                {
                    var availableBalanceX = _availableBalance.AssetX.AvailableVolume;
                    var availableBalanceXState = GetAvailableBalanceState(availableBalanceX);
                    var availableBalanceXStr = BalanceToStr(availableBalanceX, _availableBalance.AssetX.VolumePrecision, Symbol.MarginCurrency);

                    var availableBalanceY = _availableBalance.AssetY.AvailableVolume;
                    var availableBalanceYState = GetAvailableBalanceState(availableBalanceY);
                    var availableBalanceYStr = BalanceToStr(availableBalanceY, _availableBalance.AssetY.VolumePrecision, Symbol.ProfitCurrency);

                    _newOrderBodyViewModel?.UpdateMarketAvailableBalance(
                        availableBalanceX, availableBalanceXStr, availableBalanceXState,
                        availableBalanceY, availableBalanceYStr, availableBalanceYState
                    );
                }
            }
        }

        /// <summary>
        /// A zero locked amount never reports equality, so an empty balance with nothing locked
        /// stays Ok.
        /// </summary>
        private static AvailableBalanceState GetAvailableBalanceState(decimal availableBalance, decimal lockedAmount)
        {
            if (lockedAmount > availableBalance)
                return AvailableBalanceState.NotEnoughMoney;
            if (lockedAmount != 0 && lockedAmount == availableBalance)
                return AvailableBalanceState.EqualsToLockedAmount;
            return AvailableBalanceState.Ok;
        }

        /// <summary>
        /// Grades a bare balance: -1 gives NotEnoughMoney, 0 gives EqualsToLockedAmount, and any
        /// positive value gives Ok.
        /// </summary>
        private static AvailableBalanceState GetAvailableBalanceState(decimal availableBalance)
        {
            if (availableBalance < 0)
                return AvailableBalanceState.NotEnoughMoney;
            if (availableBalance == 0)
                return AvailableBalanceState.EqualsToLockedAmount;
            return AvailableBalanceState.Ok;
        }

        /// <summary>
        /// Available balances are formatted with the false flag, while locked X amounts elsewhere
        /// pass true.
        /// </summary>
        private static string BalanceToStr(decimal value, int precision, string currencyName)
        {
            return string.Format("{0} {1}", value.ToFormattedString(precision, false), currencyName);
        }

        /// <summary>
        /// Buy ladders are measured against asset Y and sell ladders against asset X. With ladder
        /// placement enabled, the locked value is summed over every level; otherwise only a sell
        /// with a valid volume gets a figure. A negative total is shown as the localized noData
        /// text.
        /// </summary>
        private void CalculateLadderLockedAvailableBalance()
        {
            if (!IsCashAccount || Symbol == null)
                return;

            decimal availableBalance;
            var availableBalanceStr = string.Empty;
            var lockedBalance = string.Empty;
            AvailableBalanceState availableBalanceState;
            var side = _newOrderBodyViewModel.LadderOrderVm.OrderSide;
            var type = _newOrderBodyViewModel.LadderOrderVm.OrderType;
            if (side == OrderSide.Buy)
            {
                availableBalance = _availableBalance.AssetY.AvailableVolume;
                availableBalanceStr = BalanceToStr(availableBalance, _availableBalance.AssetY.VolumePrecision, Symbol.ProfitCurrency);
            }
            else
            {
                availableBalance = _availableBalance.AssetX.AvailableVolume;
                availableBalanceStr = BalanceToStr(availableBalance, _availableBalance.AssetX.VolumePrecision, Symbol.MarginCurrency);
            }
            decimal lockedBalanceValue = 0;
            if (_newOrderBodyViewModel.IsPlaceLadderEnabled)
            {
                var prices = GetLadderPrices();
                var volumes = GetLadderVolumes();
                var defaultSlippage = Symbol.DefaultSlippage.GetDecimalOrDefault();
                var slippageType = Symbol.SlippageType;
                // Prices and volumes are read by the same index, so volumes must hold at least as
                // many entries as prices.
                for (var i = 0; i < prices.Length; i++)
                {
                    var price = prices[i];
                    // Levels with zero or negative price add nothing; prices {1.10, 0, 1.12} sum
                    // only the first and third levels.
                    if (price <= 0)
                        continue;
                    var order = new Order
                    {
                        Side = side,
                        Type = type,
                        InitialType = type,
                        Symbol = _symbol,
                        Amount = _symbol.LotQtyToVolume(volumes[i])
                    };
                    // Stop levels always use the symbol's default slippage in the symbol's
                    // slippage type, shifting each level's price before its locked volume is
                    // taken.
                    if (type == OrderType.Stop)
                    {
                        var slippage = _symbol.ConvertSlippage(defaultSlippage, slippageType, SlippageType.InPips, price);
                        price = price.AdjustPriceForSlippage(slippage);
                    }

                    lockedBalanceValue += order.LockedVolume(price);
                }
            }
            else
            {
                // Without ladder placement only a sell gets a locked value, taken without a price;
                // a buy leaves it at 0.
                if (side == OrderSide.Sell && !_newOrderBodyViewModel.LadderOrderVm.IsVolumeHasError)
                {
                    var order = new Order
                    {
                        Side = side,
                        Type = type,
                        InitialType = type,
                        Symbol = _symbol,
                        Amount = _symbol.LotQtyToVolume(_newOrderBodyViewModel.LadderOrderVm.OrderVolumeVM.Volume)
                    };
                    lockedBalanceValue = order.LockedVolume();
                }
            }

            if (side == OrderSide.Buy)
            {
                // The buy side formats through VolumeYToString with PendingOrderSide; a negative
                // total shows noData instead of an amount.
                lockedBalance = lockedBalanceValue >= 0
                    ? string.Format("{0} {1}", Symbol.VolumeYToString(lockedBalanceValue, PendingOrderSide), Symbol.ProfitCurrency)
                    : LocalizeDictionary.GetLocalizedString("Strings", "noData", null);
                availableBalanceState = GetAvailableBalanceState(availableBalance, lockedBalanceValue);
            }
            else
            {
                lockedBalance = lockedBalanceValue >= 0
                    ? string.Format("{0} {1}", lockedBalanceValue.ToFormattedString(_availableBalance.AssetX.VolumePrecision, true), Symbol.MarginCurrency)
                    : LocalizeDictionary.GetLocalizedString("Strings", "noData", null);
                availableBalanceState = GetAvailableBalanceState(availableBalance, lockedBalanceValue);
            }

            _newOrderBodyViewModel.UpdateLadderLockedVolumeAndAvailableBalance(
                lockedBalance, availableBalance, availableBalanceStr, availableBalanceState);
        }

        /// <summary>
        /// OTA measures only its first order editor.
        /// </summary>
        private void CalculateOtaLockedAvailableBalance()
        {
            CalculateStrategyLockedAvailableBalance(_newOrderBodyViewModel.OtaOrder1Vm);
        }

        /// <summary>
        /// OBD measures its single order editor.
        /// </summary>
        private void CalculateObdLockedAvailableBalance()
        {
            CalculateStrategyLockedAvailableBalance(_newOrderBodyViewModel.ObdOrderVm);
        }

        /// <summary>
        /// Works for any limit, stop or market editor. An order is built from the editor's request
        /// and asked for its locked volume, which stays 0 when the request converts to null. The
        /// result goes back to the editor view model rather than to the body view model.
        /// </summary>
        private void CalculateStrategyLockedAvailableBalance(OcoOrderEditorViewModel vm)
        {
            if (!IsCashAccount || Symbol == null)
                return;
            if (vm == null || (!vm.IsLimitOrder && !vm.IsStopOrder && !vm.IsMarketOrder))
                return;

            decimal availableBalance;
            var availableBalanceStr = string.Empty;
            var lockedBalance = string.Empty;
            AvailableBalanceState availableBalanceState;

            var side = vm.OrderSide;
            if (side == OrderSide.Buy)
            {
                availableBalance = _availableBalance.AssetY.AvailableVolume;
                availableBalanceStr = BalanceToStr(availableBalance, _availableBalance.AssetY.VolumePrecision, Symbol.ProfitCurrency);
            }
            else
            {
                availableBalance = _availableBalance.AssetX.AvailableVolume;
                availableBalanceStr = BalanceToStr(availableBalance, _availableBalance.AssetX.VolumePrecision, Symbol.MarginCurrency);
            }
            decimal lockedBalanceValue = 0;
            // The order is rebuilt from the editor on every call, so the figure follows the
            // editor's current price, side and volume.
            var order = vm.ToNewOrderRequest(Symbol).ToOrder();
            if (order != null)
                lockedBalanceValue = order.LockedVolume();

            if (side == OrderSide.Buy)
            {
                lockedBalance = string.Format("{0} {1}", Symbol.VolumeYToString(lockedBalanceValue, side), Symbol.ProfitCurrency);
                availableBalanceState = GetAvailableBalanceState(availableBalance, lockedBalanceValue);
            }
            else
            {
                lockedBalance = string.Format("{0} {1}", lockedBalanceValue.ToFormattedString(_availableBalance.AssetX.VolumePrecision, true), Symbol.MarginCurrency);
                availableBalanceState = GetAvailableBalanceState(availableBalance, lockedBalanceValue);
            }

            vm.UpdateLockedVolumeAndAvailableBalance(
                lockedBalance, availableBalance, availableBalanceStr, availableBalanceState);
        }

        /// <summary>
        /// False until the body model exists, which keeps every balance calculation and click
        /// handler inert before then.
        /// </summary>
        bool IsCashAccount { get { return _newOrderBodyModel != null && _newOrderBodyModel.IsCashAccount; } }

        /// <summary>
        /// Fills the volume with the largest sell asset X covers: X in lots divided by the product
        /// of the stop and hidden reduction coefficients. With available X at 5 lots and a
        /// coefficient of 0.5, the amount is 10 lots before GetTradeVolumeCorrected. A zero
        /// coefficient falls back to the symbol's max trade volume.
        /// </summary>
        private void NewOrderBodyViewModelOnPendingSellOrderAvailableBalanceClick()
        {
            if (IsCashAccount)
            {
                if (_newOrderBodyModel != null && Symbol != null && PendingOrder.Symbol != null)
                {
                    decimal amount;
                    decimal reduce = PendingOrder.StopOrderMarginReductionCoefficient() * PendingOrder.HiddenLimitOrderMarginReductionCoefficient(_newOrderBodyModel.IsHidden);

                    // The pending side is switched to sell as part of the click, before the volume
                    // is written.
                    _newOrderBodyModel.IsPendingOrderBuy = false;
                    if (reduce != 0)
                        amount = Symbol.VolumeToLotQty(_availableBalance.AssetX.AvailableVolume) / reduce;
                    else
                        amount = Symbol.VolumeToLotQty((decimal)Symbol.MaxTradeVolume);

                    _newOrderBodyModel.Volume = Symbol.GetTradeVolumeCorrected(amount, true);
                }
            }
        }

        /// <summary>
        /// Only sell ladders are filled; a click on a buy ladder changes nothing. Only the stop
        /// reduction coefficient applies here, with no hidden-order factor.
        /// </summary>
        private void NewOrderBodyViewModelOnLadderOrdersAvailableBalanceClick()
        {
            if (!IsCashAccount)
                return;
            if (_newOrderBodyViewModel?.LadderOrderVm == null || Symbol == null)
                return;

            var side = _newOrderBodyViewModel.LadderOrderVm.OrderSide;
            var type = _newOrderBodyViewModel.LadderOrderVm.OrderType;
            if (side == OrderSide.Sell)
            {
                var order = new Order() { Side = side, Type = type, Symbol = _symbol };
                var reduce = order.StopOrderMarginReductionCoefficient();

                decimal amount;
                if (reduce != 0)
                    amount = Symbol.VolumeToLotQty(_availableBalance.AssetX.AvailableVolume) / reduce;
                else
                    amount = Symbol.VolumeToLotQty((decimal)Symbol.MaxTradeVolume);

                _newOrderBodyViewModel.LadderOrderVm.OrderVolumeMdl.Volume = Symbol.GetTradeVolumeCorrected(amount, true);
            }
        }

        private void OnOtaAvailableBalanceClick()
        {
            if (_newOrderBodyViewModel.OtaOrder1Vm != null)
                OnStrategyAvailableBalanceClick(_newOrderBodyViewModel.OtaOrder1Vm);
        }

        private void OnObdAvailableBalanceClick()
        {
            if (_newOrderBodyViewModel.ObdOrderVm != null)
                OnStrategyAvailableBalanceClick(_newOrderBodyViewModel.ObdOrderVm);
        }
        /// <summary>
        /// Sell divides asset X in lots by the coefficients. Buy divides asset Y in lots by price
        /// times coefficients, where the price is the slippage-adjusted stop price for stop orders
        /// and the limit price otherwise. Market editors return before any change.
        /// </summary>
        private void OnStrategyAvailableBalanceClick(OcoOrderEditorViewModel vm)
        {
            if (!IsCashAccount)
                return;
            if (!(vm.IsLimitOrder || vm.IsStopOrder))
                return;
            if (_newOrderBodyModel == null || Symbol == null || vm == null)
                return;

            var order = vm.ToNewOrderRequest(Symbol).ToOrder();
            if (order == null)
                return;
            var reduce = order.StopOrderMarginReductionCoefficient() * order.HiddenLimitOrderMarginReductionCoefficient();

            if (order.Side == OrderSide.Sell)
            {
                decimal amount;
                if (reduce != 0)
                    amount = Symbol.VolumeToLotQty(_availableBalance.AssetX.AvailableVolume) / reduce;
                else
                    amount = Symbol.VolumeToLotQty((decimal)Symbol.MaxTradeVolume);

                vm.OrderVolumeVM.Volume = Symbol.GetTradeVolumeCorrected(amount, true);
            }
            else
            {
                // With asset Y at 100 lots, a price of 2 and a coefficient of 1, the amount is 50
                // lots before correction.
                var stopPrice = order.Type == OrderType.Stop
                        ? order.StopPrice.GetValueOrDefault().AdjustPriceForSlippage(order.Slippage)
                        : order.Price.GetValueOrDefault();

                // A zero price leaves the volume untouched rather than dividing by zero.
                if (stopPrice == 0)
                    return;

                decimal amount;
                if (reduce != 0)
                    amount = Symbol.VolumeToLotQty(_availableBalance.AssetY.AvailableVolume) / (stopPrice * reduce);
                else
                    amount = Symbol.VolumeToLotQty((decimal)Symbol.MaxTradeVolume);

                vm.OrderVolumeVM.Volume = Symbol.GetTradeVolumeCorrected(amount, true);
            }
        }

        /// <summary>
        /// Buy counterpart of the sell click. IsPendingOrderBuy is set before the price check, so a
        /// zero price still switches the side but leaves the volume unchanged.
        /// </summary>
        private void NewOrderBodyViewModelOnPendingBuyOrderAvailableBalanceClick()
        {
            if (IsCashAccount)
            {
                if (_newOrderBodyModel != null && Symbol != null && PendingOrder.Symbol != null)
                {
                    decimal amount;
                    decimal reduce = PendingOrder.StopOrderMarginReductionCoefficient() * PendingOrder.HiddenLimitOrderMarginReductionCoefficient(_newOrderBodyModel.IsHidden);

                    _newOrderBodyModel.IsPendingOrderBuy = true;
                    var priceForLockedVolumeCalculation = GetPriceForLockedVolumeCalculation(OrderSide.Buy);
                    if (priceForLockedVolumeCalculation == 0)
                        return;
                    // Asset Y in lots is divided by price times coefficients; at 200 lots, price 4
                    // and coefficient 0.5 the amount is 100 lots.
                    if (reduce != 0)
                        amount = Symbol.VolumeToLotQty(_availableBalance.AssetY.AvailableVolume) / (priceForLockedVolumeCalculation * reduce);
                    else
                        amount = Symbol.VolumeToLotQty((decimal)Symbol.MaxTradeVolume);

                    _newOrderBodyModel.Volume = Symbol.GetTradeVolumeCorrected(amount, true);
                }
            }
        }

        /// <summary>
        /// Runs only for non-pending types and needs the Level2 model and a symbol. A sell takes
        /// all of asset X in lots with no coefficient. A buy divides asset Y by the buy-side price
        /// before converting to lots, so 300 at a price of 1.5 gives 200 units. A zero price falls
        /// back to the max trade volume.
        /// </summary>
        private void NewOrderBodyViewModelOnMarketOrderAvailableBalanceClick(OrderSide orderSide)
        {
            if (IsCashAccount)
            {
                if (!IsPendingOrder)
                {
                    if (_newOrderBodyModel?.Level2Mdl != null && Symbol != null)
                    {
                        decimal amount;
                        if (orderSide == OrderSide.Sell)
                            amount = Symbol.VolumeToLotQty(_availableBalance.AssetX.AvailableVolume);
                        else
                        {
                            var priceForLockedVolumeCalculation = GetPriceForLockedVolumeCalculation(OrderSide.Buy);
                            decimal amountByLimit = priceForLockedVolumeCalculation != 0
                                ? _availableBalance.AssetY.AvailableVolume / priceForLockedVolumeCalculation
                                : (decimal)Symbol.MaxTradeVolume;
                            amount = Symbol.VolumeToLotQty(amountByLimit);
                        }

                        _newOrderBodyModel.Volume = Symbol.GetTradeVolumeCorrected(amount, true);
                    }
                }
            }
        }
        #endregion
    }
}
