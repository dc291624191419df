/*
 * Validates and submits a new order from this order window, and keeps the window in step with
 * slippage-profile and default-volume changes for its symbol. OrderOpen runs a chain of guards:
 * symbol, trader availability, volume, iceberg visible volume and account. It then picks
 * OpenCashOrder or OpenRegularOrder by the account's accounting type. Both build a NewOrderRequest
 * from the shared _newOrder and the body controls, then set expiration, IOC, visible volume and
 * slippage. SendNewOrderRequest may ask for confirmation, then hands the request to the controller
 * and records it in _requests. _prevReportTime, shared with IsShowNotificationAccordingTimeout, is
 * reset on each new order so trade popups for it start a fresh timeout window.
 */
using DevExpress.Xpf.CodeView;
using DevExpress.Xpf.Editors;
using Infragistics.Windows.Editors;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc;
using ZalraVo.Terminal.Misc.Validators;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.SymbolProperties;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;
using System.Text;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    public partial class NewOrderView : IQuoteSubscriber, IBarSubscriber
    {
        /// <summary>
        /// Events for other symbols are ignored. The work is queued with BeginInvoke, so the VWAP
        /// recalculation and the tick refresh run later on the view's dispatcher thread, not inside
        /// the raising thread's call.
        /// </summary>
        void OnSlippageControlProfileChanged(object sender, SlippageControlProfileEventArgs e)
        {
            if (null == e || e.UniqueSymbolName != _uniqueSymbolName)
                return;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_newOrderBodyModel != null)
                {
                    _newOrderBodyModel.CalculateVWAP();
                    _newOrderBodyViewModel?.TickUpdated();
                }
            }));
        }
        /// <summary>
        /// Decides whether a trade popup is shown for an execution report, using a sliding timeout.
        /// Example with a 5 s timeout: a report at 10:00:03 after one at 10:00:00 is shown and
        /// moves the timer to 10:00:03. The next report at 10:00:09 is 6 s later, so it returns
        /// false and resets the state.
        /// </summary>
        private bool IsShowNotificationAccordingTimeout(ExecutionReport er)
        {
            // The last report in its range is always shown and restarts the timer, whatever the
            // timeout.
            if (er.IsLastReportInRange())
            {
                _prevReportTime = DateTime.Now;
                return true;
            }

            // A null time means no window is running, so the report is shown. The timer is not
            // started here.
            if (_prevReportTime == null)
                return true;

            var diff = DateTime.Now - _prevReportTime;
            var timeout = TimeSpan.FromSeconds(Config.Instance.Trading.TradePopupTimeoutInSec);

            if (diff < timeout)
            {
                _prevReportTime = DateTime.Now;
                return true;
            }
            else
            {
                // After a suppressed report, both the client order id and the timer are cleared.
                // With the timer null, the next report that is not last in range passes the null
                // check and is shown.
                _newOrder.ClientOrderId = string.Empty;
                _prevReportTime = null;

                return false;
            }
        }



        /// <summary>
        /// Limits are converted with VolumeToLotQty before the check, so the parsed text is treated
        /// as a lot quantity. Null, empty or unparseable text (decimal.TryParse uses the current
        /// culture) yields d = 0 and the localized "inputStringIncorrect" error. Otherwise the min,
        /// max and step rule decides, and that rule fills err.
        /// </summary>
        private bool GetVolumeByStr(string strVolume, out decimal d, out string err)
        {
            var minVolume = _symbol.VolumeToLotQty((decimal)_symbol.MinTradeVolume);
            var maxVolume = _symbol.VolumeToLotQty((decimal)_symbol.MaxTradeVolume);
            var minStep = _symbol.VolumeToLotQty((decimal)_symbol.TradeAmountStep);
            if (!string.IsNullOrEmpty(strVolume) && decimal.TryParse(strVolume, out d))
            {
                return DecimalByStringRule.CheckMinMaxAndTradeStep(minVolume, maxVolume, minStep, d, out err);
            }
            else
            {
                d = default;
                err = LocalizeDictionary.GetLocalizedString("Strings", "inputStringIncorrect");
                return false;
            }
        }

        /// <summary>
        /// Only validates the main volume text. On failure it prefixes the localized
        /// "invalidVolume" text to the rule's error and shows it in the window's message box before
        /// returning false.
        /// </summary>
        private bool CheckVolume()
        {
            bool isCorrect = GetVolumeByStr(_newOrderBodyModel.VolumeStr, out var d, out string err);
            if (!isCorrect)
            {
                err = LocalizeDictionary.GetLocalizedString("Strings", "invalidVolume") + " " + err;
                ShowLocalMessageBox(true, err);
            }
            return isCorrect;
        }

        /// <summary>
        /// The visible (iceberg) volume matters only for limit orders with iceberg switched on.
        /// Every other order passes. Unlike CheckVolume, a failure here shows no message.
        /// </summary>
        private bool CheckMaxVisibleVolume()
        {
            if (_newOrder.Type != OrderType.Limit || !_newOrderBodyModel.IsIceberg)
                return true;

            return GetVolumeByStr(_newOrderBodyModel.IcebergVolumeStr, out var d, out string err);

        }

        /// <summary>
        /// Only acts when the account info is present and valid. The type is forced to Market on
        /// _newOrder before the guards run, and it stays Market even if a later guard stops the
        /// order.
        /// </summary>
        public void InstantExecute()
        {
            var accountInfo = GetAccountInfo();
            if (accountInfo != null && accountInfo.IsValid)
            {
                _newOrder.Type = OrderType.Market;
                OrderOpen();
            }
        }
        private void OrderOpen()
        {
            if (_symbol == null)
                return;
            // The availability callback is optional: when it is null this check is skipped. Its
            // last argument is the close-only result for the current type, side and amount, so
            // _newOrder must already hold them.
            if (CheckTraderAvailabilityCallBack != null && !CheckTraderAvailabilityCallBack(_symbol.UniqueName, true, false, true, true, true, true, true, CheckIsCloseOnly()))
                return;

            if (!CheckVolume())
                return;

            if (!CheckMaxVisibleVolume())
                return;

            // An order is sent only for a present, valid account. Cash accounts take the path
            // without stop loss and take profit.
            Common.BusinessObjects.AccountInfo account = GetAccountInfo();
            if (account != null && account.IsValid)
            {
                if (account.AccountingType == Common.BusinessObjects.AccountingType.Cash)
                    OpenCashOrder();
                else
                    OpenRegularOrder();
            }
        }

        private bool CheckIsCloseOnly()
        {
            // Passes a null symbol name when _symbol is null. The controller decides close-only
            // mode from the order type, IOC flag, side and amount.
            return _controller.CheckIsSymbolCloseOnlyModeForNewOrder(_symbol?.UniqueName, _newOrder.Type, _newOrderBodyViewModel.IsPendingOrderIoc, _newOrder.Side, _newOrder.Amount);
        }


        private void OpenCashOrder()
        {
            // Each attempt gets a fresh GUID client order id. Clearing _prevReportTime makes
            // popups for this order start a new timeout window.
            _newOrder.ClientOrderId = Guid.NewGuid().ToString();
            _prevReportTime = null;

            // Cash orders never carry stop loss or take profit, so both are set to null
            // explicitly.
            var nor = new NewOrderRequest
            {
                Type = _newOrder.Type,
                InitialType = _newOrder.Type,
                Volume = _newOrder.Amount,
                Symbol = _symbol,
                Side = _newOrder.Side,
                Price = _newOrder.Price,
                StopPrice = _newOrder.StopPrice,
                Comment = newOrderBody.commentsText.Text,
                Expiration = null,
                CliendOrderId = _newOrder.ClientOrderId,
                StopLoss = null,
                TakeProfit = null
            };

            // Overwrites the initializer's null Expiration and sets ImmediateOrCancel from the
            // view model.
            DefineExpiration(ref nor);
            nor.MaxVisibleVolume = MaxVisibleVolume;

            // Slippage is chosen from the default flags, the two spinner values (cast to decimal),
            // the configured slippage type and the last tick. The request is passed by ref to be
            // updated.
            SymbolVolumeExtension.DefineSlippage(ref nor, _newOrderBodyViewModel.IsDefaultSlippageForMarket, _newOrderBodyViewModel.IsDefaultSlippageForStop, (decimal)newOrderBody.spinSlippageForMarket.Value, (decimal)newOrderBody.spinSlippageForStop.Value, Config.Instance.Trading.SlippageType, _lastTick);
            SendNewOrderRequest(nor, "");
        }		
		
		/// <summary>
		/// IOC is copied for every order type, but an expiration is set only for limit, stop and
		/// stop-limit orders, and only when expiration time is enabled. The stop-limit test reads
		/// _newOrder.Type, which equals nor.Type for the requests built in this class.
		/// </summary>
		void DefineExpiration(ref NewOrderRequest nor)
        {
            nor.Expiration = null;
            nor.ImmediateOrCancel = _newOrderBodyViewModel.IsPendingOrderIoc;

            if (nor.Type == OrderType.Limit || nor.Type == OrderType.Stop || _newOrder.Type == OrderType.StopLimit)
            {
                if (_newOrderBodyViewModel.IsExpirationTimeEnabled)
                    nor.Expiration = (DateTime?)newOrderBody.expirationTime.Value;
                else
                    nor.Expiration = null;
            }
        }

        private void OpenRegularOrder()
        {
            _newOrder.ClientOrderId = Guid.NewGuid().ToString();
            _prevReportTime = null;

            var nor = new NewOrderRequest
            {
                Type = _newOrder.Type,
                InitialType = _newOrder.Type,
                Volume = _newOrder.Amount,
                Symbol = _symbol,
                Side = _newOrder.Side,
                Price = _newOrder.Price,
                StopPrice = _newOrder.StopPrice,
                Comment = newOrderBody.commentsText.Text,
                Expiration = null,
                CliendOrderId = _newOrder.ClientOrderId
            };

            DefineExpiration(ref nor);
            nor.MaxVisibleVolume = MaxVisibleVolume;

            String slTpWarning = String.Empty;
            // Stop loss and take profit are priced from the stop price for stop orders and from
            // Price otherwise. Example: a buy stop with StopPrice 1.2050 uses 1.2050. When the
            // chosen price is null, no stop loss or take profit is attached.
            decimal? orderFirstPrice = nor.Type == OrderType.Stop ? nor.StopPrice : nor.Price;
            if (orderFirstPrice != null)
            {
                // Stop loss and take profit are attached to any order type on gross accounts, but
                // only to market orders on net accounts.
                if (AccountType == Common.BusinessObjects.AccountingType.Gross || (AccountType == Common.BusinessObjects.AccountingType.Net && nor.Type == OrderType.Market))
                {
                    var ordSide = _newOrder.Side == Common.BusinessObjects.OrderSide.Buy;
                    var stopLevelType = Config.Instance.Trading.StopLevelType;

                    nor.TakeProfit = StopLossTakeProfit.GetTakeProfitPrice(stopLevelType, newOrderBody.spinTP2.Value, _profitConversionRateSubscription, _symbol, ordSide, nor.Volume, (decimal)orderFirstPrice);
                    nor.StopLoss = StopLossTakeProfit.GetStopLossPrice(stopLevelType, newOrderBody.spinSL2.Value, _profitConversionRateSubscription, _symbol, ordSide, nor.Volume, (decimal)orderFirstPrice);

                    // Rejection returns before anything is sent. That happens only in basic mode;
                    // in advanced mode validation passes and leaves a warning that forces
                    // confirmation later.
                    if (!IsSlTpCorrectForNewOrder(nor, stopLevelType, (decimal)newOrderBody.spinSL2.Value, (decimal)newOrderBody.spinTP2.Value, out slTpWarning))
                        return;
                }
            }

            SymbolVolumeExtension.DefineSlippage(ref nor, _newOrderBodyViewModel.IsDefaultSlippageForMarket, _newOrderBodyViewModel.IsDefaultSlippageForStop, (decimal)newOrderBody.spinSlippageForMarket.Value, (decimal)newOrderBody.spinSlippageForStop.Value, Config.Instance.Trading.SlippageType, _lastTick);

            //OCO
            if (AccountType == Common.BusinessObjects.AccountingType.Net && _newOrder.Type == OrderType.Market)
            {
                if (nor.StopLoss != null || nor.TakeProfit != null)
                {
                    OpenNetPositionAnd2OcoOrders(nor, slTpWarning);
                    return;
                }
            }

            SendNewOrderRequest(nor, slTpWarning);
        }

        /// <summary>
        /// Only market orders are checked; other types are always accepted. For InPoints, 0 means
        /// unset, and any other value below 5 is rejected: SL 3 fails, while 0 or 5 passes. For
        /// price levels, a buy needs SL ≤ TP, SL below the best bid and TP above it. A sell is
        /// mirrored against the best ask. Example: a buy with bid 1.1000 and SL 1.1005 fails. With
        /// _lastTick null, the lifted comparisons are false, so only the SL/TP ordering test can
        /// fail.
        /// </summary>
        bool IsSlTpCorrectForNewOrder(NewOrderRequest nor, StopLevelType stopLevelType, decimal slValue, decimal tpValue, out String slTpWarning)
        {
            bool isCorrectSLTP = true;

            slTpWarning = String.Empty;

            if (nor.Type == OrderType.Market)
            {
                if (stopLevelType == StopLevelType.InPoints)
                {
                    if ((slValue != 0 && slValue < 5) || (tpValue != 0 && tpValue < 5))
                        isCorrectSLTP = false;
                }
                else
                {
                    switch (nor.Side)
                    {
                        case OrderSide.Buy:
                            if ((nor.StopLoss != null && nor.TakeProfit != null && nor.StopLoss > nor.TakeProfit) ||
                                (nor.StopLoss != null && nor.StopLoss >= _lastTick?.BestBidPrice) ||
                                (nor.TakeProfit != null && nor.TakeProfit <= _lastTick?.BestBidPrice))
                                isCorrectSLTP = false;
                            break;
                        case OrderSide.Sell:
                            if ((nor.StopLoss != null && nor.TakeProfit != null && nor.StopLoss < nor.TakeProfit) ||
                                (nor.StopLoss != null && nor.StopLoss <= _lastTick?.BestAskPrice) ||
                                (nor.TakeProfit != null && nor.TakeProfit >= _lastTick?.BestAskPrice))
                                isCorrectSLTP = false;
                            break;
                    }
                }
            }

            if (!isCorrectSLTP)
            {
                // Basic mode shows an error dialog and rejects the order. Otherwise the order is
                // accepted with a warning text, which SendNewOrderRequest turns into a
                // confirmation prompt.
                if (_newOrderBodyViewModel.IsBasicMode)
                {
                    new OkDialog(
                        $"{LocalizeDictionary.GetLocalizedString("Strings", "requestCanceled")}{Environment.NewLine}{LocalizeDictionary.GetLocalizedString("Strings", "wrongSlTpValues")}",
                        LocalizeDictionary.GetLocalizedString("Strings", "newOrderDialogTitle"),
                        SystemIcons.Error)
                    { Owner = Window.GetWindow(this) }.ShowDialog();
                }
                else
                {
                    isCorrectSLTP = true;
                    slTpWarning = LocalizeDictionary.GetLocalizedString("Strings", "wrongSlTpValues");
                }
            }

            return isCorrectSLTP;
        }

        /// <summary>
        /// Returns null for types other than limit and stop-limit, and 0 for hidden orders. For an
        /// iceberg with valid text, it returns the text converted from lots to volume; invalid
        /// iceberg text gives null. Any exception thrown while computing also gives null.
        /// </summary>
        private decimal? MaxVisibleVolume
        {
            get
            {
                try
                {
                    decimal? result = null;
                    if (_newOrder.Type == OrderType.Limit || _newOrder.Type == OrderType.StopLimit)
                    {
                        if (_newOrderBodyModel.IsHidden)
                        {
                            decimal d = 0;
                            result = d;
                        }
                        else
                        {
                            if (_newOrderBodyModel.IsIceberg && GetVolumeByStr(_newOrderBodyModel.IcebergVolumeStr, out decimal d, out string err))
                                result = _symbol.LotQtyToVolume(d);
                        }
                    }
                    return result;
                }
                catch
                {
                    return null;
                }
            }
        }
        private void SendNewOrderRequest(NewOrderRequest nor, string slTpWarning)
        {
            if (nor != null)
            {
                // Confirmation is required in confirm-trade-request mode or whenever there is a
                // stop loss/take profit warning. If the user declines, nothing is sent and no
                // state changes.
                if (Config.OneClickTrading == OneClickTradingModes.confirmTradeRequest || !string.IsNullOrEmpty(slTpWarning))
                {
                    var order = nor.ToOrder();
                    var confirmed = ConfirmTradeRequest(order, slTpWarning);
                    if (!confirmed)
                        return;
                }

                IsPendingOperation = true;
                // _requests is cleared first, so it holds only the request being sent.
                _requests.Clear();
                _requests.Add(nor);
                var resultcode = _controller.RequestNewOrder(nor, true);
                if (resultcode == RequestResult.Success)
                {
                    // On success the order body is disabled. For a limit order with a non-zero
                    // iceberg volume, the current iceberg volumes are stored as the symbol's
                    // defaults.
                    EnableNewOrderBody(false);
                    if (nor.Type == OrderType.Limit && _newOrderBodyModel.IcebergVolume != null && _newOrderBodyModel.IcebergVolume != 0)
                        _symbol.StoreDefaultIcebergVolumes(_newOrderBodyModel.ArIcebergVolume);
                }
                else
                {
                    if (IsPendingOperation)
                        IsPendingOperation = false;

                    // On failure the pending flag is cleared and the localized result is shown.
                    // The extra flag is true only for LimitOrderTooClose.
                    ShowLocalMessageBox(true, resultcode.ToLocalizedString(), resultcode == RequestResult.LimitOrderTooClose);
                }
            }
        }
        private bool ConfirmTradeRequest(Order order, string slTpWarning)
        {
            bool isConfirmed = false;
            // The message is the localized confirmation format filled with the long order
            // description. A warning, when present, is put above it and the icon becomes a warning
            // icon.
            var msg = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAreYouSureToOpenNewOrder1"), order.ToLocalizedStringLong(null, !_newOrderBodyViewModel.IsDefaultSlippageForMarket, true, true));
            var icon = SystemIcons.Question;
            if (!string.IsNullOrEmpty(slTpWarning))
            {
                msg = $"{LocalizeDictionary.GetLocalizedString("Strings", "wrongSlTpValues")}{Environment.NewLine}{msg}";
                icon = SystemIcons.Warning;
            }
            // Dispatcher.Invoke runs the dialog synchronously on the application's UI thread, so
            // the answer is known before returning. If Application.Current is null, no dialog
            // appears and the result is false.
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                var dialog = new YesNoDialog(msg, LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle"), icon) { Owner = Window.GetWindow(this) }.ShowDialog();
                // A closed dialog (null) counts as a No.
                if (dialog.HasValue && dialog.Value)
                    isConfirmed = true;
            });

            return isConfirmed;
        }

        /// <summary>
        /// Shows the dialog on the calling thread, unlike ConfirmTradeRequest. Null orders are
        /// skipped. The limit-IOC display flag applies only to the first order; the others always
        /// get false.
        /// </summary>
        private bool ConfirmOcoTradeRequest(Order[] orders, string slTpWarning, bool isShowLimitIocForFirstOrder = false)
        {
            bool isConfirmed = false;
            var icon = SystemIcons.Question;

            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(slTpWarning))
            {
                builder.Append(LocalizeDictionary.GetLocalizedString("Strings", "wrongSlTpValues"));
                builder.Append(Environment.NewLine);
                icon = SystemIcons.Warning;
            }
            builder.Append(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToOpenOcoOrders"));

            for (int i = 0; i < orders.Length; i++)
            {
                if (orders[i] != null)
                    builder.AppendLine(orders[i].ToLocalizedStringLong(null, !_newOrderBodyViewModel.IsDefaultSlippageForMarket, i == 0 ? isShowLimitIocForFirstOrder : false, true));
            }

            var dialog = new YesNoDialog(builder.ToString(), LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle"), icon) { Owner = Window.GetWindow(this) }.ShowDialog();
            if (dialog.HasValue && dialog.Value)
                isConfirmed = true;

            return isConfirmed;
        }

        /// <summary>
        /// Confirms a single OBD order. A warning, when present, is placed before the localized
        /// question and switches the icon to a warning icon.
        /// </summary>
        private bool ConfirmObdTradeRequest(Order order, string slTpWarning)
        {
            bool isConfirmed = false;
            var icon = SystemIcons.Question;

            var builder = new StringBuilder();
            if (!string.IsNullOrEmpty(slTpWarning))
            {
                builder.Append(LocalizeDictionary.GetLocalizedString("Strings", "wrongSlTpValues"));
                builder.Append(Environment.NewLine);
                icon = SystemIcons.Warning;
            }
            builder.AppendLine(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToOpenObdOrder"));
            builder.AppendLine(order.ToLocalizedStringLong(null, !_newOrderBodyViewModel.IsDefaultSlippageForMarket, false, true));

            var dialog = new YesNoDialog(builder.ToString(), LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle"), icon) { Owner = Window.GetWindow(this) }.ShowDialog();
            if (dialog.HasValue && dialog.Value)
                isConfirmed = true;

            return isConfirmed;
        }

        /// <summary>
        /// Takes no warning parameter. The order at index 0 is labelled first and every later one
        /// is labelled second. Null entries are skipped but still use up their label.
        /// </summary>
        private bool ConfirmOtaTradeRequest(Order[] orders)
        {
            bool isConfirmed = false;
            var icon = SystemIcons.Question;

            var builder = new StringBuilder();
            builder.AppendLine(LocalizeDictionary.GetLocalizedString("Strings", "areYouSureToOpenOtaOrders"));

            for (int i = 0; i < orders.Length; i++)
            {
                string orderText = i == 0 ? LocalizeDictionary.GetLocalizedString("Strings", "firstOrderColon") : LocalizeDictionary.GetLocalizedString("Strings", "secondOrderColon");
                if (orders[i] != null)
                    builder.AppendLine($"{orderText} {orders[i].ToLocalizedStringLong(null, !_newOrderBodyViewModel.IsDefaultSlippageForMarket, false, true)}");
            }

            var dialog = new YesNoDialog(builder.ToString(), LocalizeDictionary.GetLocalizedString("Strings", "confirmTradeRequestTitle"), icon) { Owner = Window.GetWindow(this) }.ShowDialog();
            if (dialog.HasValue && dialog.Value)
                isConfirmed = true;

            return isConfirmed;
        }


        /// <summary>
        /// Only events for this window's symbol are handled. The optional callback fills the volume
        /// lists by ref/out. If it is null, empty arrays and a zero volume are pushed to the model
        /// and to the OCO, OTA, ladder and OBD sub-views.
        /// </summary>
        private void OnDefaultVolumesChanged(Object sender, DefaultVolumesEventArgs e)
        {
            if (e.UniqueSymbolName == _uniqueSymbolName)
            {
                decimal[] ar = { };
                decimal[] arIcebergVolume = { };
                decimal volume = default;
                GetVolumesBySymbolCallBack?.Invoke(ref _uniqueSymbolName, ref volume, out ar, out arIcebergVolume);
                _newOrderBodyModel.SetVolumes(ar, volume);
                _newOrderBodyModel.SetIcebergVolumes(arIcebergVolume, false);

                _newOrderBodyViewModel.UpdateOcoVolumesBySymbol(_symbol, ar, volume, arIcebergVolume, false, false);
                _newOrderBodyViewModel.UpdateOtaVolumesBySymbol(_symbol, ar, volume, arIcebergVolume, false, false);
                _newOrderBodyViewModel.UpdateLadderVolumesBySymbol(_symbol, ar, volume, arIcebergVolume, false, false);
                _newOrderBodyViewModel.UpdateObdVolumesBySymbol(_symbol, ar, volume, arIcebergVolume, false, false);
            }
        }
    }
}
