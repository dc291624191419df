/*
 * Keeps one symbol's order book as display rows. Each incoming FeedTick is stored, and the user's
 * own open limit orders and position take-profits for the symbol are merged into its bid and ask
 * levels. The levels are then aggregated to the current AggregationLevel, and SetDepthOfMarket
 * turns them into OrderDialog.Level2Item rows with histogram fractions, volume totals and
 * full-book VWAPs. One lock guards the row list, which is read by the ObservableCollection copy,
 * the buy cost and quantity estimates and the tooltip sums. Changing AggregationLevel replays the
 * stored tick, and rebuilds raise LastTickUpdated or AggregationLevelChanged so listeners can
 * refresh.
 */
using DevExpress.Xpf.Charts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.L2Control
{
    public class Level2Model
    {
        private const string VolFormat = "F0";
        private const string VolMioLess10Format = "F2";
        private const string VolMioMoreThan10Format = "F1";
        private readonly IController _controller;
        /// <summary>
        /// Display rows, one per book depth index, each holding both a bid and an ask side; reused
        /// across ticks and read or written only under _objDepthOfMarketLocker.
        /// </summary>
        private readonly List<OrderDialog.Level2Item> _lstDepthOfMarket = new List<OrderDialog.Level2Item>();
        private readonly object _objDepthOfMarketLocker = new object();

        private double _lotSize = 1;
        private string _uniqueSymbolName;
        /// <summary>
        /// Kept so that an AggregationLevel change can rebuild the book from the same data without
        /// waiting for the next tick.
        /// </summary>
        private FeedTick _lastTick;

        internal event Action AggregationLevelChanged;
        internal event Action LastTickUpdated;

        private int _aggregationLevel = 0;
        /// <summary>
        /// Upper bound for AggregationLevel, derived from the lowest visible price in
        /// UpdateAggregationLevel; -1 means no usable price was found or the level was reset.
        /// </summary>
        internal int MaxAggregationLevel;

        public List<FeedLevel2> Asks => _asks;
        public List<FeedLevel2> Bids => _bids;
        /// <summary>
        /// Aggregated levels after own orders are merged; UpdateLastTick replaces both lists whole
        /// on each tick, bids sorted from highest price and asks from lowest.
        /// </summary>
        private List<FeedLevel2> _asks = new List<FeedLevel2>();
        private List<FeedLevel2> _bids = new List<FeedLevel2>();

        internal int AggregationLevel
        {
            get => _aggregationLevel;
            set
            {
                // The clamp below runs only when the value differs, so setting the current value
                // never triggers a rebuild.
                if (_aggregationLevel == value)
                    return;

                // Clamps into 0..MaxAggregationLevel, for example 7 becomes 5 when the maximum is
                // 5; with a maximum of -1, any positive value falls to -1 and then to 0 below.
                _aggregationLevel = value > MaxAggregationLevel ? MaxAggregationLevel : value;

                if (_aggregationLevel < 0)
                    _aggregationLevel = 0;

                // Replays the stored tick without recomputing MaxAggregationLevel, so the clamp
                // just applied is not undone; a null stored tick makes this return early with no
                // event.
                UpdateLastTick(_lastTick, false);
            }
        }

        private double _bidVolumeSum;
        internal string BidVolumeSum => VolumeSumToString(_bidVolumeSum);

        private double _askVolumeSum;
        internal string AskVolumeSum => VolumeSumToString(_askVolumeSum);

        private bool _isIndicativeBid;
        internal bool IsIndicativeBid => _isIndicativeBid;

        private bool _isIndicativeAsk;
        internal bool IsIndicativeAsk => _isIndicativeAsk;

        public string PriceFormat { get; set; } = "F5";

        private double _bidFullVwap;
        /// <summary>
        /// Zero, which CalcFullVwap returns for an empty side, is shown as an empty string rather
        /// than a price.
        /// </summary>
        internal string BidFullVwapStr => _bidFullVwap != 0 ? _bidFullVwap.ToString(PriceFormat, CultureInfo.InvariantCulture) : string.Empty;

        private double _askFullVwap;
        internal string AskFullVwapStr => _askFullVwap != 0 ? _askFullVwap.ToString(PriceFormat, CultureInfo.InvariantCulture) : string.Empty;

        private OrderDialog.Level2Item _nonSelectedItemForL2Tooltip;
        public OrderDialog.Level2Item NonSelectedItemForL2Tooltip
        {
            get { return _nonSelectedItemForL2Tooltip; }
            set
            {
                _nonSelectedItemForL2Tooltip = value;
            }
        }

        public int Digits { get; set; }
        public bool IsDepthOfMarketInMio { get; set; }

        public Level2Model(IController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Empties the book and the volume totals and notifies listeners; the stored tick, VWAPs
        /// and indicative flags are left as they were.
        /// </summary>
        public void Clear()
        {
            _asks.Clear();
            _bids.Clear();

            lock (_objDepthOfMarketLocker)
            {
                _lstDepthOfMarket.Clear();
            }

            _askVolumeSum = 0;
            _bidVolumeSum = 0;

            LastTickUpdated?.Invoke();
        }

        /// <summary>
        /// Full rebuild pipeline for one tick. The order list is fetched once and passed to both
        /// the merge and the row rebuild, so markers and inserted levels come from the same
        /// snapshot. A null tick is still stored, which makes a later AggregationLevel change a
        /// no-op.
        /// </summary>
        public void UpdateLastTick(FeedTick lastTick, bool isCheckAggregationLevel = true)
        {
            _lastTick = lastTick;
            if (lastTick == null)
                return;

            var asks = lastTick.GetAsks();
            var bids = lastTick.GetBids();
            var calculatedOrders = GetCalculatedOrders();

            // Merging comes before aggregation, so own-order prices are folded into the aggregated
            // bands like any feed level.
            InsertHiddenPrices(calculatedOrders, ref bids, ref asks);
            // Runs before aggregation so the maximum level reflects the current prices; the
            // AggregationLevel setter passes false here to keep its freshly clamped value.
            if (isCheckAggregationLevel)
                UpdateAggregationLevel(asks, bids, Digits);
            _asks = asks.GetAggregatedAsks(AggregationLevel, Digits);
            _bids = bids.GetAggregatedBids(AggregationLevel, Digits);
            // An IndicativeBidAsk tick marks both sides; IndicativeAsk or IndicativeBid marks only
            // its own side.
            _isIndicativeAsk = lastTick.TickType == TickType.IndicativeAsk || lastTick.TickType == TickType.IndicativeBidAsk;
            _isIndicativeBid = lastTick.TickType == TickType.IndicativeBid || lastTick.TickType == TickType.IndicativeBidAsk;
            SetDepthOfMarket(false, calculatedOrders);
            CalculateFullVwap();

            LastTickUpdated?.Invoke();
        }

        /// <summary>
        /// A null symbol is ignored and the previous lot size and name stay in effect; both values
        /// feed volume text and own-order filtering on later ticks.
        /// </summary>
        public void UpdateSymbol(Symbol symbol)
        {
            if (symbol != null)
            {
                _lotSize = symbol.ContractSize;
                _uniqueSymbolName = symbol.UniqueName;
            }
        }

        /// <summary>
        /// Lot size 1 makes VolumeSumToString treat volumes as already in lots, and the emptied
        /// name no longer matches the previous symbol's orders.
        /// </summary>
        public void ResetSymbol()
        {
            _lotSize = 1;
            _uniqueSymbolName = string.Empty;
        }

        /// <summary>
        /// Rebuilds the display rows from _bids and _asks in two passes. The first pass sums each
        /// side's volume and finds its largest level. The second pass builds each row's prices,
        /// volumes and histogram fraction, reusing existing row objects by index. When no order
        /// list is passed, a fresh one is fetched.
        /// </summary>
        internal void SetDepthOfMarket(bool isClearList = false, List<Order> calculatedOrders = null)
        {
            lock (_objDepthOfMarketLocker)
            {
                if (isClearList)
                    _lstDepthOfMarket.Clear();

                if (calculatedOrders == null)
                    calculatedOrders = GetCalculatedOrders();

                // Rows cover the deeper side; the shorter side's missing entries become NaN prices
                // and volumes with a zero histogram fraction.
                var orderCount = Math.Max(_bids?.Count ?? 0, _asks?.Count ?? 0);
                double maxBidVolume, maxAskVolume;
                _bidVolumeSum = 0;
                _askVolumeSum = 0;
                maxBidVolume = 0;
                maxAskVolume = 0;

                for (int index = 0; index < orderCount; index++)
                {
                    if (_bids != null && (index < _bids.Count))
                    {
                        // NaN volumes, such as those on levels inserted for own orders with hidden
                        // volume, are left out of totals and maxima.
                        if (!double.IsNaN(_bids[index].Volume))
                        {
                            _bidVolumeSum += _bids[index].Volume;
                            // Tracks the largest single level, so Volume bars are each level's
                            // size relative to the largest one.
                            maxBidVolume = Math.Max(maxBidVolume, _bids[index].Volume);
                        }
                    }

                    if (_asks != null && (index < _asks.Count))
                    {
                        if (!double.IsNaN(_asks[index].Volume))
                        {
                            _askVolumeSum += _asks[index].Volume;
                            maxAskVolume = Math.Max(maxAskVolume, _asks[index].Volume);
                        }
                    }
                }

                double runningBidVolumeSum = 0;
                double runningAskVolumeSum = 0;
                // The display format never goes below F0, for example Digits 5 and level 2 gives
                // F3, while priceDecimal stays unclamped and may be negative for order matching.
                var decimalSpace = Math.Max(Digits - AggregationLevel, 0);
                var priceFormat = "F" + decimalSpace.ToString();
                var priceDecimal = Digits - AggregationLevel;
                var isAggregationLevelZero = AggregationLevel > 0;
                for (int index = 0; index < orderCount; index++)
                {
                    double orderPriceBiD;
                    double orderVolumeBid;
                    double orderVolumeAskHistogramBid;
                    if (_bids != null && (index < _bids.Count))
                    {
                        orderPriceBiD = (double)_bids[index].Price;
                        orderVolumeBid = (_bids[index].Volume);
                        // The histogram type is read from Config on each rebuild, so a settings
                        // change takes effect on the next call. Non-aggregated bars are each level
                        // over the largest level, so volumes 2, 5 and 1 give 0.4, 1 and 0.2.
                        // Aggregated bars are the running total over the side total, so the same
                        // volumes give 0.25, 0.875 and 1.
                        switch (Config.Instance.Trading.HistogramType)
                        {
                            case HistogramTypes.HistogramNonAggregated:
                                if (maxBidVolume != 0)
                                    orderVolumeAskHistogramBid = (double.IsNaN(orderVolumeBid) ? 0 : orderVolumeBid) / maxBidVolume;
                                else
                                    orderVolumeAskHistogramBid = 0;
                                break;
                            case HistogramTypes.HistogramAggregated:
                                if (_bidVolumeSum != 0)
                                {
                                    runningBidVolumeSum += double.IsNaN(orderVolumeBid) ? 0 : orderVolumeBid;
                                    orderVolumeAskHistogramBid = runningBidVolumeSum / _bidVolumeSum;
                                }
                                else
                                    orderVolumeAskHistogramBid = 0;
                                break;
                            default:
                                orderVolumeAskHistogramBid = 0;
                                break;
                        }
                    }
                    else
                    {
                        orderPriceBiD = double.NaN;
                        orderVolumeBid = double.NaN;
                        orderVolumeAskHistogramBid = 0;
                    }

                    double orderPriceAsk;
                    double orderVolumeAsk;
                    double orderVolumeBuyHistogramAsk;
                    if (_asks != null && (index < _asks.Count))
                    {
                        orderPriceAsk = (double)_asks[index].Price;
                        orderVolumeAsk = _asks[index].Volume;
                        switch (Config.Instance.Trading.HistogramType)
                        {
                            case HistogramTypes.HistogramNonAggregated:
                                if (maxAskVolume != 0)
                                    orderVolumeBuyHistogramAsk = (double.IsNaN(orderVolumeAsk) ? 0 : orderVolumeAsk) / maxAskVolume;
                                else
                                    orderVolumeBuyHistogramAsk = 0;
                                break;
                            case HistogramTypes.HistogramAggregated:
                                if (_askVolumeSum != 0)
                                {
                                    runningAskVolumeSum += double.IsNaN(orderVolumeAsk) ? 0 : orderVolumeAsk;
                                    orderVolumeBuyHistogramAsk = runningAskVolumeSum / _askVolumeSum;
                                }
                                else
                                    orderVolumeBuyHistogramAsk = 0;
                                break;
                            default:
                                orderVolumeBuyHistogramAsk = 0;
                                break;
                        }
                    }
                    else
                    {
                        orderPriceAsk = double.NaN;
                        orderVolumeAsk = double.NaN;
                        orderVolumeBuyHistogramAsk = 0;
                    }

                    OrderDialog.Level2Item level2Item;
                    // The previous row is handed to new or updated rows as their neighbour; the
                    // first row gets null.
                    if (index - 1 < _lstDepthOfMarket.Count && index > 0)
                        level2Item = _lstDepthOfMarket[index - 1];
                    else
                        level2Item = null;

                    // New depth indexes or null slots get a fresh row, which becomes the current
                    // row for order marking.
                    if (index >= _lstDepthOfMarket.Count || _lstDepthOfMarket[index] == null)
                    {
                        var item = new OrderDialog.Level2Item(orderPriceBiD, orderVolumeBid, orderVolumeAskHistogramBid, orderPriceAsk, orderVolumeAsk, orderVolumeBuyHistogramAsk, priceFormat,
                                                              _lotSize, IsDepthOfMarketInMio, level2Item, Digits, AggregationLevel);
                        _lstDepthOfMarket.Add(item);
                        level2Item = item;
                    }
                    else
                    {
                        // A row with the same six values is left untouched unless the volume unit
                        // mode or aggregation level changed, since those alter its formatting even
                        // when the numbers match.
                        if (!_lstDepthOfMarket[index].Equals(orderPriceBiD, orderVolumeBid, orderVolumeAskHistogramBid, orderPriceAsk, orderVolumeAsk, orderVolumeBuyHistogramAsk)
                         || _lstDepthOfMarket[index].IsMio != IsDepthOfMarketInMio || _lstDepthOfMarket[index].AggregationLevel != AggregationLevel)
                        {
                            _lstDepthOfMarket[index].UpdateValues(orderPriceBiD, orderVolumeBid, orderVolumeAskHistogramBid, orderPriceAsk, orderVolumeAsk, orderVolumeBuyHistogramAsk, priceFormat,
                                _lotSize, IsDepthOfMarketInMio, level2Item, Digits, AggregationLevel);
                        }
                        level2Item = _lstDepthOfMarket[index];
                    }
                    // Own-order markers are refreshed on every row, whether or not its prices
                    // changed, so they follow the current order list.
                    level2Item.SetLimitAndTakeProfitProperties(calculatedOrders, orderPriceAsk, orderPriceBiD, isAggregationLevelZero, priceDecimal);
                }

                // Drops trailing rows when the book got shallower, for example from 10 to 7 depth
                // indexes removes the last three rows.
                while (_lstDepthOfMarket.Count > orderCount)
                {
                    var removeItemIndex = _lstDepthOfMarket.Count - 1;
                    if (removeItemIndex < 0)
                        return;
                    _lstDepthOfMarket.RemoveAt(removeItemIndex);
                }
            }
        }

        /// <summary>
        /// Adds the user's own price levels to the raw feed sides. Non-contingent limit orders go
        /// to their own side, buys to bids and sells to asks. Take-profits on positions go to the
        /// opposite side, so a sell position's target is a bid and a buy position's target is an
        /// ask. Volumes are only attached when the config flag is on; otherwise levels are inserted
        /// with NaN volume.
        /// </summary>
        private void InsertHiddenPrices(List<Order> calculatedOrders, ref List<FeedLevel2> bids, ref List<FeedLevel2> asks)
        {
            var bidBands = new Dictionary<decimal, decimal?>();
            var askBands = new Dictionary<decimal, decimal?>();

            var isShowVolumesOfMyLimitOrdersInL2 = Config.Instance.Trading.IsShowVolumesOfMyLimitOrdersInL2;

            foreach (var order in calculatedOrders)
            {
                if (!order.ContingentOrderFlag && order.Type == OrderType.Limit)
                {
                    if (order.Price != null)
                    {
                        var price = order.Price.Value;
                        var visibleVolume = isShowVolumesOfMyLimitOrdersInL2 ? order.GetLimitOrderVisibleVolumeInL2() : null;

                        if (order.Side == OrderSide.Buy)
                        {
                            AggregateBandsToInsert(bidBands, price, visibleVolume);
                        }
                        else
                        {
                            AggregateBandsToInsert(askBands, price, visibleVolume);
                        }
                    }
                }
                if (order.IsPosition)
                {
                    if (order.TakeProfit != null)
                    {
                        var price = order.TakeProfit.Value;
                        var volume = isShowVolumesOfMyLimitOrdersInL2 ? (decimal?)order.Amount : null;

                        if (order.Side == OrderSide.Sell)
                        {
                            AggregateBandsToInsert(bidBands, price, volume);
                        }
                        else
                        {
                            AggregateBandsToInsert(askBands, price, volume);
                        }
                    }
                }
            }

            // Creates a side list only when there is something to insert, so a null side with no
            // own levels stays null.
            if (bidBands.Count > 0 && bids == null)
            {
                bids = new List<FeedLevel2>();
            }

            // Bids run from highest price down. A matching price only raises the feed volume,
            // never lowers it. A higher band is inserted before the first lower bid, so bids
            // 1.105, 1.104, 1.102 with band 1.103 place it at index 2. A price below every bid is
            // appended. A NaN feed volume fails the comparison and is kept.
            foreach (var band in bidBands)
            {
                bool isInserted = false;
                for (var i = 0; i < bids.Count; i++)
                {
                    var bid = bids[i];
                    if (band.Key == bid.Price)
                    {
                        if (band.Value != null && (double)band.Value > bid.Volume)
                        {
                            bids[i] = new FeedLevel2()
                            {
                                Price = bid.Price,
                                IsValuePresent = bid.IsValuePresent,
                                Type = bid.Type,
                                Volume = (double)band.Value,
                            };
                        }
                        isInserted = true;
                        break;
                    }
                    if (band.Key > bid.Price)
                    {
                        bids.Insert(i, new FeedLevel2()
                        {
                            Price = band.Key,
                            IsValuePresent = true,
                            Type = PriceType.Bid,
                            Volume = (band.Value != null) ? (double)band.Value : double.NaN,
                        });
                        isInserted = true;
                        break;
                    }
                }
                if (!isInserted)
                {
                    bids.Add(new FeedLevel2()
                    {
                        Price = band.Key,
                        IsValuePresent = true,
                        Type = PriceType.Bid,
                        Volume = (band.Value != null) ? (double)band.Value : double.NaN,
                    });
                }
            }

            if (askBands.Count > 0 && asks == null)
            {
                asks = new List<FeedLevel2>();
            }
            // Mirror of the bid merge for asks sorted from lowest price up: a band goes before the
            // first ask with a higher price, or at the end.
            foreach (var band in askBands)
            {
                bool isInserted = false;
                for (var i = 0; i < asks.Count; i++)
                {
                    var ask = asks[i];
                    if (band.Key == ask.Price)
                    {
                        if (band.Value != null && (double)band.Value > ask.Volume)
                        {
                            asks[i] = new FeedLevel2()
                            {
                                Price = ask.Price,
                                IsValuePresent = ask.IsValuePresent,
                                Type = ask.Type,
                                Volume = (double)band.Value,
                            };
                        }
                        isInserted = true;
                        break;
                    }
                    if (band.Key < ask.Price)
                    {
                        asks.Insert(i, new FeedLevel2()
                        {
                            Price = band.Key,
                            IsValuePresent = true,
                            Type = PriceType.Ask,
                            Volume = (band.Value != null) ? (double)band.Value : double.NaN,
                        });
                        isInserted = true;
                        break;
                    }
                }
                if (!isInserted)
                {
                    asks.Add(new FeedLevel2()
                    {
                        Price = band.Key,
                        IsValuePresent = true,
                        Type = PriceType.Ask,
                        Volume = (band.Value != null) ? (double)band.Value : double.NaN,
                    });
                }
            }
        }

        /// <summary>
        /// Sums volumes for orders sharing a price, so two orders at 1.1 with 1000 and 500 give
        /// 1500. A null volume never erases a known one, and the entry stays null only if every
        /// volume at that price was null.
        /// </summary>
        private void AggregateBandsToInsert(Dictionary<decimal, decimal?> volumesByPrice, decimal price, decimal? volume)
        {
            if (volumesByPrice.TryGetValue(price, out var existing))
            {
                if (existing == null)
                    existing = volume;
                else if (volume != null)
                    existing = existing + volume;
                volumesByPrice[price] = existing;
            }
            else
                volumesByPrice[price] = volume;
        }

        /// <summary>
        /// Returns the user's orders for the current symbol with status New or PartiallyFilled, or
        /// an empty list when the config flag is off. The controller read lock is always released
        /// in finally, and any exception during the read also yields an empty list, so callers
        /// never receive null.
        /// </summary>
        private List<Order> GetCalculatedOrders()
        {
            List<Order> calculatedOrders = null;
            if (Config.Instance.Trading.IsShowMyLimitOrdersInL2)
            {
                _controller.GetLockRoot().ReadLock();
                try
                {
                    var allOrders = _controller.GetOrders();

                    if (allOrders != null)
                        calculatedOrders = allOrders.Where(ord => ord.Symbol?.UniqueName == _uniqueSymbolName
                            && (ord.Status == OrderStatus.New || ord.Status == OrderStatus.PartiallyFilled)).ToList();
                }
                catch { }
                finally
                {
                    _controller.GetLockRoot().ReadUnlock();
                    if (calculatedOrders == null)
                        calculatedOrders = new List<Order>();
                }
            }
            else
            {
                calculatedOrders = new List<Order>();
            }

            return calculatedOrders;
        }

        /// <summary>
        /// Finds orders marked on a bid row: sell-side take-profits and pending buy limits at the
        /// price. It uses the same precision arguments as SetLimitAndTakeProfitProperties in
        /// SetDepthOfMarket, so the matches agree with the row markers.
        /// </summary>
        internal List<Order> GetBidStarOrdersByPrice(double bidPrice)
        {
            List<Order> matchedOrders = new List<Order>();
            List<Order> calculatedOrders = GetCalculatedOrders();

            var priceDecimal = Digits - AggregationLevel;
            var isAggregationLevelZero = AggregationLevel > 0;

            foreach (var order in calculatedOrders)
            {
                if (order.IsTakeProfitOrderByPriceAndSide(bidPrice, OrderSide.Sell, isAggregationLevelZero, priceDecimal)
                     || (order.IsPendingLimitOrderByPriceAndSide(bidPrice, OrderSide.Buy, isAggregationLevelZero, priceDecimal)))
                {
                    matchedOrders.Add(order);
                }
            }

            return matchedOrders;
        }

        /// <summary>
        /// Ask-row counterpart: pending sell limits and buy-side take-profits at the price, matched
        /// with the same precision rules as the row markers.
        /// </summary>
        internal List<Order> GetAskStarOrdersByPrice(double askPrice)
        {
            List<Order> matchedOrders = new List<Order>();
            List<Order> calculatedOrders = GetCalculatedOrders();

            var priceDecimal = Digits - AggregationLevel;
            var isAggregationLevelZero = AggregationLevel > 0;

            foreach (var order in calculatedOrders)
            {
                if ((order.IsPendingLimitOrderByPriceAndSide(askPrice, OrderSide.Sell, isAggregationLevelZero, priceDecimal))
                    || order.IsTakeProfitOrderByPriceAndSide(askPrice, OrderSide.Buy, isAggregationLevelZero, priceDecimal))
                {
                    matchedOrders.Add(order);
                }
            }

            return matchedOrders;
        }

        /// <summary>
        /// Formats a volume total either in the Mio mode or as lots using the current contract
        /// size.
        /// </summary>
        private string VolumeSumToString(double volumeSum)
        {
            return IsDepthOfMarketInMio ? volumeSum.VolumeInQtyToSpectialStr() : volumeSum.VolumeInLotsToSpectialStr(_lotSize);
        }

        private void CalculateFullVwap()
        {
            _askFullVwap = CalcFullVwap(_asks, Digits, true);
            _bidFullVwap = CalcFullVwap(_bids, Digits, false);
        }

        /// <summary>
        /// Volume-weighted average over the whole side, with NaN volumes counted as zero. For
        /// example, asks 1.1000 with volume 2 and 1.1002 with volume 1 give 3.3002 over 3, about
        /// 1.10007, before GetVwap applies digits and side. An empty or null side returns 0.
        /// </summary>
        private double CalcFullVwap(List<FeedLevel2> l2, int digits, bool isAsk)
        {
            if (l2 == null || l2.Count < 1)
                return 0;

            var sumOfVol = 0d;
            var sumOfPricesWeightedWithVol = 0d;

            foreach (var band in l2)
            {
                var vol = double.IsNaN(band.Volume) ? 0 : band.Volume;
                sumOfPricesWeightedWithVol += vol * (double)band.Price;
                sumOfVol += vol;
            }

            return sumOfPricesWeightedWithVol.GetVwap(sumOfVol, digits, isAsk);
        }

        /// <summary>
        /// Rebuilds rows first so the histogram fractions follow the current histogram type, then
        /// lets each row refresh its histogram-dependent properties under the lock.
        /// </summary>
        public void UpdateHistogramOptions()
        {
            SetDepthOfMarket(false);
            lock (_objDepthOfMarketLocker)
            {
                foreach (var depthOfMarketItem in _lstDepthOfMarket)
                {
                    depthOfMarketItem.UpdateHistogramProperties();
                }
            }
        }

        /// <summary>
        /// Syncs the bound collection in place: it overwrites by index, appends extra rows and then
        /// trims from the tail. For example, 3 rows into a collection of 5 overwrites indexes 0 to
        /// 2 and removes index 3 twice.
        /// </summary>
        public void FillDepthOfMarketCollection(ref ObservableCollection<OrderDialog.Level2Item> arDepthOfMarket)
        {
            lock (_objDepthOfMarketLocker)
            {
                for (var index = 0; index < _lstDepthOfMarket.Count; index++)
                {
                    if (index < arDepthOfMarket.Count)
                    {
                        arDepthOfMarket[index] = _lstDepthOfMarket[index];
                    }
                    else
                    {
                        arDepthOfMarket.Add(_lstDepthOfMarket[index]);
                    }
                }
                while (arDepthOfMarket.Count > _lstDepthOfMarket.Count)
                {
                    arDepthOfMarket.RemoveAt(_lstDepthOfMarket.Count);
                }
            }
        }

        /// <summary>
        /// Estimates the cost of buying an amount by walking ask rows from the best price, taking
        /// up to each level's volume at its price and skipping rows with a NaN ask. For example,
        /// amount 3 against asks 1.10 x 2 and 1.11 x 5 gives 2.20 + 1.11 = 3.31. Any amount beyond
        /// the book is priced at the last usable ask, and with no usable ask the result is 0.
        /// </summary>
        public decimal GetBuyMarketLockedVolumeByAmountPriceUsingVwap(decimal amount, decimal price)
        {
            var lockedVolume = new decimal();
            var leftToLockAmount = amount;
            var currentLockedAmount = new decimal();
            lock (_objDepthOfMarketLocker)
            {
                for (var index = 0; index < _lstDepthOfMarket.Count; index++)
                {
                    if (double.IsNaN(_lstDepthOfMarket[index].AskPriceDouble) || double.IsNaN(_lstDepthOfMarket[index].AskVolume))
                        continue;

                    currentLockedAmount = (Decimal)_lstDepthOfMarket[index].AskPriceDouble;
                    var lockedVolumeByPrice = leftToLockAmount > (Decimal)_lstDepthOfMarket[index].AskVolume ? (Decimal)_lstDepthOfMarket[index].AskVolume : leftToLockAmount;
                    leftToLockAmount = leftToLockAmount - lockedVolumeByPrice;
                    lockedVolume = lockedVolume + (lockedVolumeByPrice * currentLockedAmount);

                    if (leftToLockAmount <= Decimal.Zero)
                        break;
                }

                if (leftToLockAmount > Decimal.Zero)
                {
                    lockedVolume = lockedVolume + leftToLockAmount * currentLockedAmount;
                }
            }
            return lockedVolume;
        }

        /// <summary>
        /// Inverse of the cost estimate: how much can be bought for availableAmount. A level is
        /// taken whole while the cash exceeds its cost, and otherwise the remaining cash is divided
        /// by its price. For example, 5 against 1.10 x 2 and 1.11 x 5 gives 2, then 2.80 / 1.11,
        /// about 4.52. Cash left after the book is spent at the last usable ask. The method returns
        /// null when that price is zero or no usable ask exists.
        /// </summary>
        public decimal? GetBuyMarketVolumeByAvailableAmountUsingVwap(decimal availableAmount)
        {
            var leftToUseAmount = availableAmount;
            var currentPriceAsk = new decimal();
            var currentLockedAmount = new decimal();
            var sumCurrentLockedAmount = new decimal();

            lock (_objDepthOfMarketLocker)
            {
                for (var index = 0; index < _lstDepthOfMarket.Count; index++)
                {
                    if (double.IsNaN(_lstDepthOfMarket[index].AskPriceDouble) || double.IsNaN(_lstDepthOfMarket[index].AskVolume))
                        continue;

                    currentPriceAsk = (Decimal)_lstDepthOfMarket[index].AskPriceDouble;
                    currentLockedAmount = (Decimal)_lstDepthOfMarket[index].AskVolume;

                    if ((leftToUseAmount) > (currentLockedAmount * currentPriceAsk))
                    {
                        sumCurrentLockedAmount = sumCurrentLockedAmount + currentLockedAmount;
                        leftToUseAmount = leftToUseAmount - (currentLockedAmount * currentPriceAsk);
                    }
                    else if (currentPriceAsk != decimal.Zero)
                    {
                        sumCurrentLockedAmount = sumCurrentLockedAmount + (leftToUseAmount / currentPriceAsk); //decimal / 0 - DivideByZeroException
                        leftToUseAmount = new decimal();
                    }
                    else
                    {
                        // Stopping here leaves currentPriceAsk at zero, so leftover cash makes the
                        // method return null below.
                        break;
                    }

                    if (leftToUseAmount <= decimal.Zero)
                        break;
                }

                if (leftToUseAmount > decimal.Zero)
                {
                    if (currentPriceAsk != decimal.Zero)
                        sumCurrentLockedAmount = sumCurrentLockedAmount + leftToUseAmount / currentPriceAsk;  //decimal / 0 - DivideByZeroException
                    else
                        return null;
                }
            }
            return sumCurrentLockedAmount;
        }

        /// <summary>
        /// Builds the two tooltip rows, average price and total volume, per side. With no hovered
        /// row set, the sums cover only rows flagged selected on each side. With a hovered row,
        /// every row from the top down to and including it counts on both sides. A hovered item
        /// missing from the list gives index -1, so nothing is summed.
        /// </summary>
        public List<ModelessNewOrder.L2TooltipItem> L2TooltipRows
        {
            get
            {
                double bidVolumeSum = 0;
                double bidOrderPriceDoubleTimesVolumeSum = 0;

                double askVolumeSum = 0;
                double askOrderPriceDoubleTimesVolumeSum = 0;
                lock (_objDepthOfMarketLocker)
                {
                    if (NonSelectedItemForL2Tooltip == null)
                    {
                        foreach (var item in _lstDepthOfMarket)
                        {
                            if (item.IsBidSelected && !double.IsNaN(item.BidVolume) && !double.IsNaN(item.BidPriceDouble))
                            {
                                bidOrderPriceDoubleTimesVolumeSum += item.BidVolume * item.BidPriceDouble;
                                bidVolumeSum += item.BidVolume;
                            }

                            if (item.IsAskSelected && !double.IsNaN(item.AskVolume) && !double.IsNaN(item.AskPriceDouble))
                            {
                                askOrderPriceDoubleTimesVolumeSum += item.AskVolume * item.AskPriceDouble;
                                askVolumeSum += item.AskVolume;
                            }
                        }
                    }
                    else
                    {
                        var nonSelectedItemIndex = _lstDepthOfMarket.IndexOf(NonSelectedItemForL2Tooltip);
                        for (var index = 0; index <= nonSelectedItemIndex; index++)
                        {
                            var item = _lstDepthOfMarket[index];
                            if (!double.IsNaN(item.BidVolume) && !double.IsNaN(item.BidPriceDouble))
                            {
                                bidOrderPriceDoubleTimesVolumeSum += item.BidVolume * item.BidPriceDouble;
                                bidVolumeSum += item.BidVolume;
                            }

                            if (!double.IsNaN(item.AskVolume) && !double.IsNaN(item.AskPriceDouble))
                            {
                                askOrderPriceDoubleTimesVolumeSum += item.AskVolume * item.AskPriceDouble;
                                askVolumeSum += item.AskVolume;
                            }
                        }
                    }
                }
                double vwapBid = bidOrderPriceDoubleTimesVolumeSum.GetVwap(bidVolumeSum, Digits, false);
                double vwapAsk = askOrderPriceDoubleTimesVolumeSum.GetVwap(askVolumeSum, Digits, isAsk: true);

                var items = new List<L2TooltipItem>
                {
                        new L2TooltipItem
                        {
                            Title = LocalizeDictionary.GetLocalizedString("Strings", "avgPrice", null),
                            AskValue = vwapAsk.ToString(PriceFormat, CultureInfo.InvariantCulture),
                            BidValue = vwapBid.ToString(PriceFormat, CultureInfo.InvariantCulture),
                        },
                        new L2TooltipItem
                        {
                            Title = LocalizeDictionary.GetLocalizedString("Strings", "totalVolume", null),
                            AskValue = VolumeSumToString(askVolumeSum),
                            BidValue = VolumeSumToString(bidVolumeSum),
                        }
                };
                return items;
            }
        }

        /// <summary>
        /// Marks the maximum as unknown so the next UpdateAggregationLevel also resets the level to
        /// 0, then notifies listeners.
        /// </summary>
        public void ResetAggregationLevel()
        {
            MaxAggregationLevel = -1;
            _aggregationLevel = 0;
            AggregationLevelChanged?.Invoke();
        }

        /// <summary>
        /// The maximum allowed level is the digit count plus the number of integer digits of the
        /// lowest visible price, minus one. Bids are sorted high to low, so the last bid is the
        /// lowest one; asks are sorted low to high, so the first ask is their lowest. For example,
        /// price 1.08 with 5 digits gives 5 + 1 - 1 = 5, and 150.2 with 3 digits gives 3 + 3 - 1 =
        /// 5.
        /// </summary>
        public void UpdateAggregationLevel(List<FeedLevel2> asks, List<FeedLevel2> bids, int digits)
        {
            // A maximum of -1 from a reset or a priceless book means the level has no valid range,
            // so it starts from 0 again.
            if (MaxAggregationLevel == -1)
                _aggregationLevel = 0;
            MaxAggregationLevel = -1;
            decimal minPrice = 0;

            if (bids != null)
                minPrice = bids.LastOrDefault().Price;

            if (asks != null)
            {
                var firstAsk = asks.FirstOrDefault();
                if (minPrice == 0)
                    minPrice = firstAsk.Price;
                else
                    minPrice = Math.Min(minPrice, firstAsk.Price);
            }

            if (minPrice != decimal.Zero)
            {
                MaxAggregationLevel = digits;
                // Below one, the floored logarithm counts leading fractional zeros. For example,
                // 0.003 gives floor(-2.52) + 1 = -2, which lowers the maximum below the digit
                // count.
                if (minPrice < decimal.One)
                {
                    MaxAggregationLevel += (int)(Math.Floor(Math.Log10((decimal.ToDouble(minPrice)))) + 1);
                }
                else
                {
                    MaxAggregationLevel += (int)(Math.Log10((decimal.ToDouble(minPrice))) + 1);
                }
                // For EURJPY minprice 0.003 with 3 digits. Value with digit 3 shows info for 0.004. This confuse the user. Value 2 shows correctly aggregated info.
                MaxAggregationLevel--;
            }
            // Listeners are notified on every call, even when the maximum did not change.
            AggregationLevelChanged?.Invoke();
        }
    }
}
