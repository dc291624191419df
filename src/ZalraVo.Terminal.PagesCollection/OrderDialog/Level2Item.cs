/*
 * Represents one row of a bid/ask price ladder and exposes it to a data-bound view through
 * INotifyPropertyChanged. Each row holds a bid and an ask price, each wrapped in PriceToStr so the
 * view can show the price split into left, middle and right digit groups, along with volumes
 * formatted as quantity or lots and histogram fractions scaled to a fixed bar width. The
 * constructor and UpdateValues fill the same fields, then build the volume strings, then raise
 * change events, so one instance can be refilled in place. SetLimitAndTakeProfitProperties scans a
 * list of orders to flag pending limit and take-profit orders sitting at the row's prices.
 * Histogram visibility and alignment are read from the Config singleton on every get, so
 * UpdateHistogramProperties must be called for the view to pick up a config change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.PagesCollection.Annotations;
using ZalraVo.Terminal.Settings.Configs;
using static System.Char;

namespace ZalraVo.Terminal.PagesCollection.OrderDialog
{
    public class Level2Item : INotifyPropertyChanged
    {
        /// <summary>
        /// Each update replaces these with new PriceToStr objects built from the latest price,
        /// digits, aggregation level and format.
        /// </summary>
        private PriceToStr _bidPrice;
        private PriceToStr _askPrice;

        private double _bidVolume;
        private double _askVolume;

        /// <summary>
        /// Histogram values are stored unscaled and only multiplied by HistoWidth when read.
        /// </summary>
        private double _bidVolHisto;
        private double _askVolHisto;

        /// <summary>
        /// Only used when the row is not in Mio mode, to turn raw volume into a lot-based string.
        /// </summary>
        private double _lotSize;
        private bool _isMio;
        
        private bool _isBidSelected;
        private bool _isAskSelected;

        private bool _hasSellLimit;
        private bool _hasBuyLimit;

        private bool _hasSellTakeProfit;
        private bool _hasBuyTakeProfit;

        private LimitType _leftSideLimitType;
        private LimitType _rightSideLimitType;

        private int _aggregationLevel;

        private string _bidVolumeChar;
        private string _askVolumeChar;

        /// <summary>
        /// Bar width in view units; for example, a stored fraction of 0.25 is shown as 0.25 * 128 =
        /// 32.
        /// </summary>
        private const double HistoWidth = 128;

        public double BidVolume => _bidVolume;
        public double AskVolume => _askVolume;

        public double BidPriceDouble => _bidPrice.OriginalVal;
        public double AskPriceDouble => _askPrice.OriginalVal;

        public string BidPrice => _bidPrice.OriginalValToStr;
        public string AskPrice => _askPrice.OriginalValToStr;

        /// <summary>
        /// The null-conditional reads yield empty strings instead of throwing if a price object is
        /// missing.
        /// </summary>
        public string BidLeftDigits => _bidPrice?.LeftPart ?? string.Empty;
        public string BidMiddleDigits => _bidPrice?.MiddlePart ?? string.Empty;
        public string BidRightDigits => _bidPrice?.RightPart ?? string.Empty;

        public string AskLeftDigits => _askPrice?.LeftPart ?? string.Empty;
        public string AskMiddleDigits => _askPrice?.MiddlePart ?? string.Empty;
        public string AskRightDigits => _askPrice?.RightPart ?? string.Empty;

        public string BidVolumeChar => _bidVolumeChar;
        public string AskVolumeChar => _askVolumeChar;

        public string BidVolumeStr { get; private set; }
        public string AskVolumeStr { get; private set; }

        public double BidVolumeHisto => _bidVolHisto * HistoWidth;
        public double AskVolumeHisto => _askVolHisto * HistoWidth;

        /// <summary>
        /// Any configured alignment other than borders puts bid bars on the right; ask bars always
        /// take the opposite side.
        /// </summary>
        public System.Windows.HorizontalAlignment BidHistoAlignment =>
           Config.Instance.Trading.HistogramAlignment != HistogramAlignments.HistogramAlignToBorders ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Left;

        /// <summary>
        /// Mirrors BidHistoAlignment: with border alignment, bid bars sit on the left and ask bars
        /// on the right; with any other setting, the sides swap.
        /// </summary>
        public System.Windows.HorizontalAlignment AskHistoAlignment =>
           Config.Instance.Trading.HistogramAlignment != HistogramAlignments.HistogramAlignToBorders ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;

        /// <summary>
        /// Read from Config on each access, so bindings only refresh after
        /// UpdateHistogramProperties raises the event.
        /// </summary>
        public bool IsHistoVisible => Config.Instance.Trading.HistogramType != HistogramTypes.HistogramNo;

        public bool IsMio => _isMio;
        public int AggregationLevel => _aggregationLevel;

        public bool HasBuyTakeProfit
        {
            get => _hasBuyTakeProfit;
            set
            {
                // The flag setters raise PropertyChanged only when the value actually changes, so
                // repeated scans with the same result cause no view updates.
                if (value == _hasBuyTakeProfit)
                    return;
                _hasBuyTakeProfit = value;
                OnPropertyChanged(nameof(HasBuyTakeProfit));
            }
        }

        public bool HasSellTakeProfit
        {
            get => _hasSellTakeProfit;
            set
            {
                if (value == _hasSellTakeProfit)
                    return;
                _hasSellTakeProfit = value;
                OnPropertyChanged(nameof(HasSellTakeProfit));
            }
        }

        public bool HasBuyLimit
        {
            get => _hasBuyLimit;
            set
            {
                if (value == _hasBuyLimit)
                    return;
                _hasBuyLimit = value;
                OnPropertyChanged(nameof(HasBuyLimit));
            }
        }

        public bool HasSellLimit
        {
            get => _hasSellLimit;
            set
            {
                if (value == _hasSellLimit)
                    return;
                _hasSellLimit = value;
                OnPropertyChanged(nameof(HasSellLimit));
            }
        }

        public LimitType LeftSideLimitType
        {
            get => _leftSideLimitType;
            set
            {
                if (_leftSideLimitType != value)
                {
                    _leftSideLimitType = value;
                    OnPropertyChanged(nameof(LeftSideLimitType));
                }
            }
        }

        public LimitType RightSideLimitType
        {
            get => _rightSideLimitType;
            set
            {
                if (_rightSideLimitType != value)
                {
                    _rightSideLimitType = value;
                    OnPropertyChanged(nameof(RightSideLimitType));
                }
            }
        }

        /// <summary>
        /// Unlike the order flags, the selection setters raise PropertyChanged on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public bool IsBidSelected
        {
            get => _isBidSelected;
            set
            {
                _isBidSelected = value;
                OnPropertyChanged(nameof(IsBidSelected));
            }
        }

        public bool IsAskSelected
        {
            get => _isAskSelected;
            set
            {
                _isAskSelected = value;
                OnPropertyChanged(nameof(IsAskSelected));
            }
        }

        /// <summary>
        /// The left (bid price) side collects buy limits and sell take-profits, and the right (ask
        /// price) side collects buy take-profits and sell limits. Each side keeps its own LimitType
        /// accumulator, which is written to the side property only after both of its checks have
        /// run.
        /// </summary>
        public void SetLimitAndTakeProfitProperties(List<Order> calculatedOrders, double askPrice, double bidPrice, bool isAggregation, int rounderByAggLevel)
        {
            var leftLimitType = LimitType.None;
            // The limit check runs first; the take-profit check after it can only raise the type.
            // For example, a matching limit order of type None leaves None, then a matching
            // take-profit of type None lifts the side to Regular.
            HasBuyLimit = IsPendingOrderExist(calculatedOrders, false, bidPrice, OrderSide.Buy, ref leftLimitType, isAggregation, rounderByAggLevel);
            HasSellTakeProfit = IsPendingOrderExist(calculatedOrders, true, bidPrice, OrderSide.Sell, ref leftLimitType, isAggregation, rounderByAggLevel);
            LeftSideLimitType = leftLimitType;

            var rightLimitType = LimitType.None;
            HasBuyTakeProfit = IsPendingOrderExist(calculatedOrders, true, askPrice, OrderSide.Buy, ref rightLimitType, isAggregation, rounderByAggLevel);
            HasSellLimit = IsPendingOrderExist(calculatedOrders, false, askPrice, OrderSide.Sell, ref rightLimitType, isAggregation, rounderByAggLevel);
            RightSideLimitType = rightLimitType;
        }

        /// <summary>
        /// Both calls on one side share limitType through ref, so the second call can only raise
        /// the value the first one left. Take-profit matches use &lt;= and are lifted to at least
        /// Regular; limit matches use a strict &lt; and are taken as they are. The result is the
        /// highest type among all matching orders, or None if none match.
        /// </summary>
        private bool IsPendingOrderExist(IEnumerable<Order> pendingOrders, bool isTakeProfit, double priceValue,
            OrderSide side, ref LimitType limitType, bool isAggregation, int rounderByAggLevel)
        {
            // The loop does not stop at the first match: it scans every order so limitType ends at
            // the highest matching type.
            var isExist = false;
            if (isTakeProfit)
            {
                foreach (var order in pendingOrders)
                {
                    if (order.IsTakeProfitOrderByPriceAndSide(priceValue, side, isAggregation, rounderByAggLevel))
                    {
                        isExist = true;
                        // Trace: limitType None and an order of type None gives None <= None, so
                        // the type becomes Regular. A later take-profit of type None no longer
                        // passes the test, because Regular <= None is false.
                        if (limitType <= order.GetLimitType())
                            limitType = order.GetLimitType() < LimitType.Regular ? LimitType.Regular : order.GetLimitType();
                    }
                }
            }
            else
            {
                foreach (var order in pendingOrders)
                {
                    if (order.IsPendingLimitOrderByPriceAndSide(priceValue, side, isAggregation, rounderByAggLevel))
                    {
                        isExist = true;
                        if (limitType < order.GetLimitType())
                            limitType = order.GetLimitType();
                    }
                }
            }
            return isExist;
        }

        /// <summary>
        /// Digits and aggregationLevel are passed to PriceToStr, which uses them to split each
        /// price into digit groups.
        /// </summary>
        public Level2Item(double bidPrice, double bidVolume, double bidVolHisto, double askPrice, double askVolume, double askVolHisto, string priceFormat, double lotSize, bool isMio, Level2Item prevItem, int digits, int aggregationLevel)
        {
            _isMio = isMio;
            _aggregationLevel = aggregationLevel;
            _bidPrice = new PriceToStr(bidPrice, digits, aggregationLevel, priceFormat);
            _askPrice = new PriceToStr(askPrice, digits, aggregationLevel, priceFormat);
            _bidVolume = bidVolume;
            _askVolume = askVolume;

            _bidVolHisto = bidVolHisto;
            _askVolHisto = askVolHisto;

            _lotSize = lotSize;

            // SetStrings reads _isMio, the volumes and _lotSize, so it must run after those fields
            // are assigned and before UpdateProperties announces the new strings.
            SetStrings();
            UpdateProperties();
        }

        private void SetStrings()
        {
            // In Mio mode volumes are formatted as plain quantity and lot size is ignored;
            // otherwise they are converted using _lotSize.
            if (_isMio)
            {
                BidVolumeStr = _bidVolume.VolumeInQtyToSpectialStr();
                AskVolumeStr = _askVolume.VolumeInQtyToSpectialStr();
            }
            else
            {
                BidVolumeStr = _bidVolume.VolumeInLotsToSpectialStr(_lotSize);
                AskVolumeStr = _askVolume.VolumeInLotsToSpectialStr(_lotSize);
            }
        }

        /// <summary>
        /// Lets a caller skip an update when the incoming row matches. Only the six numeric values
        /// are compared, each within 1E-7. Format, lot size, digits, aggregation level and Mio mode
        /// are not compared, and missing price objects give false.
        /// </summary>
        public bool Equals(double bidPrice, double bidVolume, double bidVolHisto, double askPrice, double askVolume, double askVolHisto)
        {
            if (_bidPrice == null || _askPrice == null)
                return false;

            return Equals7DigitPrecision(_bidPrice.OriginalVal, bidPrice) &&
                   Equals7DigitPrecision(_bidVolume, bidVolume) &&
                   Equals7DigitPrecision(_bidVolHisto, bidVolHisto) &&

                   Equals7DigitPrecision(_askPrice.OriginalVal, askPrice) &&
                   Equals7DigitPrecision(_askVolume, askVolume) &&
                   Equals7DigitPrecision(_askVolHisto, askVolHisto);
        }

        /// <summary>
        /// Floors both prices to digits - 4 decimals before comparing. For example, with digits 5
        /// the factor is 10, so 1.25 and 1.21 both become 1.2 and the result is 0. Fewer than 4
        /// digits gives a negative degree, which rounds to coarser units. NaN on either side
        /// returns 0.
        /// </summary>
        private static int ComparePrices(double newPrice, double oldPrice, int digits, bool isPriceIncreasing)  // 1 -- increase or decrease, 0 - amount changed
        {
            if (double.IsNaN(newPrice) || double.IsNaN(oldPrice))
                return 0;

            var degree = digits - 4; // conditional precision 4 digits
            var factor = Math.Pow(10, degree);

            newPrice = Math.Floor(newPrice * factor) / factor;
            oldPrice = Math.Floor(oldPrice * factor) / factor;

            var res = 0;
            if ((isPriceIncreasing && newPrice > oldPrice) || ((!isPriceIncreasing) && (newPrice < oldPrice)))
                res = 1;

            return res;
        }

        /// <summary>
        /// When either value is NaN, left == right is false, so NaN is never equal to anything, not
        /// even NaN. Otherwise the test uses an absolute tolerance, so values that differ only past
        /// the seventh decimal count as equal.
        /// </summary>
        public static bool Equals7DigitPrecision(double left, double right)
        {
            if (double.IsNaN(left) || double.IsNaN(right))
                return left == right;

            return Math.Abs(left - right) < 1E-7;
        }

        /// <summary>
        /// Refills an existing row the same way the constructor does, so bindings keep the same
        /// instance. The order flags, limit types and selection state are left as they were.
        /// </summary>
        public void UpdateValues(double bidPrice, double bidVolume, double bidVolHisto, double askPrice, double askVolume, double askVolHisto, string priceFormat, double lotSize, bool isDepthOfMarketInMio, Level2Item prevItem, int digits, int aggregationLevel)
        {
            _isMio = isDepthOfMarketInMio;
            _aggregationLevel = aggregationLevel;
            _bidPrice = new PriceToStr(bidPrice, digits, aggregationLevel, priceFormat);
            _askPrice = new PriceToStr(askPrice, digits, aggregationLevel, priceFormat);
            _bidVolume = bidVolume;
            _askVolume = askVolume;

            _bidVolHisto = bidVolHisto;
            _askVolHisto = askVolHisto;

            _lotSize = lotSize;

            SetStrings();
            UpdateProperties();
        }

        /// <summary>
        /// Raises change events for the price parts, volumes, volume strings and scaled histogram
        /// widths of both sides. The histogram visibility and alignment properties are raised
        /// separately by UpdateHistogramProperties.
        /// </summary>
        private void UpdateProperties()
        {
            OnPropertyChanged(nameof(BidPriceDouble));
            OnPropertyChanged(nameof(BidLeftDigits));
            OnPropertyChanged("BidLeftMiddleDigits");
            OnPropertyChanged(nameof(BidMiddleDigits));
            OnPropertyChanged(nameof(BidRightDigits));

            OnPropertyChanged(nameof(BidVolume));
            OnPropertyChanged(nameof(BidVolumeStr));
            OnPropertyChanged(nameof(BidVolumeHisto));

            OnPropertyChanged(nameof(AskPriceDouble));

            OnPropertyChanged(nameof(AskLeftDigits));
            OnPropertyChanged("AskLeftMiddleDigits");
            OnPropertyChanged(nameof(AskMiddleDigits));
            OnPropertyChanged(nameof(AskRightDigits));

            OnPropertyChanged(nameof(AskVolume));
            OnPropertyChanged(nameof(AskVolumeStr));
            OnPropertyChanged(nameof(AskVolumeHisto));
        }

        /// <summary>
        /// Call this after the trading config's histogram type or alignment changes, since those
        /// getters read Config on every access.
        /// </summary>
        public void UpdateHistogramProperties()
        {
            OnPropertyChanged(nameof(IsHistoVisible));
            OnPropertyChanged(nameof(BidHistoAlignment));
            OnPropertyChanged(nameof(AskHistoAlignment));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The null-conditional call does nothing when no view has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
