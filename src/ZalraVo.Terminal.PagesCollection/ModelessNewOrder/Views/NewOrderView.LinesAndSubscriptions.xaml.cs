/*
 * Draws order-preview lines on the tick chart, wires and unwires this view's event handlers,
 * manages the profit conversion rate subscription, and tears the view down on closing. Each
 * strategy handler (OTA, ladder, OBD) runs the same sequence: remove the strategy lines, rebuild
 * `_strategyLines` from the current view model, push every entry in that list to `_tickChart`,
 * refresh the chart control, then recompute the locked available balance. Take-profit and
 * stop-loss lines are kept apart in `_tpLine` and `_slLine`, created once and then moved, so they
 * survive strategy redraws. `OnClosing` clears the chart, disposes the chart control and runs
 * `ResetDialog`, which undoes the controller, control, quote, bar and conversion subscriptions.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Components.Validation;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using Color = System.Drawing.Color;
using DashStyle = System.Drawing.Drawing2D.DashStyle;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Interaction logic for NewOrderView.xaml
    /// </summary>
    public partial class NewOrderView : UserControl, IQuoteSubscriber, IBarSubscriber
    {
        /// <summary>
        /// Builds a gray horizontal line at the view model's pending price, labelled with side,
        /// order type and volume joined by spaces. The volume is formatted with the symbol's volume
        /// format and invariant culture. When the view model reports a volume error, the volume is
        /// left empty, so the label ends with a trailing space after the order type. The line is
        /// drawn without a close button and flagged as a market-level limit or stop line. Both the
        /// OTA and OBD paths use this builder.
        /// </summary>
        private static IDynamicLabeledLine GetLineByOcoVm(OcoOrderEditorViewModel vm, Symbol symbol)
        {
            var volume = string.Empty;
            if (!vm.IsVolumeHasError)
            {
                volume = vm.OrderVolumeVM.Volume.ToString(symbol.VolumeFormat(), CultureInfo.InvariantCulture);
            }
            // The side and type come from enum `ToString`, so the label shows their member names
            // as they stand.
            var content = string.Format("{0} {1} {2}", vm.OrderSide.ToString(), vm.OrderType.ToString(), volume);
            IDynamicLabeledLine limitLine;

            // The pending price is converted to `double` because the chart line stores its level
            // as `double`.
            limitLine = new DynamicLabeledLine(PositionLineType.Horizontal, (double)vm.PendingPriceValue, content, 0)
            {
                LineColor = Color.Gray,
                TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.ForegroundColor),
                TextFormat = symbol.PriceFormat,
                IsMarketLevel = true,
                IsDrawCloseButton = false,
                IsLimitOrStop = true
            };
            return limitLine;
        }

        private void OnOtaDataChanged()
        {
            // Old lines are removed before new ones are built, so each OTA edit redraws from the
            // current prices rather than piling lines up.
            RemoveStrategyLines();
            UpdateOtaChartLines();
            ticksHistoryNevronChartControl.RefreshChartControl();

            // The locked balance is recomputed after the redraw, so it follows the same OTA inputs
            // that produced the lines.
            CalculateOtaLockedAvailableBalance();
        }

        /// <summary>
        /// Adds up to two lines, one for each OTA leg, and only for legs whose pending price state
        /// is `Valid`. A leg with an invalid price simply has no line while the other leg still
        /// gets one.
        /// </summary>
        private void UpdateOtaChartLines()
        {
            // Nothing is drawn unless OTA placement is enabled and both the chart and the symbol
            // exist.
            if (_newOrderBodyViewModel.IsPlaceOtaEnabled && _tickChart != null && _symbol != null)
            {
                IDynamicLabeledLine limitLine;

                if (_newOrderBodyViewModel.OtaOrder1Vm.PendingPriceState == PendingPriceState.Valid)
                {
                    limitLine = GetLineByOcoVm(_newOrderBodyViewModel.OtaOrder1Vm, _symbol);

                    _strategyLines.Add(limitLine);
                }

                if (_newOrderBodyViewModel.OtaOrder2Vm.PendingPriceState == PendingPriceState.Valid)
                {
                    limitLine = GetLineByOcoVm(_newOrderBodyViewModel.OtaOrder2Vm, _symbol);

                    _strategyLines.Add(limitLine);
                }

                // Every entry in `_strategyLines` is added to the chart here, not only the lines
                // appended above, so the list's contents at entry matter.
                foreach (var strategyLine in _strategyLines)
                {
                    _tickChart.Annotations.AddDynamicLine(strategyLine);
                }
            }
        }

        /// <summary>
        /// Same remove, rebuild, refresh and rebalance sequence as the OTA handler, applied to the
        /// ladder inputs.
        /// </summary>
        private void OnLadderDataChanged()
        {
            RemoveStrategyLines();
            UpdateLadderChartLines();
            ticksHistoryNevronChartControl.RefreshChartControl();

            CalculateLadderLockedAvailableBalance();
        }

        /// <summary>
        /// Draws one labelled line for each ladder step. The line at index i uses the price at
        /// index i and the volume at the same index.
        /// </summary>
        private void UpdateLadderChartLines()
        {
            if (_newOrderBodyViewModel.IsPlaceLadderEnabled && _tickChart is { } && _symbol is { })
            {
                // The loop indexes `ladderVolumes` by the price index, so the volume array must be
                // at least as long as the price array.
                var ladderPrices = GetLadderPrices();
                var ladderVolumes = GetLadderVolumes();

                IDynamicLabeledLine limitLine;
                // Side and type are read once, because every ladder step shares them and only the
                // price and volume differ.
                var orderSide = _newOrderBodyViewModel.LadderOrderVm.OrderSide;
                var orderType = _newOrderBodyViewModel.LadderOrderVm.OrderType;

                for (var i = 0; i < ladderPrices.Length; i++)
                {
                    var volume = ladderVolumes[i].ToString(_symbol.VolumeFormat(), CultureInfo.InvariantCulture);
                    var content = string.Format("{0} {1} {2}", orderSide.ToString(), orderType.ToString(), volume);
                    // Unlike `GetLineByOcoVm`, this path has no volume-error check, so every step
                    // label always carries a formatted volume.
                    limitLine = new DynamicLabeledLine(PositionLineType.Horizontal, (double)ladderPrices[i], content, 0)
                    {
                        LineColor = Color.Gray,
                        TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.ForegroundColor),
                        TextFormat = _symbol.PriceFormat,
                        IsMarketLevel = true,
                        IsDrawCloseButton = false,
                        IsLimitOrStop = true
                    };

                    _strategyLines.Add(limitLine);
                }

                // As in the OTA path, the whole `_strategyLines` list is pushed to the chart.
                foreach (var strategyLine in _strategyLines)
                {
                    _tickChart.Annotations.AddDynamicLine(strategyLine);
                }
            }
        }

        /// <summary>
        /// Same sequence as the OTA and ladder handlers, for the single OBD order.
        /// </summary>
        private void OnObdDataChanged()
        {
            RemoveStrategyLines();
            UpdateObdChartLine();
            ticksHistoryNevronChartControl.RefreshChartControl();

            CalculateObdLockedAvailableBalance();
        }

        /// <summary>
        /// At most one line is added. The OBD order must have a `Valid` pending price and must be a
        /// limit or stop order. Any other order type adds no line, though existing list entries are
        /// still pushed to the chart.
        /// </summary>
        private void UpdateObdChartLine()
        {
            if (_newOrderBodyViewModel.IsPlaceObdEnabled && _tickChart is { } && _symbol is { })
            {
                if (_newOrderBodyViewModel.ObdOrderVm.PendingPriceState == PendingPriceState.Valid)
                {
                    if (_newOrderBodyViewModel.ObdOrderVm.IsLimitOrder ||
                        _newOrderBodyViewModel.ObdOrderVm.IsStopOrder)
                    {
                        var limitLine = GetLineByOcoVm(_newOrderBodyViewModel.ObdOrderVm, _symbol);

                        _strategyLines.Add(limitLine);
                    }
                }

                foreach (var strategyLine in _strategyLines)
                {
                    _tickChart.Annotations.AddDynamicLine(strategyLine);
                }
            }
        }

        /// <summary>
        /// Refreshes the strategy stop-level controls when the OBD order type changes. This happens
        /// only for Gross or Net accounting and only when both an account state and a symbol are
        /// available. Any other accounting type leaves the controls untouched.
        /// </summary>
        private void OnObdOrderTypeChanged()
        {
            if (AccountType == AccountingType.Gross || AccountType == AccountingType.Net)
            {
                var account = _controller.GetAccountState();
                var symbol = _symbol;
                if (symbol is { } && account is { })
                {
                    // Takes the stored in-profit backgrounds for take profit and stop loss. The
                    // final `true` is passed as given.
                    _newOrderBodyViewModel.UpdateStrategyStopLevelControls(symbol, account, _tpBackgroundInProfit, _slBackgroundInProfit, true);
                }
            }
        }

        /// <summary>
        /// Shows, moves or removes the dashed S/L and T/P lines. A positive price creates the line
        /// on first use and afterwards only moves its `Value`. A price of zero or less removes the
        /// line and nulls the field. Example: a TP of 1.2050 creates the line, 1.2060 moves it, and
        /// 0 removes it, so the next positive TP creates a fresh line.
        /// </summary>
        private void SetTpSlLineAtGraph(double tpPrice, double slPrice)
        {
            if (slPrice > 0)
            {
                // The line is built even when `_tickChart` is null. In that case it is kept in the
                // field without being added to the chart.
                if (_slLine == null)
                {
                    _slLine = new DynamicLabeledLine(PositionLineType.Horizontal, slPrice, "S/L", 0)
                    {
                        LineColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme
                            .StopLevelsColor),
                        TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.StopLevelsColor),
                        TextFormat = _symbol.PriceFormat,
                        LineStyle = DashStyle.Dash,
                        IsSl = true,
                        IsDrawCloseButton = false
                    };
                    _tickChart?.Annotations.AddDynamicLine(_slLine);
                }
                else
                {
                    _slLine.Value = slPrice;
                }

                // `IsShow` is set on both paths, so a line that was hidden elsewhere becomes
                // visible again when it gets a price.
                _slLine.IsShow = true;
            }
            else if (_slLine is { } && _tickChart is { })
            {
                _tickChart.Annotations.RemoveDynamicLine(_slLine);
                _slLine = null;
            }

            if (tpPrice > 0)
            {
                if (_tpLine == null)
                {
                    _tpLine = new DynamicLabeledLine(PositionLineType.Horizontal, tpPrice, "T/P", 0)
                    {
                        LineColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme
                            .LimitLevelsColor),
                        TextColor = CalcSubs.ConvertToSystemDrawingColor(Config.Instance.ThemeConfig.CurrentTickChartTheme.LimitLevelsColor),
                        TextFormat = _symbol.PriceFormat,
                        LineStyle = DashStyle.Dash,
                        IsTp = true,
                        IsDrawCloseButton = false
                    };
                    _tickChart?.Annotations.AddDynamicLine(_tpLine);
                }
                else
                {
                    _tpLine.Value = tpPrice;
                }

                _tpLine.IsShow = true;
            }
            else if (_tpLine is { } && _tickChart is { })
            {
                _tickChart.Annotations.RemoveDynamicLine(_tpLine);
                _tpLine = null;
            }

            // A single refresh covers both lines after all SL and TP changes are applied.
            ticksHistoryNevronChartControl.RefreshChartControl();
        }

        /// <summary>
        /// Rebuilds the limit and stop validation notifiers for the current `_newOrderLimit` and
        /// `_newOrderStop` objects.
        /// </summary>
        private void InitializeStopLimitValidation()
        {
            // Detaching the previous notifiers first stops the old instances from raising events
            // into this view alongside the new ones.
            ResetValidationNotifiers();

            _orderValidationNotifierLimit = new NotifyOrderValidation(_newOrderLimit);
            _orderValidationNotifierLimit.ValidationChangedEvent += OnLimitOrderValidator_ValidationChangedEvent;
            _orderValidationNotifierStop = new NotifyOrderValidation(_newOrderStop);
            _orderValidationNotifierStop.ValidationChangedEvent += OnStopOrderValidator_ValidationChangedEvent;
        }

        /// <summary>
        /// Attaches every controller handler and, when a session exists, the connection-status
        /// handler. `UnsubscribeOnControllerEvents` mirrors this list entry for entry, so a handler
        /// added here must also be removed there.
        /// </summary>
        private void SubscribeOnCotrollerEvents()
        {
            _controller.SubscribeOnExecutionReport(OnExecutionReportReceived);
            _controller.SubscribeOnOrdersUpdate(OnOrdersUpdate);
            _controller.SubscribeOnRequestStatusUpdate(OnRequestStatusUpdated);
            _controller.SubscribeOnAccountInfo(OnAccountInfo);
            _controller.SubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.SubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.SubscribeOnStopLevelTypeChanged(OnStopLevelTypeChanged);
            _controller.SubscribeOnHistogramOptionsChanged(OnHistogramOptionsChanged);
            _controller.SubscribeOnSlippageTypeChanged(OnSlippageTypeChanged);
            _controller.SubscribeOnSlippageControlProfileChanged(OnSlippageControlProfileChanged);
            _controller.SubscribeOnDefaultVolumesChanged(OnDefaultVolumesChanged);
            _controller.SubscribeOnAccountStateUpdate(OnAccountStateUpdate);
            _controller.SubscribeOnLogInNotification(OnLogInNotification);
            _controller.SubscribeOnThemeChanging(OnThemeChanging);
            _controller.SubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.SubscribeOnBasicModeChanged(OnBasicModeChanged);
            _controller.SubscribeOnShowMyLimitOrdersInL2Changed(OnShowMyLimitOrdersInL2Changed);
            _controller.SubscribeOnShowVolumesOfMyLimitOrdersInL2Changed(OnShowVolumesOfMyLimitOrdersInL2Changed);
            _controller.SubscribeOnSymbolSentimentsEvent(OnSymbolSentiments);
            _controller.SubscribeOnLevel2DepthChanged(OnLevel2DepthChanged);
            _controller.SubscribeOnPortfolioSymbolsUpdate(OnPortfolioSymbolsUpdate);
            // The session is optional. Without one, connection-status changes are not received.
            _session?.SubscribeOnConnectionStatusUpdate(OnConnectionStatusChanged);
        }

        /// <summary>
        /// Removes exactly the handlers attached by `SubscribeOnCotrollerEvents`, in the same
        /// order.
        /// </summary>
        private void UnsubscribeOnControllerEvents()
        {
            _controller.UnsubscribeOnExecutionReport(OnExecutionReportReceived);
            _controller.UnsubscribeOnOrdersUpdate(OnOrdersUpdate);
            _controller.UnsubscribeOnRequestStatusUpdate(OnRequestStatusUpdated);
            _controller.UnsubscribeOnAccountInfo(OnAccountInfo);
            _controller.UnsubscribeOnTradeSessionUpdate(OnTradeSessionUpdate);
            _controller.UnsubscribeOnVolumeInLotsChanged(OnVolumeInLotsChanged);
            _controller.UnsubscribeOnStopLevelTypeChanged(OnStopLevelTypeChanged);
            _controller.UnsubscribeOnHistogramOptionsChanged(OnHistogramOptionsChanged);
            _controller.UnsubscribeOnSlippageTypeChanged(OnSlippageTypeChanged);
            _controller.UnsubscribeOnSlippageControlProfileChanged(OnSlippageControlProfileChanged);
            _controller.UnsubscribeOnDefaultVolumesChanged(OnDefaultVolumesChanged);
            _controller.UnsubscribeOnAccountStateUpdate(OnAccountStateUpdate);
            _controller.UnsubscribeOnLogInNotification(OnLogInNotification);
            _controller.UnsubscribeOnThemeChanging(OnThemeChanging);
            _controller.UnsubscribeOnAssetLogosChanged(OnAssetLogosChanged);
            _controller.UnsubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.UnsubscribeOnBasicModeChanged(OnBasicModeChanged);
            _controller.UnsubscribeOnShowMyLimitOrdersInL2Changed(OnShowMyLimitOrdersInL2Changed);
            _controller.UnsubscribeOnShowVolumesOfMyLimitOrdersInL2Changed(OnShowVolumesOfMyLimitOrdersInL2Changed);
            _controller.UnsubscribeOnSymbolSentimentsEvent(OnSymbolSentiments);
            _controller.UnsubscribeOnLevel2DepthChanged(OnLevel2DepthChanged);
            _controller.UnsubscribeOnPortfolioSymbolsUpdate(OnPortfolioSymbolsUpdate);
            _session?.UnsubscribeOnConnectionStatusUpdate(OnConnectionStatusChanged);
        }

        /// <summary>
        /// Wires the body control's UI events and, when the body model exists, its order actions
        /// and parameter changes. C# events add a delegate on each `+=`, so calling this twice
        /// without `UnsubscribeOnControlEvent` makes each handler run twice.
        /// </summary>
        public void SubscribeOnControlEvent()
        {
            newOrderBody.OrderParameterPriceChanged += PendingBodyOrderParameterPriceChanged;
            newOrderBody.StopLimitOrderLimitPriceChanged += OnStopLimitOrder_LimitPriceChanged;
            newOrderBody.OnTpSlChanged += NewOrderBodyOnOnTpSlChanged;
            newOrderBody.TimeInForceChanged += OnPendingOrderTimeInForceChanged;
            newOrderBody.SlippageForMarketChanged += NewOrderBodyOnSlippageForMarketChanged;
            newOrderBody.SlippageForStopChanged += NewOrderBodyOnSlippageForStopChanged;
            newOrderBody.StopLossToolTipOpeningEvent += NewOrderBodyOnStopLossToolTipOpeningEvent;
            newOrderBody.TakeProfitToolTipOpeningEvent += NewOrderBodyOnTakeProfitToolTipOpeningEvent;
            // This handler and the two OBD tooltip handlers below attach to child controls of
            // `newOrderBody`, so those children must exist when this runs.
            newOrderBody.Level2Ctrl.OnL2TooltipForSelectedItemOpening += NewOrderBody_OnL2TooltipForSelectedItemOpening;
            newOrderBody.ObdEditorControl.StopLossToolTipOpeningEvent += ObdEditorControl_StopLossToolTipOpeningEvent;
            newOrderBody.ObdEditorControl.TakeProfitToolTipOpeningEvent += ObdEditorControl_TakeProfitToolTipOpeningEvent;

            // Model events are wired only when the model exists. A model assigned later is not
            // wired unless this runs again.
            if (_newOrderBodyModel != null)
            {
                _newOrderBodyModel.ButtonClick += NewOrderOnButtonClick;
                _newOrderBodyModel.PlaceOcoClick += Open2OcoOrders;
                _newOrderBodyModel.PlaceOtaClick += Open2OtaOrders;
                _newOrderBodyModel.PlaceLadderClick += OpenLadderOrders;
                _newOrderBodyModel.PlaceObdClick += OpenObdOrder;
                _newOrderBodyModel.OrderParameterTypeSideChanged += OnPendingOrderSideChanged;
                _newOrderBodyModel.VolumeChanged += OnVolumeChanged;
                _newOrderBodyModel.OrderTypeChanged += NewOrderBodyModelOnOrderTypeChanged;
                _newOrderBodyModel.IcebergVolumeChanged += NewOrderBodyModelOnIcebergVolumeChanged;
                _newOrderBodyModel.IsDefaultSlippageChanged += NewOrderBodyModelOnIsDefaultSlippageChanged;
            }
        }

        /// <summary>
        /// Reverses `SubscribeOnControlEvent` handler for handler. Removing a handler that was
        /// never attached is a no-op for C# events.
        /// </summary>
        public void UnsubscribeOnControlEvent()
        {
            newOrderBody.OrderParameterPriceChanged -= PendingBodyOrderParameterPriceChanged;
            newOrderBody.StopLimitOrderLimitPriceChanged -= OnStopLimitOrder_LimitPriceChanged;
            newOrderBody.OnTpSlChanged -= NewOrderBodyOnOnTpSlChanged;
            newOrderBody.TimeInForceChanged -= OnPendingOrderTimeInForceChanged;
            newOrderBody.SlippageForMarketChanged -= NewOrderBodyOnSlippageForMarketChanged;
            newOrderBody.SlippageForStopChanged -= NewOrderBodyOnSlippageForStopChanged;
            newOrderBody.StopLossToolTipOpeningEvent -= NewOrderBodyOnStopLossToolTipOpeningEvent;
            newOrderBody.TakeProfitToolTipOpeningEvent -= NewOrderBodyOnTakeProfitToolTipOpeningEvent;
            newOrderBody.Level2Ctrl.OnL2TooltipForSelectedItemOpening -= NewOrderBody_OnL2TooltipForSelectedItemOpening;
            newOrderBody.ObdEditorControl.StopLossToolTipOpeningEvent -= ObdEditorControl_StopLossToolTipOpeningEvent;
            newOrderBody.ObdEditorControl.TakeProfitToolTipOpeningEvent -= ObdEditorControl_TakeProfitToolTipOpeningEvent;

            if (_newOrderBodyModel != null)
            {
                _newOrderBodyModel.ButtonClick -= NewOrderOnButtonClick;
                _newOrderBodyModel.PlaceOcoClick -= Open2OcoOrders;
                _newOrderBodyModel.PlaceOtaClick -= Open2OtaOrders;
                _newOrderBodyModel.PlaceLadderClick -= OpenLadderOrders;
                _newOrderBodyModel.PlaceObdClick -= OpenObdOrder;
                _newOrderBodyModel.OrderParameterTypeSideChanged -= OnPendingOrderSideChanged;
                _newOrderBodyModel.VolumeChanged -= OnVolumeChanged;
                _newOrderBodyModel.OrderTypeChanged -= NewOrderBodyModelOnOrderTypeChanged;
                _newOrderBodyModel.IcebergVolumeChanged -= NewOrderBodyModelOnIcebergVolumeChanged;
                _newOrderBodyModel.IsDefaultSlippageChanged -= NewOrderBodyModelOnIsDefaultSlippageChanged;
            }
        }

        /// <summary>
        /// Clears the chart first, then clears and disposes the chart control, and only then runs
        /// `ResetDialog` to drop the remaining subscriptions and state.
        /// </summary>
        public void OnClosing()
        {
            ClearTickChart();

            if (ticksHistoryNevronChartControl is { })
            {
                ticksHistoryNevronChartControl.Clear();
                ticksHistoryNevronChartControl.Dispose();
            }

            ResetDialog();
        }

        /// <summary>
        /// Tears down in a fixed order. Context menu items, controller and control handlers, view
        /// model, timer and validators go first. Quote, bar and profit conversion subscriptions for
        /// the current `_symbol` follow, and callbacks go last.
        /// </summary>
        private void ResetDialog()
        {
            ResetContextMenuItems();
            UnsubscribeOnControllerEvents();
            UnsubscribeOnControlEvent();
            ResetNewOrderBodyViewModel();
            ResetTimer();
            ResetValidationNotifiers();
            UnsubscribeOfL2(_symbol);
            UnsubscribeOfBarUpdates(_symbol);
            UnsubscribeOfProfitConversion();
            ResetCallbacks();
        }

        /// <summary>
        /// Detaches the handlers and nulls both validation notifiers. Each notifier is handled
        /// independently, so one being null does not stop the other from being reset.
        /// </summary>
        private void ResetValidationNotifiers()
        {
            if (_orderValidationNotifierLimit is { })
            {
                _orderValidationNotifierLimit.ValidationChangedEvent -= OnLimitOrderValidator_ValidationChangedEvent;
                _orderValidationNotifierLimit = null;
            }


            if (_orderValidationNotifierStop is { })
            {
                _orderValidationNotifierStop.ValidationChangedEvent -= OnStopOrderValidator_ValidationChangedEvent;
                _orderValidationNotifierStop = null;
            }
        }

        /// <summary>
        /// Despite the L2 name, this releases the symbol's quote subscription under its unique name
        /// and this view as subscriber. A null symbol does nothing.
        /// </summary>
        private void UnsubscribeOfL2(Symbol symbol)
        {
            if (symbol is { })
            {
                _controller.UnsubscribeOfQuotes(symbol.UniqueName, this);
            }
        }

        /// <summary>
        /// Releases this view's bar subscription for the symbol's unique name. A null symbol does
        /// nothing.
        /// </summary>
        private void UnsubscribeOfBarUpdates(Symbol symbol)
        {
            if (symbol is { })
            {
                _controller.UnsubscribeOfBars(symbol.UniqueName, this);
            }
        }

        /// <summary>
        /// Keeps one profit conversion subscription that matches the account's balance currency and
        /// the current symbol. Cash accounts, or a missing account, drop it. An existing
        /// subscription is replaced when its deposit currency or symbol name differs. Example: if
        /// `_symbol` is null but the old subscription has a symbol name, the names differ, it is
        /// dropped, and the new subscribe does nothing, leaving none.
        /// </summary>
        private void ManageProfitConversionSubscription()
        {
            var accInfo = _newOrderBodyModel?.AccountInfo;
            if (accInfo is { } && accInfo.AccountingType != AccountingType.Cash)
            {
                if (_profitConversionRateSubscription is null)
                {
                    SubscribeOnProfitConversion();
                }
                else if (_profitConversionRateSubscription.SubscriptionModel.DepositCurrency != accInfo.BalanceCurrency ||
                    _profitConversionRateSubscription.SubscriptionModel.SymbolName != _symbol?.UniqueName)
                {
                    UnsubscribeOfProfitConversion();
                    SubscribeOnProfitConversion();
                }
            }
            else
            {
                UnsubscribeOfProfitConversion();
            }
        }

        private void SubscribeOnProfitConversion()
        {
            var accInfo = _newOrderBodyModel?.AccountInfo;
            if (_symbol is { } && accInfo is { })
            {
                // The single request is passed through `Yield` to the sequence-based API, and the
                // first subscription returned is kept. If nothing comes back, the field stays
                // null.
                _profitConversionRateSubscription = _controller.SubscribeOnProfitConversionRateUpdates(
                    (new ProfitConversionRateSubscriptionRequest(_symbol.UniqueName, accInfo.BalanceCurrency)).Yield()).FirstOrDefault();
            }
        }

        /// <summary>
        /// Unsubscribes using the stored token and clears the field. A subscription whose token is
        /// null is left in the field unchanged.
        /// </summary>
        private void UnsubscribeOfProfitConversion()
        {
            object token = _profitConversionRateSubscription?.SubscriptionToken;
            if (token is { })
            {
                _controller.UnsubscribeOnConversionRateUpdates(token.Yield());
                _profitConversionRateSubscription = null;
            }
        }
    }
}
