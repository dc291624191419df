/*
 * Turns execution reports, orders, trade requests and net-position updates into user-facing text:
 * log messages, alert names and descriptions, reminder lines and push-notification events. Each
 * text method looks up a format string by key in the "Strings" resource dictionary and fills it
 * with order fields formatted by symbol helpers. Order text is built in layers:
 * ToLocalizedStringShort produces the core line, ToLocalizedStringLong appends optional
 * qualifiers, and the report and request formatters wrap one of the two. Several switches over
 * ExecutionReportStatus each choose their own subset of statuses, so adding a status means
 * checking every switch. A second group computes margin figures: LockedVolume dispatches on side
 * and multiplies by two reduction coefficients taken from symbol settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Extensions;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.Requests;
using WPFLocalizeExtension.Extensions;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Extensions
{
    /// <summary>
    /// Stateless holder of extension methods. No text is cached, because every method calls
    /// LocalizeDictionary.GetLocalizedString each time it runs. Methods that look up an order's
    /// symbol or price dereference the order without a null check unless their own code shows one,
    /// so callers must pass populated objects.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Decides from the status alone whether a report is one of the statuses listed below. Any
        /// status not listed returns false, for example PositionExecuting, NewOrderVerified,
        /// PendingOrderExecuting or PendingOrderTriggered. PendingOrderPlaced is the only status
        /// whose answer depends on the order itself: for a placed order with ImmediateOrCancel =
        /// true the method returns false, and for one with ImmediateOrCancel = false it returns
        /// true.
        /// </summary>
        public static bool IsLastReportInRange(this ExecutionReport er)
        {
            switch (er.Status)
            {
                case ExecutionReportStatus.NewOrderRejected:
                case ExecutionReportStatus.MarketOrderFilledPartially:
                case ExecutionReportStatus.PositionDone:
                case ExecutionReportStatus.PositionRejected:
                case ExecutionReportStatus.PositionModified:
                case ExecutionReportStatus.PositionModifyingRejected:
                case ExecutionReportStatus.PositionClosed:
                case ExecutionReportStatus.PositionClosedPartialyRemainingVolume:
                case ExecutionReportStatus.PositionClosedPartialy:
                case ExecutionReportStatus.PositionClosingRejected:
                case ExecutionReportStatus.PositionCanceled:
                case ExecutionReportStatus.PositionChargedSwap:
                case ExecutionReportStatus.PositionSplit:
                case ExecutionReportStatus.PendingOrderSplit:
                case ExecutionReportStatus.PendingOrderModified:
                case ExecutionReportStatus.PendingOrderModifyingRejected:
                case ExecutionReportStatus.PendingOrderCanceled:
                case ExecutionReportStatus.PendingOrderExpired:
                    return true;
                case ExecutionReportStatus.PendingOrderPlaced:
                    {
                        // A placed report without an order counts as in range, so the IOC check
                        // below never dereferences null.
                        if (er.Order == null)
                            return true;
                        return !er.Order.ImmediateOrCancel;
                    }
                default:
                    return false;
            }
        }


        /// <summary>
        /// Chooses one format string per status and fills it mainly with the order's long or short
        /// description. Every matched branch reads er.Order without a null check, so the report
        /// must carry an order. A status that matches none of the branches leaves str empty, and
        /// the caller receives an empty string rather than null.
        /// </summary>
        public static string ToLocalizedString(this ExecutionReport er)
        {
            string str = string.Empty;

            if (er.Status == ExecutionReportStatus.NewOrderRejected)
            {
                string fmtStrNewOrdRejected1 = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNewOrdRejected1");
                // The rejection sentence uses InitialAmount, so it shows the quantity originally
                // requested and not what remains. The reject reason is appended on its own line in
                // parentheses. If Symbol is null this block is skipped and str stays empty before
                // the executed-volume check that follows.
                if (er.Order.Symbol != null)
                {
                    str = string.Format(fmtStrNewOrdRejected1, er.Order.ToLocalizedStringLong(er.Order.InitialAmount)) + string.Format("\n({0})", ExecutionReport.GetRejectReasonDescription(er));
                }

                // An executed-volume line is added whenever ExecutedVolume is non-zero, so a
                // rejection that comes after a partial fill also reports the part already done.
                // The value comes from VolumeToLotQty and is interpolated without the symbol's
                // format-string helper.
                if (er.Order.ExecutedVolume != decimal.Zero)
                {
                    str += $"\n{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "executedVolume")} {er.Order.Symbol.VolumeToLotQty(er.Order.ExecutedVolume)}";
                }
            }
            else if (er.Status == ExecutionReportStatus.NewOrderVerified)
            {
                string fmtStrNewOrdVerified = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNewOrdVerified");
                str = string.Format(fmtStrNewOrdVerified, er.Order.ToLocalizedStringLong());
            }

            else if (er.Status == ExecutionReportStatus.MarketOrderAccepted)
            {
                // A market acceptance reuses the "pending order triggered" template and passes the
                // last trade price as its second argument. This makes the text read the same as
                // for a triggered pending order.
                string fmtStrPendingOrderTriggered = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderTriggered");
                str = string.Format(fmtStrPendingOrderTriggered, er.Order.ToLocalizedStringLong(), er.Order.GetLastTradePriceFormatString());
            }
            else if (er.Status == ExecutionReportStatus.PositionDone)
            {
                string fmtStrPositionDone = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionDone");
                str = string.Format(fmtStrPositionDone, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PositionExecuting)
            {
                string fmtStrPositionExecuting = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionExecuting");
                str = string.Format(fmtStrPositionExecuting, er.Order.ToLocalizedStringLong());
            }

            else if (er.Status == ExecutionReportStatus.PositionModifying)
            {
                string fmtStrPositionModifying = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifying");
                // The "modifying" and "canceling" in-progress statuses use the short description,
                // so slippage, SL/TP and expiry qualifiers are left out while the request is still
                // pending.
                str = string.Format(fmtStrPositionModifying, er.Order.ToLocalizedStringShort());
            }
            else if (er.Status == ExecutionReportStatus.PositionModified)
            {
                string fmtStrPositionModified = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModified");
                str = string.Format(fmtStrPositionModified, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PositionModifyingRejected)
            {
                string fmtStrPositionModifyingRejected = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifyingRejected");
                // The reject reason is appended here even when GetRejectReasonDescription returns
                // an empty string, in which case the text ends with "\n()". The same holds for the
                // other rejection branches except PositionRejected.
                str = string.Format(fmtStrPositionModifyingRejected, er.Order.ToLocalizedStringLong()) + string.Format("\n({0})", ExecutionReport.GetRejectReasonDescription(er));
            }

            else if (er.Status == ExecutionReportStatus.PositionClosedPartialy)
            {
                string fmtStrPositionClosedPartialy3 = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedPartialy3");
                // Volume closed by this report is TradeAmount, or ExecutedVolume when TradeAmount
                // is null. Adding the remaining Amount rebuilds the size before the close.
                // Example: TradeAmount 3 and Amount 7 give volume2 = 10, so the text describes a
                // size-10 position of which 3 were closed.
                decimal volume = er.Order.TradeAmount ?? er.Order.ExecutedVolume;
                decimal volume2 = volume + er.Order.Amount;
                str = string.Format(fmtStrPositionClosedPartialy3, er.Order.ToLocalizedStringShort(volume2), er.Order.Symbol.VolumeToLotQtyFormatString(volume), er.Order.GetLastTradePriceFormatString());
            }
            else if (er.Status == ExecutionReportStatus.PositionClosedPartialyRemainingVolume)
            {
                // The remaining-volume report is built from "#" plus the order id and
                // ToLocalizedStringIsLeft. The latter reads the current Amount, which this status
                // reports as the volume still open.
                string str2 = $"#{er.Order.OrderId}";
                string str3 = er.Order.ToLocalizedStringIsLeft();
                str = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedPartialy2"), str2, str3);
            }

            else if (er.Status == ExecutionReportStatus.PositionClosingRejected)
            {
                string fmtStrPositionClosingPartialyRejected = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosingPartialyRejected");
                str = string.Format(fmtStrPositionClosingPartialyRejected, er.Order.ToLocalizedStringShort()) + string.Format("\n({0})", ExecutionReport.GetRejectReasonDescription(er));
            }
            else if (er.Status == ExecutionReportStatus.PositionClosed)
            {
                string fmtStrPositionClosedAt = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedAt");
                // TradeAmount is passed as the amount override. When it is null,
                // ToLocalizedStringShort falls back to order.Amount through its own "amount ??
                // order.Amount".
                str = string.Format(fmtStrPositionClosedAt, er.Order.ToLocalizedStringLong(er.Order.TradeAmount), er.Order.GetLastTradePriceFormatString());
            }
            else if (er.Status == ExecutionReportStatus.PositionClosing)
            {
                string fmtStrPositionClosing = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosing");
                // Passing Amount explicitly gives the same result as the default, because
                // ToLocalizedStringShort already uses order.Amount when no amount is given.
                str = string.Format(fmtStrPositionClosing, er.Order.ToLocalizedStringLong(er.Order.Amount));
            }
            else if (er.Status == ExecutionReportStatus.PositionRejected)
            {
                string str2 = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionRejected");
                str = string.Format(str2, er.Order.ToLocalizedStringLong());

                // Unlike the other rejection branches, this one adds the reason line only when a
                // non-empty reason exists. A reason-less rejection therefore ends cleanly after
                // the order description.
                var reason = ExecutionReport.GetRejectReasonDescription(er);
                if (!string.IsNullOrEmpty(reason))
                {
                    str += string.Format("\n({0})", reason);
                }
            }

            else if (er.Status == ExecutionReportStatus.PositionCanceling)
            {
                string fmtStrPositionCanceling = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionCanceling");
                str = string.Format(fmtStrPositionCanceling, er.Order.ToLocalizedStringShort());
            }
            else if (er.Status == ExecutionReportStatus.PositionCanceled)
            {
                string fmtStrPositionCanceled = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionCanceled");
                str = string.Format(fmtStrPositionCanceled, er.Order.ToLocalizedStringLong());
            }

            else if (er.Status == ExecutionReportStatus.PositionSplit)
            {
                string fmtStrPositionSplit = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSplit");
                str = string.Format(fmtStrPositionSplit, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PositionChargedSwap)
            {
                string fmtStrPositionModifiedChargedSwap = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifiedChargedSwap");
                str = string.Format(fmtStrPositionModifiedChargedSwap, er.Order.ToLocalizedStringLong());
            }

            else if (er.Status == ExecutionReportStatus.PendingOrderPlaced)
            {
                string fmtStrPendingOrderDone = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderDone");
                // Only the placement message is built here. Whether the report is final is decided
                // separately by IsLastReportInRange, which treats IOC placements differently.
                str = string.Format(fmtStrPendingOrderDone, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderExecuting)
            {
                string fmtStrPendingOrderExecuting = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderExecuting");
                str = string.Format(fmtStrPendingOrderExecuting, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderTriggered)
            {
                string fmtStrPendingOrderTriggered = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderTriggered");
                // Shares the template key with the MarketOrderAccepted branch, so both statuses
                // produce identical wording with the last trade price.
                str = string.Format(fmtStrPendingOrderTriggered, er.Order.ToLocalizedStringLong(), er.Order.GetLastTradePriceFormatString());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderTriggeredPartialy || er.Status == ExecutionReportStatus.MarketOrderFilledPartially)
            {
                string fmtStrPendingOrderTriggeredPartialy = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderTriggeredPartialy");
                decimal volume = er.Order.TradeAmount ?? er.Order.ExecutedVolume;
                decimal volume1 = volume + er.Order.Amount;
                str = string.Format(fmtStrPendingOrderTriggeredPartialy, er.Order.ToLocalizedStringLong(volume1), er.Order.Symbol.VolumeToLotQtyFormatString(volume), er.Order.GetLastTradePriceFormatString());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderModifying)
            {
                string fmtStrPendingOrderModifying = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderModifying");
                str = string.Format(fmtStrPendingOrderModifying, er.Order.ToLocalizedStringShort());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderModified)
            {
                string fmtStrPendingOrderModified = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderModified");
                str = string.Format(fmtStrPendingOrderModified, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderModifyingRejected)
            {
                string fmtStrPendingOrderModifyingRejected = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderModifyingRejected");
                str = string.Format(fmtStrPendingOrderModifyingRejected, er.Order.ToLocalizedStringLong()) + string.Format("\n({0})", ExecutionReport.GetRejectReasonDescription(er));
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderCanceling)
            {
                string fmtStrPendingOrderCanceling = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderCanceling");
                // Both the in-progress and the completed cancel of a pending order use the long
                // description, unlike position canceling, which uses the short one.
                str = string.Format(fmtStrPendingOrderCanceling, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderCanceled)
            {
                string fmtStrPendingOrderCanceled = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderCanceled");
                str = string.Format(fmtStrPendingOrderCanceled, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderExpired)
            {
                string fmtStrPendingOrderExpired = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderExpired");
                str = string.Format(fmtStrPendingOrderExpired, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderActivated)
            {
                string fmtStrPendingOrderActivated = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderActivated");
                str = string.Format(fmtStrPendingOrderActivated, er.Order.ToLocalizedStringLong());
            }
            else if (er.Status == ExecutionReportStatus.PendingOrderSplit)
            {
                string fmtStrOrderSplit = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSplit");
                str = string.Format(fmtStrOrderSplit, er.Order.ToLocalizedStringLong());
            }
            // Falls through with an empty string for any status without a branch, for example
            // PositionExecuting is handled but PositionModifying only gets the short form.
            return str;
        }

        /// <summary>
        /// Builds an "SL … TP …" tail from the order's stop-loss and take-profit, each formatted
        /// with the symbol's price format. A missing part becomes null, which interpolates as
        /// nothing, and Trim removes the leftover space. Example: only TP set gives just the TP
        /// text, and neither set gives "".
        /// </summary>
        public static string GetSLTPLocalizedString(this Order order)
        {
            string stopLoss = order.StopLoss != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSL"), SymbolExtension.PriceToFormatString(order.Symbol, order.StopLoss.Value)) : null;
            string takeProfit = order.TakeProfit != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderTP"), SymbolExtension.PriceToFormatString(order.Symbol, order.TakeProfit.Value)) : null;

            return $"{stopLoss} {takeProfit}".Trim();
        }

        /// <summary>
        /// Prefixes the long description with the localized word for position or order, chosen by
        /// IsPosition.
        /// </summary>
        public static string ToLocalizedString(this Order order)
        {
            string orderOrPosition = string.Empty;
            if (order.IsPosition)
            {
                orderOrPosition = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "position");
            }
            else
            {
                orderOrPosition = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "order");
            }

            return $"{orderOrPosition} {order.ToLocalizedStringLong()}";
        }


        /// <summary>
        /// Core one-line description of an order. An explicit amount replaces order.Amount
        /// everywhere in the text, which lets report formatters show filled or pre-close sizes.
        /// Four templates are possible: numbered order or net position (OrderId 0), each with or
        /// without a price slot. StopLimit orders show the stop price in the price slot, all others
        /// show Price.
        /// </summary>
        public static string ToLocalizedStringShort(this Order order, decimal? amount = null, bool isAddQtyNote = false)
        {
            string symbolStr;
            // The quantity is converted to lots so the note below appears only when the conversion
            // changes the number.
            var qty = amount ?? order.Amount;
            var lotQty = order.Symbol.VolumeToLotQty(qty);
            // The extra note, made of side, quantity in volume units and margin currency, is added
            // only when the caller asks, the trading config shows volumes in lots, and the lot
            // figure differs from the raw quantity. When the lot value equals the raw value the
            // note would repeat the same number, so it is skipped.
            if (isAddQtyNote && Config.Instance.Trading.IsVolumeInLots && qty != lotQty)
            {
                symbolStr = string.Format("{0} ({1} {2} {3})", order.Symbol?.DisplayName, order.Side, order.Symbol?.QtyVolumeToFormatString(qty), order.Symbol.MarginCurrency);
            }
            else
            {
                symbolStr = order.Symbol?.DisplayName;
            }

            // OrderId 0 selects the net-position templates, which take no order number argument.
            if (order.OrderId == 0)
            {
                // Market orders flagged IsObd or IsSecondOrderInOta, or with no Price at all, use
                // a template that receives no price argument. The order type and side come from
                // TypeSideToString.
                if (order.Type == OrderType.Market && (order.IsObd || order.IsSecondOrderInOta || order.Price == null))
                {
                    var fmtStrNetMarketObd = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNetMarketObd");
                    var sideStr = order.TypeSideToString();

                    return string.Format(fmtStrNetMarketObd, sideStr, order.Symbol.VolumeToLotQtyFormatString(amount ?? order.Amount), symbolStr);
                }

                var fmtStrNetPosition = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrNetPosition");

                // Argument order for the priced net template is type-side, lot quantity, symbol
                // text and price. Changing this order requires changing the resource string too.
                return string.Format(fmtStrNetPosition, order.TypeSideToString(), order.Symbol.VolumeToLotQtyFormatString(amount ?? order.Amount), symbolStr, order.Type == OrderType.StopLimit ? order.GetStopPriceFormatString() : order.GetPriceFormatString());
            }
            else
            {
                if (order.Type == OrderType.Market && (order.IsObd || order.IsSecondOrderInOta || order.Price == null))
                {
                    var fmtStrMarketObd = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrMarketObd");

                    // The numbered templates take OrderId as argument 0, which shifts every other
                    // argument by one position compared with the net templates.
                    return string.Format(fmtStrMarketObd, order.OrderId, order.TypeSideToString(), order.Symbol.VolumeToLotQtyFormatString(amount ?? order.Amount), symbolStr);
                }

                var fmtStrOrder = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrder");

                return string.Format(fmtStrOrder, order.OrderId, order.TypeSideToString(), order.Symbol.VolumeToLotQtyFormatString(amount ?? order.Amount), symbolStr, order.Type == OrderType.StopLimit ? order.GetStopPriceFormatString() : order.GetPriceFormatString());
            }
        }

        /// <summary>
        /// Plain concatenation of type-side, current Amount in lots and symbol name, with no
        /// resource template. It is used for the "remaining volume" text of a partial close.
        /// </summary>
        public static string ToLocalizedStringIsLeft(this Order order)
        {
            var type = order.TypeSideToString();
            var amount = order.Symbol.VolumeToLotQtyFormatString(order.Amount);
            var pair = order.Symbol?.DisplayName;

            return $"{type} {amount} {pair}";
        }

        /// <summary>
        /// Long description: the short form followed by qualifiers appended in a fixed order. That
        /// order is slippage, limit IOC, the stop-limit's limit price and its IOC, hidden, visible
        /// volume, SL, TP and expiry. isShowSlippage defaults to true and isShowLimitIoc to false.
        /// The amount and isAddQtyNote arguments pass through to ToLocalizedStringShort.
        /// </summary>
        public static string ToLocalizedStringLong(this Order order, decimal? amount = null, bool isShowSlippage = true, bool isShowLimitIoc = false, bool isAddQtyNote = false)
        {
            var locStr = new StringBuilder(order.ToLocalizedStringShort(amount, isAddQtyNote));

            // Slippage appears only for orders that are not positions, only when slippage is set,
            // and only when the initial type was Market or Stop. Slippage is stored as a fraction
            // and printed as a percent with two decimals. Example: 0.005 prints as "0.50%".
            if (isShowSlippage && order.Slippage != null && !order.IsPosition)
            {
                if (order.InitialType == OrderType.Market || order.InitialType == OrderType.Stop)
                    locStr.AppendFormat(" ({0} {1:F2}%)", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "slippageControl1"), (order.Slippage.Value * 100));
            }

            // IOC is shown for plain limit orders only when the caller sets isShowLimitIoc.
            if (isShowLimitIoc && order.Type == OrderType.Limit && order.ImmediateOrCancel)
            {
                var strImmediateOrCancel = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ImmediateOrCancel_Abbreviation");
                locStr.AppendFormat(" {0}", strImmediateOrCancel);
            }

            // The stop-limit check uses GetOrderType() rather than Type. A limit price is appended
            // only when Price is set and non-zero. Its IOC marker is shown whenever
            // ImmediateOrCancel is true, regardless of isShowLimitIoc.
            var type = order.GetOrderType();
            if (type == OrderType.StopLimit && order.Price != null && order.Price != 0)
            {
                locStr.Append(" ");
                locStr.AppendFormat(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "withLimitAt"), SymbolExtension.PriceToFormatString(order.Symbol, order.Price));

                if (order.ImmediateOrCancel)
                {
                    var strImmediateOrCancel = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ImmediateOrCancel_Abbreviation");
                    locStr.AppendFormat(" {0}", strImmediateOrCancel);
                }
            }

            if (order.IsHidden)
            {
                locStr.AppendFormat(" ({0})", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "hidden1"));
            }

            // Visible volume is printed only when it is set and non-zero. Zero is treated the same
            // as unset.
            if (order.MaxVisibleVolume != null && order.MaxVisibleVolume != 0)
            {
                locStr.AppendFormat(" ({0} {1})", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "visibleVolume"), order.Symbol.VolumeToLotQtyFormatString(order.MaxVisibleVolume.Value));
            }

            if (order.StopLoss != null)
            {
                locStr.Append(" ");
                // SL and TP are formatted with the symbol's PriceFormat under the invariant
                // culture, so the decimal separator stays "." whatever the UI culture.
                locStr.AppendFormat(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSL"), order.StopLoss.Value.ToString(order.Symbol.PriceFormat, System.Globalization.CultureInfo.InvariantCulture));
            }

            if (order.TakeProfit != null)
            {
                locStr.Append(" ");
                locStr.AppendFormat(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderTP"), order.TakeProfit.Value.ToString(order.Symbol.PriceFormat, System.Globalization.CultureInfo.InvariantCulture));
            }

            if (order.Expired != null)
            {
                locStr.Append(" ");
                // The expiry date uses TimeCommon.DateTimeOutputFormat with the current culture,
                // because DateTime.ToString(string) has no culture argument.
                locStr.AppendFormat(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderExpire"), order.Expired.Value.ToString(TimeCommon.DateTimeOutputFormat));
            }

            return locStr.ToString();
        }

        /// <summary>
        /// Describes a new-order request for the request log. rejected = true switches every
        /// template to its "…Rejected" key. The final argument is request.Message when non-empty,
        /// otherwise the text of request.Result. Because Result is a RequestResult, that call
        /// resolves to the enum overload further down, not the Request overload.
        /// </summary>
        public static string ToLocalizedString(this NewOrderRequest request, bool rejected = false)
        {
            var symbol = request.Symbol;
            string stopLoss = request.StopLoss != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSL"), SymbolExtension.PriceToFormatString(symbol, request.StopLoss.Value)) : null;
            string takeProfit = request.TakeProfit != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderTP"), SymbolExtension.PriceToFormatString(symbol, request.TakeProfit.Value)) : null;
            string expiration = request.Expiration != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderExpire"), request.Expiration.Value.ToString(TimeCommon.DateTimeOutputFormat)) : null;

            // Missing SL, TP or expiry parts become empty strings, and Trim removes only the outer
            // spaces. A missing middle part leaves a double space, which the Replace on the whole
            // formatted text turns into one.
            string sltptime = $"{stopLoss} {takeProfit} {expiration}".Trim();

            string localizedString;

            // TriggerTime is tested before OrderIdTriggeredBy, so a market request carrying both
            // uses the strategy template. Neither market template receives a price argument.
            if (request.Type == OrderType.Market && request.TriggerTime != null)
            {
                localizedString = string.Format(
                    WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestNewMarketObdStrategyRejected" : "formatRequestNewMarketObdStrategy"),
                    request.GetTypeSideString(),
                    symbol.VolumeToLotQtyFormatString(request.Volume),
                    request.Symbol.DisplayName,
                    sltptime,
                    !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
            }
            else if (request.Type == OrderType.Market && request.OrderIdTriggeredBy != null)
            {
                localizedString = string.Format(
                    WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestNewSecondMarketObdOrderRejected" : "formatRequestNewSecondMarketObdOrder"),
                    request.GetTypeSideString(),
                    symbol.VolumeToLotQtyFormatString(request.Volume),
                    request.Symbol.DisplayName,
                    sltptime,
                    !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
            }

            else
            {
                // The general template adds a price between symbol and SL/TP tail. That price is
                // StopPrice for Stop and StopLimit requests and Price for every other type.
                localizedString = string.Format(
                        WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestNewOrderRejected" : "formatRequestNewOrder"),
                        request.GetTypeSideString(),
                        symbol.VolumeToLotQtyFormatString(request.Volume),
                        request.Symbol.DisplayName,
                        symbol.PriceToFormatString((request.Type == OrderType.Stop || request.Type == OrderType.StopLimit) ? request.StopPrice : request.Price),
                        sltptime,
                        !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
            }

            return localizedString;
        }

        /// <summary>
        /// Describes a modify request from its resulting state: every value takes the New… field
        /// when set and falls back to the Initial… field. A missing symbol falls back to
        /// Symbol.Default so formatting still has a price and volume format. The SL/TP tail has no
        /// expiry part.
        /// </summary>
        public static string ToLocalizedString(this ModifyOrderRequest request, bool rejected = false)
        {
            var symbol = request.Symbol ?? Symbol.Default;
            var sl = request.NewSL ?? request.InitialSL;
            var tp = request.NewTP ?? request.InitialTP;

            string stopLoss = sl != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSL"), SymbolExtension.PriceToFormatString(symbol, sl)) : null;
            string takeProfit = tp != null ? string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderTP"), SymbolExtension.PriceToFormatString(symbol, tp)) : null;

            string sltptime = $"{stopLoss} {takeProfit}".Trim();

            string localizedString;

            // Second market orders, recognised by a non-null OrderIdTriggeredBy, use a template
            // without a price slot.
            if (request.Type == OrderType.Market && request.OrderIdTriggeredBy != null)
            {
                localizedString = string.Format(
                    WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestModifySecondMarketObdOrderRejected" : "formatRequestModifySecondMarketObdOrder"),
                    request.OrderId,
                    request.GetTypeSideString(),
                    symbol.VolumeToLotQtyFormatString(request.NewVolume ?? request.InitialVolume),
                    symbol.DisplayName,
                    sltptime,
                    !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
            }
            else
            {
                // The price slot shows the stop price only for StopLimit. A Stop request here
                // shows NewPrice or InitialPrice, which differs from the new-order rule above
                // where Stop also switches to StopPrice.
                localizedString = string.Format(
                    WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestModifyOrderRejected" : "formatRequestModifyOrder"),
                    request.OrderId,
                    request.GetTypeSideString(),
                    symbol.VolumeToLotQtyFormatString(request.NewVolume ?? request.InitialVolume),
                    symbol.DisplayName,
                    request.Type != OrderType.StopLimit ? SymbolExtension.PriceToFormatString(symbol, request.NewPrice ?? request.InitialPrice) : SymbolExtension.PriceToFormatString(symbol, request.NewStopPrice ?? request.InitialStopPrice),
                    sltptime,
                    !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
            }

            return localizedString;
        }

        /// <summary>
        /// Describes a close request entirely from request.Order. The side is passed as the raw
        /// enum value, so it prints the enum name rather than the localized type-side text. The
        /// SL/TP tail comes from GetSLTPLocalizedString.
        /// </summary>
        public static string ToLocalizedString(this ClosePositionRequest request, bool rejected = false)
        {
            var symbol = request.Order.Symbol;

            string sltptime = request.Order.GetSLTPLocalizedString();

            return string.Format(
                   WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestClosePositionRejected" : "formatRequestClosePosition"),
                   request.Order.OrderId,
                   request.Order.Side,
                   symbol.VolumeToLotQtyFormatString(request.Order.Amount),
                   request.Order.Symbol?.DisplayName,
                   request.Order.GetPriceFormatString(),
                   sltptime,
                   !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
        }

        /// <summary>
        /// Market orders flagged IsObd get a fixed cancel message containing only the order id.
        /// That message ignores the rejected flag, the Message and the Result. All other cancels
        /// use the regular or rejected template with id plus message or result text, and no
        /// double-space cleanup is applied.
        /// </summary>
        public static string ToLocalizedString(this CancelOrderRequest request, bool rejected = false)
        {
            string localizedString;

            if (request?.Order != null && request.Order.Type == OrderType.Market && request.Order.IsObd)
            {
                localizedString = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "formatRequestCancelMarketObd"),
                   request.OrderId);
            }
            else
            {
                localizedString = string.Format(
                        WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestCancelOrderRejected" : "formatRequestCancelOrder"),
                        request.OrderId,
                        !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString());
            }

            return localizedString;
        }

        /// <summary>
        /// Same layout as the close-position text, with the opposing order's id as argument 6 and
        /// the message or result text moved to argument 7.
        /// </summary>
        public static string ToLocalizedString(this CloseByPositionRequest request, bool rejected = false)
        {
            var symbol = request.Order.Symbol;

            string sltptime = request.Order.GetSLTPLocalizedString();

            return string.Format(
                  WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", rejected ? "formatRequestClosePositionByRejected" : "formatRequestClosePositionBy"),
                  request.Order.OrderId,
                  request.Order.Side,
                  symbol.VolumeToLotQtyFormatString(request.Order.Amount),
                  request.Order.Symbol?.DisplayName,
                  request.Order.GetPriceFormatString(),
                  sltptime,
                  request.ByOrder.OrderId,
                  !string.IsNullOrEmpty(request.Message) ? request.Message : request.Result.ToLocalizedString()).Replace("  ", " ");
        }

        /// <summary>
        /// Maps a request's result to text, using the request's Message in some cases. Failure
        /// appends Message on a new line in parentheses. IndicativeBid and IndicativeAsk return
        /// Message alone when present and fall back to the generic text otherwise. Results without
        /// a case return an empty string.
        /// </summary>
        public static string ToLocalizedString(this Request request)
        {
            switch (request.Result)
            {
                case RequestResult.Success:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultSuccess");
                case RequestResult.TimeOut:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultTimeOut");
                case RequestResult.Failure:
                    string res = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultFailure");

                    if (!string.IsNullOrEmpty(request.Message))
                        res += $"\n({request.Message})";

                    return res;
                case RequestResult.Rejected:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultRejected");
                case RequestResult.Disabled:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultDisabled");
                case RequestResult.NoConnection:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultNoConnection");
                case RequestResult.NoMoneyOrNoAsset:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "noMoneyOrNoAsset");
                case RequestResult.IndicativeBid:
                    if (!string.IsNullOrEmpty(request.Message))
                        return request.Message;
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "bidIsIndicative");
                case RequestResult.IndicativeAsk:
                    if (!string.IsNullOrEmpty(request.Message))
                        return request.Message;
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "askIsIndicative");
                case RequestResult.OffQuote:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Message-free version of the mapping above, with the same keys per result. The request
        /// formatters in this class reach this overload through request.Result.ToLocalizedString(),
        /// so a Failure result there never carries the request's Message.
        /// </summary>
        public static string ToLocalizedString(this RequestResult result)
        {
            switch (result)
            {
                case RequestResult.Success:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultSuccess");
                case RequestResult.TimeOut:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultTimeOut");
                case RequestResult.Failure:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultFailure");
                case RequestResult.Rejected:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultRejected");
                case RequestResult.Disabled:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultDisabled");
                case RequestResult.NoConnection:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "requestResultNoConnection");
                case RequestResult.NoMoneyOrNoAsset:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "noMoneyOrNoAsset");
                case RequestResult.IndicativeBid:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "bidIsIndicative");
                case RequestResult.IndicativeAsk:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "askIsIndicative");
                case RequestResult.OffQuote:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "OrderRejectReason_OffQuotes");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps each connection-state reason to its resource text. Reasons without a case return an
        /// empty string, so callers should not rely on a non-empty result.
        /// </summary>
        public static string ToLocalizedString(this ConnectionStateReason reason)
        {
            switch (reason)
            {
                case ConnectionStateReason.Unknown:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonUnknown");
                case ConnectionStateReason.NetworkError:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonNetworkError");
                case ConnectionStateReason.Timeout:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonTimeout");
                case ConnectionStateReason.BlockedAccount:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonBlockedAccount");
                case ConnectionStateReason.ClientInitiated:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonClientInitiated");
                case ConnectionStateReason.InvalidCredentials:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonInvalidCredentials");
                case ConnectionStateReason.SlowConnection:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonSlowConnection");
                case ConnectionStateReason.InvalidSession:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonInvalidSession");
                case ConnectionStateReason.ServerError:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonServerError");
                case ConnectionStateReason.LoginInBanList:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "conStReasonLoginInBanList");
                case ConnectionStateReason.LoginDeleted:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ConnectionStateReason_LoginDeleted");
                case ConnectionStateReason.ServerLogout:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ConnectionStateReason_ServerLogout");
                case ConnectionStateReason.ConfigurationChanged:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ConnectionStateReason_ConfigurationChanged");
                case ConnectionStateReason.ThrottlingPressure:
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ConnectionStateReason_ThrottlingPressure");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns Sell for Buy and Buy for every other value.
        /// </summary>
        public static OrderSide ReverseSide(this OrderSide side)
        {
            if (side == OrderSide.Buy)
                return OrderSide.Sell;

            return OrderSide.Buy;
        }

        /// <summary>
        /// Notional value of an order: the price times Amount, using StopPrice for StopLimit and
        /// Price otherwise. Returns null when that price is missing. Example: price 1.25 and amount
        /// 1000 give 1250.
        /// </summary>
        public static decimal? VolumeY(this Order order)
        {
            var p = order.Type == OrderType.StopLimit ? order.StopPrice : order.Price;
            if (p == null)
                return null;
            return p.Value * order.Amount;
        }

        /// <summary>
        /// Margin-locking volume, split by side. The buy result is price times amount, while the
        /// sell result is amount only. Both are scaled by the stop and hidden-limit reduction
        /// coefficients.
        /// </summary>
        public static decimal LockedVolume(this Order order, decimal? price = null, bool? isHidden = null)
        {
            if (order.Side == OrderSide.Buy)
                return LockedVolumeBuy(order, price, isHidden);
            else
                return LockedVolumeSell(order, price, isHidden);
        }

        public static decimal LockedVolumeSell(this Order order, decimal? price = null, bool? isHidden = null)
        {
            // Contingent orders lock nothing, and the coefficients are not evaluated for them.
            if (order.ContingentOrderFlag)
                return decimal.Zero;

            // Example: amount 10 on a Stop order whose symbol has StopOrderMarginReduction 0.5
            // locks 10 × 0.5 × 1 = 5.
            return order.Amount * order.StopOrderMarginReductionCoefficient() * order.HiddenLimitOrderMarginReductionCoefficient(isHidden: isHidden);
        }

        public static decimal LockedVolumeBuy(this Order order, decimal? price = null, bool? isHidden = null)
        {
            if (order.ContingentOrderFlag)
                return decimal.Zero;

            // With no explicit price the order's Price is used, and a missing Price counts as 0,
            // which makes the locked volume 0. Orders whose initial type was Stop with slippage
            // set are priced with slippage added. Example: price 100, slippage 0.01 and amount 2
            // give 101 × 2 = 202 before coefficients.
            if (price == null)
            {
                price = order.Price ?? 0;
                if (order.Slippage != null && order.InitialType == OrderType.Stop)
                    price = AdjustPriceForSlippage(price.Value, order.Slippage);
            }

            return price.Value * order.Amount * order.StopOrderMarginReductionCoefficient() * order.HiddenLimitOrderMarginReductionCoefficient(isHidden: isHidden);
        }

        /// <summary>
        /// Raises a price by the slippage fraction and leaves it as is when slippage is null.
        /// Example: 100 with 0.02 gives 102. The adjustment is always upward whatever the side.
        /// </summary>
        public static decimal AdjustPriceForSlippage(this decimal price, decimal? slippage)
        {
            if (slippage == null)
                return price;

            return price * (1.0m + slippage.Value);
        }

        /// <summary>
        /// Side-aware slippage: buys move up, sells move down, but never below the value returned
        /// by symbol.GetPip(). Example: sell price 0.0005 with slippage 0.9 gives 0.00005, which is
        /// raised to the pip value. Slippage of 1 or more can therefore never produce a zero or
        /// negative sell price.
        /// </summary>
        public static decimal AdjustPriceForSlippage(decimal price, decimal? slippage, OrderSide side, Symbol symbol)
        {
            if (slippage == null)
                return price;

            if (side == OrderSide.Buy)
                return price * (1.0m + slippage.Value);
            else
                return Math.Max(price * (1.0m - slippage.Value), symbol.GetPip());
        }

        /// <summary>
        /// For Stop and StopLimit orders, returns the symbol's StopOrderMarginReduction converted
        /// to decimal. Returns 1 when the symbol has no value or for any other order type, so the
        /// product in LockedVolume is unchanged.
        /// </summary>
        public static decimal StopOrderMarginReductionCoefficient(this Order order)
        {
            if (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit)
            {
                if (order.Symbol.StopOrderMarginReduction != null)
                    return (decimal)order.Symbol.StopOrderMarginReduction.Value;
            }

            return 1.0m;
        }

        /// <summary>
        /// isHidden, when supplied, replaces order.IsHidden, which lets callers compute margin as
        /// if the hidden flag were different. The reduction applies only to Limit orders and only
        /// when the symbol defines HiddenLimitOrderMarginReduction. Otherwise the result is 1.
        /// </summary>
        public static decimal HiddenLimitOrderMarginReductionCoefficient(this Order order, bool? isHidden = null)
        {
            var res = isHidden ?? order.IsHidden;
            if (order.Type == OrderType.Limit && res)
            {
                if (order.Symbol.HiddenLimitOrderMarginReduction != null)
                    return (decimal)order.Symbol.HiddenLimitOrderMarginReduction.Value;
            }

            return 1.0m;
        }

        /// <summary>
        /// Fixed English, upper-case labels for alert descriptions, which deliberately skip
        /// localization.
        /// </summary>
        private static string GetTypeUpperCaseString(this Order order)
        {
            // The switch uses GetOrderType() rather than Type. "Position" is the only mixed-case
            // label, and unknown types give an empty string.
            switch (order.GetOrderType())
            {
                case OrderType.Market:
                    return "MARKET";
                case OrderType.Limit:
                    return "LIMIT";
                case OrderType.Stop:
                    return "STOP";
                case OrderType.StopLimit:
                    return "STOP-LIMIT";
                case OrderType.Position:
                    return "Position";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Fixed upper-case side label for alert text; any side other than Buy or Sell gives an
        /// empty string.
        /// </summary>
        private static string GetUpperCaseString(this OrderSide side)
        {
            switch (side)
            {
                case OrderSide.Buy:
                    return "BUY";
                case OrderSide.Sell:
                    return "SELL";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Price text for alerts follows the same rule as ToLocalizedStringShort: stop price for
        /// StopLimit, Price for everything else.
        /// </summary>
        private static string GetPriceFormatStringByType(this Order order)
        {
            if (order.Type == OrderType.StopLimit)
            {
                return order.GetStopPriceFormatString();
            }
            else
            {
                return order.GetPriceFormatString();
            }
        }

        /// <summary>
        /// Short localized alert title containing only the symbol name. Statuses that should not
        /// raise an alert return null. Any exception, for example from a report without an order,
        /// is logged at debug level under the Algo source and also yields null, so callers can
        /// treat null as "no alert".
        /// </summary>
        public static string ToAlertName(this ExecutionReport er)
        {
            try
            {
                // Only Symbol is null-conditional here. A null Order throws and ends in the catch
                // block below.
                string symbol = er.Order.Symbol?.DisplayName;
                switch (er.Status)
                {
                    case ExecutionReportStatus.MarketOrderAccepted: //Order opening execution in market execution mode  
                    case ExecutionReportStatus.PendingOrderTriggered: //Pending order execution
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderFilledAlertName"), symbol);
                    case ExecutionReportStatus.MarketOrderFilledPartially: //Order opening execution in instant execution or market with limit ioc mode 
                    case ExecutionReportStatus.PendingOrderTriggeredPartialy: //Pending order execution
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderFilledPartiallyAlertName"), symbol);
                    case ExecutionReportStatus.PendingOrderPlaced: //Pending order placed
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderPlacedAlertName"), symbol);
                    case ExecutionReportStatus.PendingOrderModified: //Modification of opened trade
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderModifiedAlertName"), symbol);
                    case ExecutionReportStatus.PendingOrderCanceled: //Cancelation of opened trade
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderCanceledAlertName"), symbol);
                    case ExecutionReportStatus.PendingOrderExpired: //Pending order is expire
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderExpiredAlertName"), symbol);
                    case ExecutionReportStatus.PendingOrderActivated: //Pending order is triggered
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderActivatedAlertName"), symbol);
                    case ExecutionReportStatus.PendingOrderSplit: //Cancelation by Split
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSplitAlertName"), symbol);

                    case ExecutionReportStatus.PositionDone:
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionPlacedAlertName"), symbol);
                    case ExecutionReportStatus.PositionModified: //Modification of opened trade
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifiedAlertName"), symbol);
                    case ExecutionReportStatus.PositionClosed:
                    case ExecutionReportStatus.PositionCanceled:
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedAlertName"), symbol);
                    case ExecutionReportStatus.PositionClosedPartialyRemainingVolume: //Partial closing of a position
                    case ExecutionReportStatus.PositionClosedPartialy:
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedPartiallyAlertName"), symbol);
                    case ExecutionReportStatus.PositionChargedSwap: //Swap charged
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSwapChargedAlertName"), symbol);
                    case ExecutionReportStatus.PositionSplit:
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSplitAlertName"), symbol);
                    default:
                        return null;
                }
            }
            catch (Exception e)
            {

                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.Algo, $"Error in ToAlertName() method: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// Longer alert text built from fixed English type and side labels plus localized
        /// templates. Volumes are converted to double for VolumeToLotQtyFormatStringWithUnit.
        /// Statuses outside the switch return null, and exceptions are logged and turned into null,
        /// the same way as in ToAlertName.
        /// </summary>
        public static string ToAlertDescription(this ExecutionReport er)
        {
            try
            {
                string symbol = er.Order.Symbol?.DisplayName;
                switch (er.Status)
                {
                    case ExecutionReportStatus.MarketOrderAccepted: //Order opening execution in market execution mode  
                    case ExecutionReportStatus.PendingOrderTriggered: //Pending order execution
                        // Filled template arguments: type, side, initial amount, symbol, order
                        // price, volume of this fill (TradeAmount or ExecutedVolume) and last
                        // trade price.
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderFilledAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)(er.Order.TradeAmount ?? er.Order.ExecutedVolume)), 
                            er.Order.GetLastTradePriceFormatString());
                    case ExecutionReportStatus.MarketOrderFilledPartially: //Order opening execution in instant execution or market with limit ioc mode 
                    case ExecutionReportStatus.PendingOrderTriggeredPartialy: //Pending order execution
                        // Partial fills reuse the full-fill template. The difference shows only
                        // through the fill volume being smaller than the initial amount.
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderFilledAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)(er.Order.TradeAmount ?? er.Order.ExecutedVolume)), 
                            er.Order.GetLastTradePriceFormatString());
                    case ExecutionReportStatus.PendingOrderPlaced: //Pending order placed
                        // Placement and the following pending-order statuses pass five arguments
                        // with no fill data: type, side, initial amount, symbol and price.
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderPlacedAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PendingOrderModified: //Modification of opened trade
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderModifiedAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol,
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PendingOrderCanceled: //Cancelation of opened trade
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderCanceledAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PendingOrderExpired: //Pending order is expire
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderExpiredAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PendingOrderActivated: //Pending order is triggered
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderActivatedAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PendingOrderSplit: //Cancelation by Split
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrderSplitAlertDescription"), GetTypeUpperCaseString(er.Order), 
                            GetUpperCaseString(er.Order.Side), 
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.InitialAmount), 
                            symbol, 
                            GetPriceFormatStringByType(er.Order));

                    case ExecutionReportStatus.PositionDone:
                        // Position descriptions drop the order-type label and use the current
                        // Amount instead of InitialAmount, so the template takes side as argument
                        // 0.
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionPlacedAlertDescription"),
                            GetUpperCaseString(er.Order.Side),
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.Amount),
                            symbol,
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PositionModified: //Modification of opened trade
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifiedAlertDescription"),
                            GetUpperCaseString(er.Order.Side),
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.Amount),
                            symbol,
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PositionClosed:
                    case ExecutionReportStatus.PositionCanceled:
                        // The closed volume comes from TradeAmount or ExecutedVolume. When a trade
                        // price exists, the full template receives that volume twice, as position
                        // size and as closed size, followed by the last trade price. Without a
                        // trade price the short template omits the execution part.
                        decimal volume = er.Order.TradeAmount ?? er.Order.ExecutedVolume;
                        if (er.Order.TradePrice != null)
                        {
                            return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedAlertDescription"),
                                GetUpperCaseString(er.Order.Side),
                                er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)volume),
                                symbol,
                                GetPriceFormatStringByType(er.Order),
                                er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)volume),
                                er.Order.GetLastTradePriceFormatString());
                        }
                        else
                        {
                            return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedShortAlertDescription"),
                                GetUpperCaseString(er.Order.Side),
                                er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)volume),
                                symbol,
                                GetPriceFormatStringByType(er.Order));
                        }
                    case ExecutionReportStatus.PositionClosedPartialyRemainingVolume:
                    case ExecutionReportStatus.PositionClosedPartialy:
                        // volume1 is the part closed now, and volume4 adds the remaining Amount to
                        // give the size before closing. Example: 2 closed with 8 left prints a
                        // size of 10 and a closed part of 2.
                        decimal volume1 = er.Order.TradeAmount ?? er.Order.ExecutedVolume;
                        decimal volume4 = volume1 + er.Order.Amount;
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedPartiallyAlertDescription"),
                            GetUpperCaseString(er.Order.Side),
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)volume4),
                            symbol,
                            GetPriceFormatStringByType(er.Order),
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)volume1),
                            er.Order.GetLastTradePriceFormatString());
                    case ExecutionReportStatus.PositionChargedSwap: //Swap charged
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSwapChargedAlertDescription"),
                            GetUpperCaseString(er.Order.Side),
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.Amount),
                            symbol,
                            GetPriceFormatStringByType(er.Order));
                    case ExecutionReportStatus.PositionSplit:
                        return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSwapChargedAlertDescription"),
                            GetUpperCaseString(er.Order.Side),
                            er.Order.Symbol.VolumeToLotQtyFormatStringWithUnit((double)er.Order.Amount),
                            symbol,
                            GetPriceFormatStringByType(er.Order));
                    default:
                        return null;
                }
            }
            catch (Exception e)
            {
                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.Algo, $"Error in ToAlertDescription() method: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// One-line reminder attached to an alert. New placements (PendingOrderPlaced,
        /// PositionDone) use the "control" wording, while every other listed status uses the
        /// "check" wording, split into order and position variants. Unlisted statuses give null,
        /// and exceptions are logged and give null.
        /// </summary>
        public static string ToAlertNotification(this ExecutionReport er)
        {
            try
            {
                switch (er.Status)
                {
                    case ExecutionReportStatus.MarketOrderAccepted: //Order opening execution in market execution mode
                    case ExecutionReportStatus.PendingOrderTriggered: //Pending order execution
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");
                    case ExecutionReportStatus.MarketOrderFilledPartially: //Order opening execution in instant execution or market with limit ioc mode 
                    case ExecutionReportStatus.PendingOrderTriggeredPartialy: //Pending order execution
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");
                    case ExecutionReportStatus.PendingOrderPlaced: //Pending order placed
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToControlTheOrder");
                    case ExecutionReportStatus.PendingOrderModified: //Modification of opened trade
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");
                    case ExecutionReportStatus.PendingOrderCanceled: //Cancelation of opened trade
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");
                    case ExecutionReportStatus.PendingOrderExpired: //Pending order is expire
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");
                    case ExecutionReportStatus.PendingOrderActivated: //Pending order is triggered
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");
                    case ExecutionReportStatus.PendingOrderSplit: //Cancelation by Split
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckTheOrder");

                    case ExecutionReportStatus.PositionDone:
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToControlThePosition");
                    case ExecutionReportStatus.PositionModified: //Modification of opened trade
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
                    case ExecutionReportStatus.PositionClosed:
                    case ExecutionReportStatus.PositionCanceled:
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
                    case ExecutionReportStatus.PositionClosedPartialyRemainingVolume: //Partial closing of a position
                    case ExecutionReportStatus.PositionClosedPartialy:
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
                    case ExecutionReportStatus.PositionChargedSwap: //Swap charged
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
                    case ExecutionReportStatus.PositionSplit:
                        return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
                    default:
                        return null;
                }
            }
            catch (Exception e)
            {

                ZalraVo.Terminal.Logger.LoggerClass.Instance.Debug(Logger.LogSource.Algo, $"Error in ToAlertNotification() method: {e.Message}");
                return null;
            }
        }


        /// <summary>
        /// Maps a report to a push event keyed by the order id. A null report, a null order, or an
        /// unlisted status give Unknown with an empty id.
        /// </summary>
        public static PushNotificationEventInfo ToPushNotificationEventInfo(this ExecutionReport er)
        {
            // The id is the order id as text for both orders and positions. Statuses missing from
            // the switch leave it without returning, reaching the Unknown result at the end.
            // Pending cancels share OrderClosed with position closes, and splits, swaps and
            // modifications all map to OrderModified.
            if (er?.Order != null)
            {
                string positionId = er.Order?.OrderId.ToString();

                switch (er.Status)
                {
                    case ExecutionReportStatus.PositionDone:
                    case ExecutionReportStatus.PendingOrderPlaced: //Pending order placed
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderCreated, positionId);
                    case ExecutionReportStatus.PendingOrderActivated:
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderActivated, positionId);
                    case ExecutionReportStatus.MarketOrderAccepted: //Order opening execution in market execution mode
                    case ExecutionReportStatus.PendingOrderTriggered:
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderTriggered, positionId);
                    case ExecutionReportStatus.MarketOrderFilledPartially: //Order opening execution in instant execution or market with limit ioc mode 
                    case ExecutionReportStatus.PendingOrderTriggeredPartialy:
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderTriggeredPartially, positionId);
                    case ExecutionReportStatus.PendingOrderExpired: //Pending order is expired
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderExpired, positionId);


                    case ExecutionReportStatus.PositionClosed:
                    case ExecutionReportStatus.PositionCanceled:
                    case ExecutionReportStatus.PendingOrderCanceled:
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderClosed, positionId);
                    case ExecutionReportStatus.PositionClosedPartialyRemainingVolume:
                    case ExecutionReportStatus.PositionClosedPartialy:
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderClosedPartially, positionId);
                    case ExecutionReportStatus.PositionModified:
                    case ExecutionReportStatus.PositionChargedSwap:
                    case ExecutionReportStatus.PositionSplit:
                    case ExecutionReportStatus.PendingOrderSplit:
                    case ExecutionReportStatus.PendingOrderModified:
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderModified, positionId);

                }
            }

            return new PushNotificationEventInfo(PushNotificationEventType.Unknown, string.Empty);
        }

        /// <summary>
        /// Timestamp shown with an alert, chosen per status. Fills prefer Filled and fall back to
        /// Modified. A placement prefers Modified and falls back to Created. Expiry uses Expired,
        /// and every other listed status uses Modified. A missing order or an unlisted status
        /// returns null, and nothing here throws on a null Order.
        /// </summary>
        public static DateTime? GetTriggeredTime(this ExecutionReport er)
        {
            switch (er.Status)
            {
                case ExecutionReportStatus.MarketOrderAccepted:
                case ExecutionReportStatus.PendingOrderTriggered:
                    return er.Order?.Filled ?? er.Order?.Modified;
                case ExecutionReportStatus.MarketOrderFilledPartially:
                case ExecutionReportStatus.PendingOrderTriggeredPartialy:
                    return er.Order?.Filled ?? er.Order?.Modified;
                case ExecutionReportStatus.PendingOrderPlaced:
                    return er.Order?.Modified ?? er.Order?.Created;
                case ExecutionReportStatus.PendingOrderModified:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PendingOrderCanceled:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PendingOrderExpired:
                    return er.Order?.Expired;
                case ExecutionReportStatus.PendingOrderActivated:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PendingOrderSplit:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PositionDone:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PositionModified:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PositionClosed:
                case ExecutionReportStatus.PositionCanceled:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PositionClosedPartialyRemainingVolume:
                case ExecutionReportStatus.PositionClosedPartialy:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PositionChargedSwap:
                    return er.Order?.Modified;
                case ExecutionReportStatus.PositionSplit:
                    return er.Order?.Modified;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only a modified position (ModifyPosition), and a position removed by a modifying or a
        /// closing report (ClosePosition), count as order executions.
        /// </summary>
        public static bool IsOrderExecution(this NetPositionsUpdatedEventArgs e)
        {
            if (e.Action == UpdateAction.Change)
            {
                //Only In Process, One report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition)
                {
                    return true;
                }
            }

            // A Remove action with any other report type, for example Split or ChargedSwap, falls
            // through to false, as does any action other than Change or Remove.
            if (e.Action == UpdateAction.Remove)
            {
                //Only Filled and Partially Filled, can be more then one report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Log text for net-position updates, given as the position converted with ToOrder() and
        /// printed in the short form. Recognised cases are Change with ModifyPosition, Split or
        /// ChargedSwap, and Remove with ModifyPosition or ClosePosition. A null event, report or
        /// position returns an empty string, and so does any other combination.
        /// </summary>
        public static string ToLocalizedString(this NetPositionsUpdatedEventArgs e)
        {
            string str = string.Empty;

            if (e?.Report?.Position == null)
                return str;

            //Only In Process, One report in range
            if (e.Action == UpdateAction.Change && (e.Report.PosReportType == PosReportType.ModifyPosition))
            {
                str = string.Format(e.Report.PreviousPosition == null ? WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModified") : WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModified"), e.Report.Position.ToOrder().ToLocalizedStringShort());
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.Split)
            {
                str = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSplit"), e.Report.Position.ToOrder().ToLocalizedStringShort());
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.ChargedSwap)
            {
                str = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifiedChargedSwap"), e.Report.Position.ToOrder().ToLocalizedStringShort());
            }
            else if (e.Action == UpdateAction.Remove)
            {
                //Only Filled and Partially Filled, can be more then one report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                {
                    // For a removal, PreviousPosition is described when present and Position
                    // otherwise.
                    str = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosed"), (e.Report.PreviousPosition ?? e.Report.Position).ToOrder().ToLocalizedStringShort());
                }
            }

            return str;
        }

        /// <summary>
        /// Alert title for net-position updates, covering the same action and report-type
        /// combinations as the log text. A Change with ModifyPosition and no PreviousPosition is
        /// titled as a new placement, otherwise as a modification. Unrecognised combinations and
        /// missing data give null.
        /// </summary>
        public static string ToAlertName(this NetPositionsUpdatedEventArgs e)
        {
            if (e?.Report?.Position == null)
                return null;

            string symbol = e.Report.Position.Symbol?.DisplayName;

            //Only In Process, One report in range
            if (e.Action == UpdateAction.Change && (e.Report.PosReportType == PosReportType.ModifyPosition))
            {
                if (e.Report.PreviousPosition == null)
                    return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionPlacedAlertName"), symbol);
                return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifiedAlertName"), symbol);
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.Split)
            {
                return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSplitAlertName"), symbol);
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.ChargedSwap)
            {
                return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSwapChargedAlertName"), symbol);
            }
            else if (e.Action == UpdateAction.Remove)
            {
                //Only Filled and Partially Filled, can be more then one report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                {
                    return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedAlertName"), symbol);
                }
            }

            return null;
        }

        /// <summary>
        /// Alert description built from the position's Side, Volume and SettlementPrice. A
        /// ModifyPosition change with no PreviousPosition uses the placement template, otherwise
        /// the modified one. Missing data or unrecognised combinations return null.
        /// </summary>
        public static string ToAlertDescription(this NetPositionsUpdatedEventArgs e)
        {
            if (e?.Report?.Position == null)
                return null;

            string symbol = e.Report.Position.Symbol?.DisplayName;
            var sym = e.Report.Position.Symbol;
            var position = e.Report.Position;

            //Only In Process, One report in range
            if (e.Action == UpdateAction.Change && (e.Report.PosReportType == PosReportType.ModifyPosition))
            {
                if (e.Report.PreviousPosition == null)
                    return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionPlacedAlertDescription"),
                        position.Side.GetUpperCaseString(),
                        sym.VolumeToLotQtyFormatStringWithUnit((double)position.Volume),
                        symbol,
                        sym.PriceToFormatString(position.SettlementPrice));

                return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionModifiedAlertDescription"),
                    position.Side.GetUpperCaseString(),
                    sym.VolumeToLotQtyFormatStringWithUnit((double)position.Volume),
                    symbol,
                    sym.PriceToFormatString(position.SettlementPrice));
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.Split)
            {
                return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSplitAlertDescription"),
                        position.Side.GetUpperCaseString(),
                        sym.VolumeToLotQtyFormatStringWithUnit((double)position.Volume),
                        symbol,
                        sym.PriceToFormatString(position.SettlementPrice));
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.ChargedSwap)
            {
                return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionSwapChargedAlertDescription"),
                        position.Side.GetUpperCaseString(),
                        sym.VolumeToLotQtyFormatStringWithUnit((double)position.Volume),
                        symbol,
                        sym.PriceToFormatString(position.SettlementPrice));
            }
            else if (e.Action == UpdateAction.Remove)
            {
                //Only Filled and Partially Filled, can be more then one report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                {
                    // For a removal, side, volume and price come from PreviousPosition when
                    // present. Both sym and the symbol name stay those of the current Position
                    // read above. The short closed template is used because no trade price is
                    // passed.
                    position = e.Report.PreviousPosition ?? e.Report.Position;
                    return string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedShortAlertDescription"),
                        position.Side.GetUpperCaseString(),
                        sym.VolumeToLotQtyFormatStringWithUnit((double)position.Volume),
                        symbol,
                        sym.PriceToFormatString(position.SettlementPrice));
                }
            }

            return null;
        }

        /// <summary>
        /// Reminder text for net-position alerts. Only a Change with ModifyPosition and no
        /// PreviousPosition gets the "control" wording; every other recognised case gets "check",
        /// and the rest return null.
        /// </summary>
        public static string ToAlertNotification(this NetPositionsUpdatedEventArgs e)
        {
            if (e?.Report?.Position == null)
                return null;

            //Only In Process, One report in range
            if (e.Action == UpdateAction.Change && (e.Report.PosReportType == PosReportType.ModifyPosition))
            {
                if (e.Report.PreviousPosition == null)
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToControlThePosition");
                return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.Split)
            {
                return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.ChargedSwap)
            {
                return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
            }
            else if (e.Action == UpdateAction.Remove)
            {
                //Only Filled and Partially Filled, can be more then one report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                {
                    return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "doNotForgetToCheckThePosition");
                }
            }

            return null;
        }

        /// <summary>
        /// Push event for net-position updates. The second argument is the symbol's display name,
        /// not an order id as in the report overload. The first check must stay ahead of the
        /// second, because a ModifyPosition change with no PreviousPosition would otherwise be
        /// reported as OrderModified instead of OrderCreated.
        /// </summary>
        public static PushNotificationEventInfo ToPushNotificationEventInfo(this NetPositionsUpdatedEventArgs e)
        {
            if (e?.Report?.Position != null)
            {
                string symbol = e.Report.Position.Symbol?.DisplayName;

                if (e.Action == UpdateAction.Change)
                {
                    //Only In Process, One report in range
                    if (e.Report.PreviousPosition == null && (e.Report.PosReportType == PosReportType.ModifyPosition))
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderCreated, symbol);

                    if (e.Report.PosReportType == PosReportType.ModifyPosition
                        || e.Report.PosReportType == PosReportType.Split || e.Report.PosReportType == PosReportType.ChargedSwap)
                    {
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderModified, symbol);
                    }
                }
                else if (e.Action == UpdateAction.Remove)
                {
                    //Only Filled and Partially Filled, can be more then one report in range
                    if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                    {
                        return new PushNotificationEventInfo(PushNotificationEventType.OrderClosed, symbol);
                    }
                }
            }

            return new PushNotificationEventInfo(PushNotificationEventType.Unknown, string.Empty);
        }

        /// <summary>
        /// Every recognised case returns the current Position's PosModified, including removals,
        /// where the other methods here prefer PreviousPosition. Missing data or any other
        /// combination returns null.
        /// </summary>
        public static DateTime? GetTriggeredTime(this NetPositionsUpdatedEventArgs e)
        {
            if (e?.Report?.Position == null)
                return null;

            //Only In Process, One report in range
            if (e.Action == UpdateAction.Change && (e.Report.PosReportType == PosReportType.ModifyPosition))
            {
                return e.Report.Position.PosModified;
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.Split)
            {
                return e.Report.Position.PosModified;
            }
            else if (e.Action == UpdateAction.Change && e.Report.PosReportType == PosReportType.ChargedSwap)
            {
                return e.Report.Position.PosModified;
            }
            else if (e.Action == UpdateAction.Remove)
            {
                //Only Filled and Partially Filled, can be more then one report in range
                if (e.Report.PosReportType == PosReportType.ModifyPosition || e.Report.PosReportType == PosReportType.ClosePosition)
                {
                    return e.Report.Position.PosModified;
                }
            }

            return null;
        }

        /// <summary>
        /// Confirmation text for cancelling an order that belongs to a ladder: the cancel sentence
        /// for the order, then three fixed lines, each preceded by Environment.NewLine. With a null
        /// order only the three lines remain, and the text then starts with a line break.
        /// </summary>
        public static string SureDeleteLadderByOrderMessage(this Order order)
        {
            string SureDeleteLadder = string.Empty;
            if (order != null)
            {
                SureDeleteLadder = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrCancelOrder"), order.ToLocalizedStringLong());
            }

            SureDeleteLadder += $"{Environment.NewLine}{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "youCannotCancelPartLadder")}{Environment.NewLine}{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "ifCancelOrderLadderDeleted")}{Environment.NewLine}{WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "sureDeleteLadder")}";

            return SureDeleteLadder;
        }

        /// <summary>
        /// Extension on a bool: for net accounts whose position has an SL or TP, appends a blank
        /// line and the closing note to msg. In every other case msg is returned unchanged.
        /// </summary>
        public static string AddNoteAboutClosingNetPositionWithSlTp(this bool isNetAccount, string msg, bool isContainSlOrTp)
        {
            if (isNetAccount && isContainSlOrTp)
            {
                msg += Environment.NewLine + Environment.NewLine + WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "noteClosingNetPositionWithSlTp");

                return msg;
            }
            else
            {
                return msg;
            }
        }

        /// <summary>
        /// Collects the controller's orders that act as SL or TP for a net position. A null
        /// controller or position yields a new empty list.
        /// </summary>
        public static List<Order> GetSlTpOrdersByNetPosition(this Order netPosition, ZalraVo.Terminal.Common.Interfaces.IController controller)
        {
            if (controller != null && netPosition != null)
            {
                // The read lock covers the whole enumeration of GetOrders().
                controller.GetLockRoot().ReadLock();

                // ToList runs inside the lock because Where is lazy, so the filter must finish
                // before ReadUnlock. The returned list is a separate copy the caller can use after
                // the lock is released.
                var res = controller.GetOrders().Where(o => IsSlTpOrderByNetPosition(netPosition, o)).ToList();

                controller.GetLockRoot().ReadUnlock();

                return res;
            }

            return new List<Order>();
        }

        /// <summary>
        /// An order counts as SL or TP for the net position when it shares the symbol's UniqueName,
        /// has the opposite side, is a Limit or Stop, and is neither a second order in an OTA nor
        /// an OBD. Example: a Buy position matches Sell Limit and Sell Stop orders on the same
        /// symbol only.
        /// </summary>
        public static bool IsSlTpOrderByNetPosition(Order netPosition, Order o)
        {
            OrderSide side = netPosition.Side == OrderSide.Buy ? OrderSide.Sell : OrderSide.Buy;
            var symbol = netPosition.Symbol?.UniqueName;

            if (o.Symbol?.UniqueName == symbol && o.Side == side)
            {
                if ((o.Type == OrderType.Limit || o.Type == OrderType.Stop) && !o.IsSecondOrderInOta && !o.IsObd)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a rejected report or order whose reject reason is NotEnoughMoney.
        /// Either a rejected order status or a rejected execution type is enough for the check. A
        /// null report or null order returns false.
        /// </summary>
        public static bool IsInsufficientFundsError(this ExecutionReport er)
        {
            if (er?.Order != null)
            {
                if (er.Order.Status == OrderStatus.Rejected || er.ExecType == ExecutionType.Rejected)
                    return er.RejectReason == OrderRejectReason.NotEnoughMoney;
            }

            return false;
        }
    }
}
