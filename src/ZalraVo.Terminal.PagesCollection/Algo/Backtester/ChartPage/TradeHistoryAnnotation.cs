/*
 * Converts backtest trade transactions into chart output points. Each filled order gives one
 * marker at its fill time. Each closed position gives a close marker and, once nothing of the
 * position is left open, an opening marker at the order's creation time. Tooltip text comes from
 * GetTradeInfo, and icon and colour come from the side helpers. MapTimeToBarOpenTime moves every
 * marker's time to the open time of its bar by binary search. The class keeps no state, and the
 * finished list is sorted before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.DataModel.Extensions;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.ChartPage
{
    /// <summary>
    /// Turns backtest trade transactions into chart markers placed at the open time of the bar that
    /// holds each event.
    /// </summary>
    internal static class TradeHistoryAnnotation
    {
        /// <summary>
        /// Returns null for null input; other transaction types add no markers; the result is
        /// sorted by the output-point comparer.
        /// </summary>
        public static List<AlgoOutputPoint> CreateMarkers(List<TradeTransaction> tradeTransactions, List<EasyPairBar> bars)
        {
            // Null input returns null, but an empty list returns an empty list, so callers must
            // handle both.
            if (tradeTransactions == null)
            {
                return null;
            }

            // The capacity is one point per transaction, but a fully closed position adds two
            // points, so the list may grow past it.
            var tTransactions = new List<AlgoOutputPoint>(tradeTransactions.Count);

            foreach (var transaction in tradeTransactions)
            {
                // Only OrderFilled and PositionClosed add points; every other type passes through
                // the switch with no effect.
                var type = transaction.Type;
                switch (type)
                {
                    case TradeTransactionType.OrderFilled:
                        {
                            // Any side other than Buy counts as a sell here, so it gets the down
                            // arrow and the crimson colour.
                            var isBuy = transaction.OrderSide == OrderSide.Buy;
                            // Without a fill price, stop and stop-limit orders use the stop price
                            // when it is positive, else the order price; other types use the order
                            // price.
                            var openPrice = transaction.OrderFillPrice.HasValue
                                ? transaction.OrderFillPrice.GetValueOrDefault()
                                : transaction.OrderType == OrderType.Stop || transaction.OrderType == OrderType.StopLimit
                                    ? transaction.StopPrice > double.Epsilon
                                        ? transaction.StopPrice
                                        : transaction.Price
                                    : transaction.Price;

                            // As an example, a stop order with no fill price, stop 1.25 and price
                            // 1.20 is plotted at 1.25. With a stop of 0 it is plotted at 1.20.
                            var tradeTransaction = new AlgoMarkerInfo(
                                GetTradeInfo(transaction, openPrice),
                                GetIconByOrderSide(isBuy),
                                GetColorByOpenOrderSide(isBuy));

                            // The x-position is the open time of the bar holding FillTime, and the
                            // y-position is openPrice.
                            var algoOutput = new AlgoOutputPoint(MapTimeToBarOpenTime(transaction.FillTime, bars), openPrice, tradeTransaction);
                            tTransactions.Add(algoOutput);
                        }
                        break;
                    case TradeTransactionType.PositionClosed:
                        {
                            // isBuy is the side of the order that opened the position; the close
                            // marker below uses the opposite arrow.
                            var isBuy = transaction.OrderSide == OrderSide.Buy;
                            
                            // Unlike the fill case there is no stop-price fallback, so a missing
                            // fill price falls back to Price directly.
                            var openPrice = transaction.OrderFillPrice.HasValue ? transaction.OrderFillPrice.GetValueOrDefault() : transaction.Price;

                            // This is built before the check but is used only when the position is
                            // fully closed.
                            var pendingOpenTradeTransaction = new AlgoMarkerInfo(
                                GetTradeInfo(transaction, openPrice, true),
                                GetIconByOrderSide(isBuy),
                                GetColorByOpenOrderSide(isBuy));

                            // Display pending order open only if we have the full close of pending order
                            if (transaction.PositionLeavesAmount < double.Epsilon)
                            {
                                // The opening marker sits at the bar of OrderCreated, not
                                // FillTime. For example, leaves of 0 add this marker, while leaves
                                // of 0.5 add only the close marker.
                                var algoOutput = new AlgoOutputPoint(MapTimeToBarOpenTime(transaction.OrderCreated, bars), openPrice, pendingOpenTradeTransaction);
                                tTransactions.Add(algoOutput);
                            }

                            // The close price is both the y-position of the close marker and the
                            // closing price shown in its tooltip.
                            var closedPrice = transaction.PositionClosePrice;
                            // A closed buy position gets a down arrow and a closed sell gets an up
                            // arrow, and every close marker is gold.
                            var closeTradeTransaction = new AlgoMarkerInfo(
                                GetTradeInfo(transaction, openPrice, false),
                                GetIconByOrderSide(!isBuy),
                                GetCloseOrderColorByOrderSide(isBuy));

                            // The close marker is placed at the bar of FillTime.
                            var closeAlgoOutput = new AlgoOutputPoint(MapTimeToBarOpenTime(transaction.FillTime, bars), closedPrice, closeTradeTransaction);
                            tTransactions.Add(closeAlgoOutput);
                        }
                        break;
                }
            }

            // Markers must be sorted for proper indexing (the angles skipping)
            tTransactions.Sort(AlgoOutputPointComparer.Instance);

            // The order of equal or interleaved points is whatever AlgoOutputPointComparer
            // defines.
            return tTransactions;
        }

        /// <summary>
        /// Builds the localized marker tooltip; isOrderOpenedRecord picks the opening record of a
        /// closed position. Unknown types yield an empty string.
        /// </summary>
        private static string GetTradeInfo(TradeTransaction transaction, double openPrice, bool isOrderOpenedRecord = false)
        {
            var type = transaction.Type;
            switch (type)
            {
                case TradeTransactionType.OrderFilled:
                    {
                        // The tooltip shows the requested price as the order's price if one
                        // exists, else the same stop-or-price fallback as CreateMarkers. The
                        // actual fill price, openPrice, is shown as the trigger result.
                        var pendingOpenPrice = transaction.ReqOpenPrice.HasValue
                                ? transaction.ReqOpenPrice.GetValueOrDefault()
                                : transaction.OrderType == OrderType.Stop || transaction.OrderType == OrderType.StopLimit
                                    ? transaction.StopPrice > double.Epsilon
                                        ? transaction.StopPrice
                                        : transaction.Price
                                    : transaction.Price;

                        var message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrder"),
                            transaction.OrderId,
                            transaction.GetTypeString(),
                            transaction.Symbol.VolumeToLotQtyFormatString(transaction.Amount),
                            transaction.Symbol?.DisplayName,
                            transaction.Symbol.PriceToFormatString(pendingOpenPrice));

                        return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPendingOrderTriggered"),
                            message,
                            transaction.Symbol.PriceToFormatString(openPrice));
                    }
                // There are three tooltip variants: the opening record, a full close and a partial
                // close, chosen by isOrderOpenedRecord and then by PositionLeavesAmount.
                case TradeTransactionType.PositionClosed:
                    if (isOrderOpenedRecord)
                    {
                        // The opening record shows the order's original Amount at the opening
                        // price.
                        var message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrder"),
                            transaction.OrderId,
                            transaction.GetTypeString(),
                            transaction.Symbol.VolumeToLotQtyFormatString(transaction.Amount),
                            transaction.Symbol?.DisplayName,
                            transaction.Symbol.PriceToFormatString(openPrice));

                        return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionDone"), message);
                    }

                    // This uses the same below-epsilon threshold as CreateMarkers, so a full-close
                    // tooltip always comes with an opening marker.
                    if (transaction.PositionLeavesAmount < double.Epsilon)
                    {
                        // On a full close, the volume shown is PositionLastAmount, the amount
                        // closed by this transaction.
                        var message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrder"),
                            transaction.OrderId,
                            transaction.GetTypeString(),
                            transaction.Symbol.VolumeToLotQtyFormatString(transaction.PositionLastAmount),
                            transaction.Symbol?.DisplayName,
                            transaction.Symbol.PriceToFormatString(openPrice));

                        return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedAt"),
                            message,
                            transaction.Symbol.PriceToFormatString(transaction.PositionClosePrice));
                    }
                    else
                    {
                        // On a partial close, the order volume is the size before this close. For
                        // example, last 2 and leaves 3 show an order of 5, of which 2 closed at
                        // PositionClosePrice.
                        var message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrOrder"),
                           transaction.OrderId,
                           transaction.GetTypeString(),
                           transaction.Symbol.VolumeToLotQtyFormatString(transaction.PositionLastAmount + transaction.PositionLeavesAmount),
                           transaction.Symbol?.DisplayName,
                           transaction.Symbol.PriceToFormatString(openPrice));

                        return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPositionClosedPartialy3"),
                            message,
                            transaction.Symbol.VolumeToLotQtyFormatString(transaction.PositionLastAmount),
                            transaction.Symbol.PriceToFormatString(transaction.PositionClosePrice));
                    }
            }

            // This is reached only for types other than the two handled above, which CreateMarkers
            // never passes in.
            return string.Empty;
        }

        private static AlgoMarkerInconType GetIconByOrderSide(bool isBuy)
        {
            // An up arrow means buy and a down arrow means sell. Close markers pass the inverted
            // side, so they point the other way.
            return isBuy ? AlgoMarkerInconType.UpArrow : AlgoMarkerInconType.DownArrow;
        }

        private static System.Windows.Media.Color GetColorByOpenOrderSide(bool isBuy)
        {
            // Opening markers are blue for buys and crimson for sells.
            return isBuy ? Colors.Blue : Colors.Crimson;
        }

        private static System.Windows.Media.Color GetCloseOrderColorByOrderSide(bool isBuy)
        {
            // isBuy is not used, so every close marker is gold whatever its side.
            return Colors.Gold;
        }

        /// <summary>
        /// Maps a time to the start of the bar holding it, assuming bars are sorted by Time
        /// ascending; times outside the range clamp to the first or last bar.
        /// </summary>
        private static DateTime MapTimeToBarOpenTime(DateTime time, List<EasyPairBar> bars)
        {
            // With no bars the raw time is returned, so markers keep their exact timestamps.
            if (bars == null || bars.Count == 0)
            {
                return time;
            }

            // Check common cases first
            long start = bars[0].Time;
            // Bar Time is compared with DateTime ticks, so it holds tick values. Times at or
            // before the first bar snap to that bar.
            if (time.Ticks <= start)
            {
                return new DateTime(start);
            }

            long end = bars[bars.Count - 1].Time;
            // After these two checks, any time reaching the loop lies strictly between the first
            // and last bar times.
            if (time.Ticks >= end)
            {
                return new DateTime(end);
            }

            // Binary search
            int l = 0;
            int r = bars.Count - 1;
            // Keeps bars[l].Time <= time < bars[r].Time; the breaks end the loop when l and r are
            // adjacent, leaving l on the containing bar. For bar times 0, 10, 20 and time 15, the
            // result is 10.
            while (l != r)
            {
                // Integer division rounds down, so when l and r are adjacent the midpoint equals
                // l.
                int midpoint = (l + r) / 2;

                if (time.Ticks < bars[midpoint].Time)
                {
                    if (r == midpoint)
                    {
                        break;
                    }
                    r = midpoint;
                }
                else
                {
                    // When l and r are adjacent, time is at least bars[l].Time, so the loop ends
                    // here with l on the containing bar.
                    if (l == midpoint)
                    {
                        break;
                    }
                    l = midpoint;
                }
            }

            // The DateTime is built from ticks and has Unspecified kind, whatever kind the input
            // time had.
            return new DateTime(bars[l].Time);
        }
    }
}
