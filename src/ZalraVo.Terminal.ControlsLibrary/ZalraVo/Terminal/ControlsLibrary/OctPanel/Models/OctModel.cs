/*
 * Holds the state behind one symbol's order panel: book prices from ticks, a shown bid and ask
 * that are either the best prices or a VWAP for the current volume, volume limits, slippage
 * settings and a lock on sending orders. Setters and update methods report changes to the view
 * through events, and most price changes end with LastTickUpdated. UpdateLastTick stores the book,
 * sets the best prices, measures price length and recomputes the VWAP. Sending an order sets
 * IsTradeDisabled, which starts a dispatcher timer; trading reopens when a matching final
 * execution report arrives, when the request returns no id, or when the timer ticks. OctTemplate
 * carries the settings in and out through TradingParameters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Validators;
using ZalraVo.Terminal.Settings.Configs;
using Color = System.Windows.Media.Color;

namespace ZalraVo.Terminal.ControlsLibrary.OctPanel.Models
{
    public class OctModel : IDisposable
    {
        internal event Action PriceLengthUpdated;
        internal event Action LastTickUpdated;
        internal event Action CloseBidUpdated;
        internal event Action LastSymbolUpdated;
        internal event Action OnBackColorChanged;
        /// <summary>
        /// Raised when a buy or sell is sent; the handler gets the symbol's unique name, side,
        /// whether it came from a double click, the checked volume and the best price, and returns
        /// a client order id, or null when nothing was sent, which OnNewOrderRequest uses to decide
        /// whether trading stays blocked.
        /// </summary>
        public event Func<string, bool, bool, decimal, decimal, string> NewOrderRequest;
        public event Action VwapUpdated;
        internal event Action TradeEnabledChanged;
        public event Action<bool> PanelVisibilityChanged;
        public event Action<double, double> ScaleChanged;
        public event Action<string> TopPanelDblClick;
        public event Action<string> SettingsRequest;
        public event Action VolumeChanged;
        public event Action ArVolumeChanged;
        internal event Action SymbolChanged;
        internal event Action SymbolUpdated;
        internal event Action AccountInfoUpdated;
        public event Action IsCashAccountUpdated;
        public event StartDragAndDropHandler StartDragAndDrop;
        internal event Action SentimentsUpdated;

        /// <summary>
        /// Set through out parameters by the last CalculateVWAP run; they keep their last value
        /// while VWAP is off.
        /// </summary>
        internal bool IsBuyVwapOverload => _isBuyVwapOverload;
        internal bool IsSellVwapOverload => _isSellVwapOverload;
        /// <summary>
        /// VolumeStr needs this callback set, otherwise a valid volume string never updates
        /// VolumeInMio.
        /// </summary>
        public Func<string, decimal, decimal> SymbolLotsToVolumeCallBack;
        public Func<AccountInfo> GetAccountInfoCallBack;
        public Func<SessionInfo> GetTradeSessionInfoCallBack;

        /// <summary>
        /// String.Format templates for ChangeBidStr: the positive one adds a plus sign to both
        /// values, the other relies on the sign the numbers already carry.
        /// </summary>
        private static string PositiveChangeBidFormat = "+{0} (+{1}%)";
        private static string ChangeBidFormat = "{0} ({1}%)";
        /// <summary>
        /// Percent formats chosen by size in ChangeBidStr, from two decimals for small changes down
        /// to none.
        /// </summary>
        private static string ChangeBidPercentFormat1 = "0.00";
        private static string ChangeBidPercentFormat2 = "0.0";
        private static string ChangeBidPercentFormat3 = "0";

        #region Shared properties

        /// <summary>
        /// Best prices straight from the tick; shown while IsVWAP is off and used as the order
        /// price in every case.
        /// </summary>
        private PriceToStr _simpleBestBid;
        private PriceToStr _simpleBestAsk;

        /// <summary>
        /// Book levels from the last tick; CalculateVWAP takes the first price of each side and
        /// passes the lists to PriceToStr.CalculateVWAPByArr.
        /// </summary>
        private List<FeedLevel2> _asks;
        private List<FeedLevel2> _bids;

        /// <summary>
        /// VWAP prices for VolumeInMio, shown through Bid and Ask while IsVWAP is on.
        /// </summary>
        private PriceToStr _vwapBid;
        private PriceToStr _vwapAsk;

        private bool _isBuyVwapOverload;
        private bool _isSellVwapOverload;

        private string _priceFormat = "F5";
        private Color _backColor = Colors.Gray;

        /// <summary>
        /// Passed by ref to PriceToStr.SetSimpleBestAskBid on every tick together with the new best
        /// price.
        /// </summary>
        internal int BidIsGrowing;
        internal int AskIsGrowing;

        private string _volumeStr;
        private string _clientOrderId;

        /// <summary>
        /// Reopens trading when no final report arrives in time; created once in the constructor
        /// and dropped by Dispose.
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// _slippageLock guards the slippage fields, the book read in CalculateVWAP and the
        /// TradingParameters snapshot; _tradeDisabledLock keeps each IsTradeDisabled change and its
        /// timer start or stop together.
        /// </summary>
        private object _slippageLock = new object();
        private object _tradeDisabledLock = new object();

        private double _closeBid;
        private bool _isCashAccount;
        private Symbol _symbol;
        private bool _isEnabled;
        private bool _isTradeDisabled;
        private bool _isVisible;
        private int _digits;
        private double _volumeInMio; // Currently Used Volume
        private bool _isVWAP;
        private int _priceLength;
        private decimal[] _arVolume;
        private decimal _volume; // Default Volume
        private int _scale;

        /// <summary>
        /// Unscaled panel size in pixels; Scale sends these times ScaleCoefficient through
        /// ScaleChanged.
        /// </summary>
        private const int _ctrlHeight = 57;
        private const int _ctrlWidth = 194;

        private static readonly Point ShiftTriangle = new Point(4, 5); // 57x194
        private static readonly Size SizeTriangle = new Size(14, 7);
        /// <summary>
        /// Shape while visible: base at y 12 from x 3 to 19, apex at (11, 4), so it points up; the
        /// hidden shape has its base at y 5 and apex at (11, 12), pointing down.
        /// </summary>
        private static readonly Point[] _arTrianglePtOn =
        {
            new Point(ShiftTriangle.X - 1, ShiftTriangle.Y + 7),
            new Point(ShiftTriangle.X + 15, ShiftTriangle.Y + 7),
            new Point(ShiftTriangle.X + 7, ShiftTriangle.Y - 1)
        };
        private static readonly Point[] _arTrianglePtOff =
        {
            new Point(ShiftTriangle.X, ShiftTriangle.Y),
            new Point(ShiftTriangle.X + 14, ShiftTriangle.Y),
            new Point(ShiftTriangle.X + 7, ShiftTriangle.Y + 7)
        };
        /// <summary>
        /// Hit area of the triangle: x 4 to 18, y 5 to 12.
        /// </summary>
        private static readonly Rectangle _triangleRect = new Rectangle(ShiftTriangle, SizeTriangle);

        private static readonly Point ShiftTool = new Point(20, 2);
        private static readonly Size SizeTool = new Size(12, 12);
        /// <summary>
        /// Hit area of the tools icon, 12 by 12 pixels starting at (20, 2).
        /// </summary>
        private static readonly Rectangle _tollsRect = new Rectangle(ShiftTool, SizeTool);

        #endregion

        /// <summary>
        /// All four price holders exist before any setter runs, since Digits and IsCashAccount
        /// write into them without null checks. IsVisible starts false, so ticks raise no redraw
        /// until the panel is shown.
        /// </summary>
        public OctModel()
        {
            _vwapBid = new PriceToStr();
            _vwapAsk = new PriceToStr();

            _simpleBestBid = new PriceToStr();
            _simpleBestAsk = new PriceToStr();

            IsVisible = false;
            InitTimer();
        }

        #region Properties

        public double ContractSize { get; set; }
        public string VolumeFormat { get; set; }
        public string LastSymbolName { get; set; }
        public string SymbolPriceFormat { get; set; }

        /// <summary>
        /// Raises CloseBidUpdated only when the value differs. NaN never equals itself, so
        /// ClearCloseBid raises it on every call.
        /// </summary>
        public double CloseBid
        {
            get { return _closeBid; }
            set
            {
                if (_closeBid != value)
                {
                    _closeBid = value;
                    CloseBidUpdated?.Invoke();
                }
            }
        }

        public decimal MinTradeVolume { get; set; }
        public decimal MaxTradeVolume { get; set; }
        public decimal TradeAmountStep { get; set; }

        /// <summary>
        /// Snapshot of the panel settings taken under _slippageLock; ArrVolume gets the same array
        /// instance as ArVolume.
        /// </summary>
        public OctTemplate TradingParameters
        {
            get
            {
                lock (_slippageLock)
                {
                    return new OctTemplate
                    {
                        ArrVolume = ArVolume,
                        Volume = Volume,
                        MinTradeVolume = MinTradeVolume,
                        MaxTradeVolume = MaxTradeVolume,
                        TradeAmountStep = TradeAmountStep,
                        IsEnabled = IsEnabled,
                        LastSymbolName = LastSymbolName,
                        Digits = Digits,
                        ContractSize = ContractSize,
                        VolumeFormat = VolumeFormat,
                        SymbolPriceFormat = SymbolPriceFormat,
                        Symbol = Symbol,
                        SlippageType = SlippageType,
                        IsDefaultSlippageForMarket = IsDefaultSlippageForMarket,
                        SlippageForMarket = SlippageForMarket,
                    };
                }
            }
            // A null template is ignored. The volume goes through VolumeStr, so it is checked
            // against the limits and step just assigned above it and converted for the symbol.
            set
            {
                if (value != null)
                {
                    MinTradeVolume = value.MinTradeVolume;
                    MaxTradeVolume= value.MaxTradeVolume;
                    TradeAmountStep = value.TradeAmountStep;
                    IsEnabled = value.IsEnabled;
                    Symbol = value.Symbol;
                    VolumeStr = value.Volume.ToString(CultureInfo.InvariantCulture);
                    ArVolume = value.ArrVolume;
                    LastSymbolName = value.LastSymbolName;
                    Digits = value.Digits;
                    ContractSize = value.ContractSize;
                    VolumeFormat = value.VolumeFormat;
                    SymbolPriceFormat = value.SymbolPriceFormat;

                    lock(_slippageLock)
                    {
                        SlippageType = value.SlippageType;
                        IsDefaultSlippageForMarket = value.IsDefaultSlippageForMarket;
                        SlippageForMarket = value.SlippageForMarket;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the _splitInTwoParts flag on all four price holders, then raises
        /// IsCashAccountUpdated on every set, even when the value is unchanged.
        /// </summary>
        public bool IsCashAccount
        {
            get => _isCashAccount;
            set
            {
                _isCashAccount = value;
                _simpleBestBid._splitInTwoParts = value;
                _simpleBestAsk._splitInTwoParts = value;
                _vwapBid._splitInTwoParts = value;
                _vwapAsk._splitInTwoParts = value;
                IsCashAccountUpdated?.Invoke();
            }
        }

        public Symbol Symbol
        {
            get => _symbol;
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    SymbolChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// A null profile is ignored; IsVWAP and Scale each act only when their value changes.
        /// </summary>
        public void UpdateOctSettings (ISymbolProfile smbProfile)
        {
            if (smbProfile != null)
            {
                IsVWAP = smbProfile.IsVwapOn;
                Scale = smbProfile.Scale;
            }
        }

        [Obsolete]
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
            }
        }

        /// <summary>
        /// Setting true starts the timeout timer, false stops it, and TradeEnabledChanged fires in
        /// both cases, all under _tradeDisabledLock. After Dispose the timer is null, so Start and
        /// Stop throw and the exception is only logged.
        /// </summary>
        public bool IsTradeDisabled
        {
            get => _isTradeDisabled;
            set
            {
                lock (_tradeDisabledLock)
                {
                    _isTradeDisabled = value;
                    if (value)
                        StartTimer();
                    else
                        StopTimer();

                    TradeEnabledChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Turning the panel on raises LastTickUpdated, so prices that arrived while hidden, when
        /// UpdateLastTick skips the event, are drawn at once.
        /// </summary>
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                PanelVisibilityChanged?.Invoke(value);

                if (LastTickUpdated != null & value)
                    LastTickUpdated();
            }
        }

        /// <summary>
        /// Sets the fixed-point format of all four price holders; Digits 5 gives "F5", so 1.1
        /// prints as 1.10000. Digits also scales Spread into points.
        /// </summary>
        public int Digits
        {
            get { return _digits; }
            set
            {
                _digits = value;
                _priceFormat = "F" + value;
                _vwapBid._priceFormat = _priceFormat;
                _vwapAsk._priceFormat = _priceFormat;
                _simpleBestBid._priceFormat = _priceFormat;
                _simpleBestAsk._priceFormat = _priceFormat;
                if (LastTickUpdated != null) LastTickUpdated();
            }
        }

        /// <summary>
        /// Setting it recomputes the VWAP for the new size before the view is told.
        /// </summary>
        internal double VolumeInMio
        {
            get { return _volumeInMio; }
            set
            {
                _volumeInMio = value;

                CalculateVWAP();
                
                if (LastTickUpdated != null) 
                    LastTickUpdated();
            }
        }

        /// <summary>
        /// The VWAP holder is returned only while IsVWAP is on, the simple best price otherwise;
        /// Ask below follows the same rule.
        /// </summary>
        internal PriceToStr Bid
        {
            get { return _isVWAP == false ? _simpleBestBid : _vwapBid; }
        }

        internal PriceToStr Ask
        {
            get { return _isVWAP == false ? _simpleBestAsk : _vwapAsk; }
        }

        internal string Spread
        {
            get
            {
                // A NaN or zero side gives "-". Otherwise the difference is scaled by 10^Digits:
                // ask 1.10025, bid 1.10010 and Digits 5 give about 15 before
                // PriceToStr.SpreadFormat is applied.
                if (double.IsNaN(Ask.OriginalVal) || double.IsNaN(Bid.OriginalVal) || Ask.OriginalVal == 0 || Bid.OriginalVal == 0)
                    return "-";
                return ((Ask.OriginalVal - Bid.OriginalVal) * Math.Pow(10, Digits)).ToString(PriceToStr.SpreadFormat, CultureInfo.InvariantCulture);
            }
        }

        internal double ChangeBid
        {
            get
            {
                // NaN marks a missing bid or close. A NaN close passes this test because
                // comparisons with NaN are false, but the division then yields NaN anyway.
                // Example: bid 1.1 and close 1.0 give 10.
                if (Bid.OriginalVal <= double.Epsilon || CloseBid <= double.Epsilon)
                {
                    return double.NaN;
                }

                return (Bid.OriginalVal / CloseBid - 1d) * 100d;
            }
        }

        private double AbsChangeBid
        {
            get
            {
                if (Bid.OriginalVal <= double.Epsilon || CloseBid <= double.Epsilon)
                {
                    return double.NaN;
                }

                return Bid.OriginalVal - CloseBid;
            }
        }

        internal string ChangeBidStr
        {
            get
            {
                double changeBid = ChangeBid;
                if (double.IsNaN(changeBid))
                {
                    return string.Empty;
                }

                // Fewer decimals are used as the percent grows: 12.3456 shows as 12.35, 150.26 as
                // 150.3, 1500.4 as 1500. The bounds are strict, so exactly 100 still gets two
                // decimals and exactly 1000 one.
                string bidFormat = changeBid > 0 ? PositiveChangeBidFormat : ChangeBidFormat;
                double absValue = Math.Abs(changeBid);
                string percentFormat;
                if (absValue > 1000)
                {
                    percentFormat = ChangeBidPercentFormat3;
                }
                else if (absValue > 100)
                {
                    percentFormat = ChangeBidPercentFormat2;
                }
                else
                {
                    percentFormat = ChangeBidPercentFormat1;
                }

                // The absolute change uses SymbolPriceFormat, not the Digits format used for the
                // prices.
                return string.Format(bidFormat,
                    AbsChangeBid.ToString(SymbolPriceFormat, CultureInfo.InvariantCulture),
                    changeBid.ToString(percentFormat, CultureInfo.InvariantCulture));
                        
            }
        }

        /// <summary>
        /// Only a real change recomputes the VWAP and raises VwapUpdated, then LastTickUpdated.
        /// </summary>
        public bool IsVWAP
        {
            get { return _isVWAP; }
            set
            {
                if (_isVWAP != value)
                {
                    _isVWAP = value;
                    CalculateVWAP();
                    if (VwapUpdated != null) VwapUpdated();
                    if (LastTickUpdated != null) LastTickUpdated();
                }
            }
        }

        public int PriceLength
        {
            get { return _priceLength; }
            set
            {
                _priceLength = value;
                PriceLengthUpdated?.Invoke();
            }
        }

        /// <summary>
        /// The default volume is clamped through Volume, so MinTradeVolume and MaxTradeVolume
        /// should already hold the symbol limits.
        /// </summary>
        public void SetVolumes(decimal[] arVolume, decimal defaultVolumeInLots)
        {
            ArVolume = arVolume;
            Volume = defaultVolumeInLots;
        }

        public decimal[] ArVolume
        {
            get { return _arVolume; }
            private set
            {
                _arVolume = value;
                ArVolumeChanged?.Invoke();
            }
        }

        /// <summary>
        /// Clamps to MinTradeVolume and MaxTradeVolume: with 0.01 and 100, a value of 0 becomes
        /// 0.01 and 250 becomes 100. Unlike VolumeStr, this path neither checks TradeAmountStep nor
        /// updates VolumeInMio.
        /// </summary>
        public decimal Volume
        {
            get { return _volume; }
            set
            {
                if(value < MinTradeVolume)
                {
                    _volume = MinTradeVolume;
                }
                else if(value > MaxTradeVolume)
                {
                    _volume = MaxTradeVolume;
                }
                else
                {
                    _volume = value;
                }

                _volumeStr = _volume.ToString(CultureInfo.InvariantCulture);

                VolumeChanged?.Invoke();
            }
        }

        /// <summary>
        /// Keeps the text as typed even when it fails the check. GetDecimalByString writes _volume
        /// through its out parameter, so _volume changes whatever the result; only a passing value
        /// with the callback set updates VolumeInMio, the VWAP and the view.
        /// </summary>
        internal string VolumeStr
        {
            get { return _volumeStr; }
            set
            {
                _volumeStr = value;

                if (DecimalByStringRule.GetDecimalByString(value, MinTradeVolume, MaxTradeVolume, TradeAmountStep, out _volume, out string errMsg) && SymbolLotsToVolumeCallBack != null)
                {
                    VolumeInMio = (double)SymbolLotsToVolumeCallBack(Symbol?.UniqueName, _volume);
                    CalculateVWAP();

                    if (LastTickUpdated != null)
                        LastTickUpdated();
                }
            }
        }

        public SlippageType SlippageType { get; set; }
        public bool IsDefaultSlippageForMarket { get; set; }
        public double? SlippageForMarket { get; set; }

        /// <summary>
        /// Raises OnBackColorChanged on every set, changed or not.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
                if (OnBackColorChanged != null)
                    OnBackColorChanged();
            }
        }

        internal bool? IsAsk { get; set; }
        public string LastTimeStr { get; set; }
        internal double LastPrice { get; set; }
        /// <summary>
        /// A zero or negative last price gives an empty string through DoubleToStringOrEmpty.
        /// </summary>
        internal string LastPriceStr
        {
            get
            {
                return DoubleToStringOrEmpty(LastPrice, SymbolPriceFormat);
            }
        }
        internal double LastVolume { get; set; }
        /// <summary>
        /// Shown in lots or raw units, following the trading config.
        /// </summary>
        internal string LastVolumeStr
        {
            get
            {
                return DoubleToStringOrEmpty(VolumeToLotQty(LastVolume), VolumeFormat);
            }
        }

        /// <summary>
        /// Stores the last trade's side, price, volume and time, then raises LastSymbolUpdated once
        /// for all four.
        /// </summary>
        public void UpdateLastSymbolInfo(bool? isAsk, double lastPrice, double lastVolume, string lastTimeStr)
        {
            IsAsk = isAsk;
            LastPrice = lastPrice;
            LastVolume = lastVolume;
            LastTimeStr = lastTimeStr;

            LastSymbolUpdated?.Invoke();
        }

        public SymbolSessionStatus SessionStatus { get; set; }

        #endregion

        #region Helpers

        /// <summary>
        /// Values at or below double.Epsilon, zero and negatives included, count as missing. A null
        /// or empty format falls back to default invariant formatting.
        /// </summary>
        private static string DoubleToStringOrEmpty(double value, string format)
        {
            if (value <= double.Epsilon)
                return string.Empty;
            if (string.IsNullOrEmpty(format))
                return value.ToString(CultureInfo.InvariantCulture);
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With lots on, 250000 and ContractSize 100000 give 2.5.
        /// </summary>
        public double VolumeToLotQty(double volume)
        {
            // Return Raw Volume Value if volumeInLots on trader settings panel isn't checked.
            if (Config.Instance.Trading.IsVolumeInLots)
                return volume / (double)ContractSize;

            else
                return volume;
        }

        #endregion

        #region Timer
        /// <summary>
        /// The interval is TradingTimeOut read as milliseconds when the model is built; later
        /// config changes do not reach this timer.
        /// </summary>
        private void InitTimer()
        {
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, Config.Instance.Trading.TradingTimeOut);
            _timer.Tick += OnTradingTimeOut;
        }

        /// <summary>
        /// Stops and detaches the timer and drops it; nothing in the class creates it again.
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

        private void StartTimer()
        {
            try
            {
                _timer.Start();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.FromOcto, $"StartTimer exception: {ex}.");
            }
        }

        private void StopTimer()
        {
            try
            {
                _timer.Stop();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.FromOcto, $"StopTimer exception: {ex}.");
            }
        }
        #endregion

        #region Action Events
        internal void OnSettingsRequest()
        {
            SettingsRequest?.Invoke(Symbol?.UniqueName);
        }

        internal void OnTopPanelDblClick()
        {
            TopPanelDblClick?.Invoke(Symbol?.UniqueName);
        }

        /// <summary>
        /// Returns at once while an earlier order is pending, so repeated clicks send one order.
        /// Trading is blocked before the volume check and reopened at once if the check fails, no
        /// handler exists or the handler returns null; a returned id keeps it blocked until
        /// ExecutionReportReceived or the timeout.
        /// </summary>
        public void OnNewOrderRequest(bool isBuy, bool isDoubleClick)
        {
            if (IsTradeDisabled)
                return;

            IsTradeDisabled = true;

            bool isChecked = CheckVolume(out decimal volume);
            if (NewOrderRequest != null & isChecked)
            {
                // The price sent is the simple best ask for a buy or best bid for a sell, even
                // when the panel shows VWAP; a missing price is sent as 0.
                decimal currentPrice;
                if (isBuy)
                    currentPrice = !double.IsNaN(_simpleBestAsk.OriginalVal) ? (decimal)_simpleBestAsk.OriginalVal : 0;
                else
                    currentPrice = !double.IsNaN(_simpleBestBid.OriginalVal) ? (decimal)_simpleBestBid.OriginalVal : 0;

                _clientOrderId = NewOrderRequest(Symbol?.UniqueName, isBuy, isDoubleClick, volume, currentPrice);
                if (_clientOrderId == null)
                    IsTradeDisabled = false;
            }
            else
            {
                IsTradeDisabled = false;
            }
        }

        /// <summary>
        /// Checks the stored VolumeStr text again against the current limits and step, so a typed
        /// value that failed earlier stops the order here.
        /// </summary>
        private bool CheckVolume(out decimal volume)
        {
            return DecimalByStringRule.GetDecimalByString(VolumeStr, MinTradeVolume, MaxTradeVolume, 
                TradeAmountStep, out volume, out var errMsg);
        }

        #endregion

        /// <summary>
        /// Only reports for the one order this panel waits on count; with no pending id every
        /// report is ignored. A timeout reopens trading but keeps the id, so a late final report
        /// still clears it.
        /// </summary>
        public void ExecutionReportReceived(ExecutionReport executionReport)
        {
            if (string.IsNullOrEmpty(_clientOrderId) || executionReport.Order.ClientOrderId != _clientOrderId)
                return;

            if (executionReport.Order.Status == OrderStatus.None)
                return;

            // Partial fills count as final here, so after the first partial fill a new order can
            // be sent while the rest is still working. Rejection, fill, cancel, GTC renewal, a
            // calculated (placed or replaced) order, a rejected order and expiry also unblock.
            if (executionReport.ExecType == ExecutionType.Rejected ||
                executionReport.Order.Status == OrderStatus.PartiallyFilled ||
                executionReport.Order.Status == OrderStatus.Filled ||
                executionReport.Order.Status == OrderStatus.Canceled ||
                executionReport.Order.Status == OrderStatus.GtcRenewed ||
                executionReport.Order.Status == OrderStatus.Calculated ||
                executionReport.Order.Status == OrderStatus.Rejected ||
                executionReport.Order.Status == OrderStatus.Expired)
            {
                IsTradeDisabled = false;
                _clientOrderId = null;
            }
        }

        /// <summary>
        /// Runs on the dispatcher after the interval; setting false stops the timer, so it ticks
        /// once per block.
        /// </summary>
        private void OnTradingTimeOut(object sender, EventArgs e)
        {
            IsTradeDisabled = false;
        }

        /// <summary>
        /// Does nothing while IsVWAP is off. Under _slippageLock the symbol's default slippage, 0
        /// with no symbol, is taken from its own type (InPips if none) when the default is
        /// requested or no custom value is set; otherwise the custom value in SlippageType is used.
        /// Either is converted to InPips with the first level price of each side.
        /// </summary>
        private void CalculateVWAP()
        {
            try
            {
                if (IsVWAP == false)
                    return;

                decimal slippageAsk;
                decimal slippageBid;

                lock (_slippageLock)
                {
                    decimal? firstAsk = null;
                    decimal? firstBid = null;

                    if (_asks != null && _asks.Count > 0)
                        firstAsk = _asks[0].Price;

                    if (_bids != null && _bids.Count > 0)
                        firstBid = _bids[0].Price;

                    if (IsDefaultSlippageForMarket || !SlippageForMarket.HasValue)
                    {
                        slippageAsk = Symbol.ConvertSlippage((decimal)(Symbol?.DefaultSlippage).GetValueOrDefault(), Symbol?.SlippageType ?? SlippageType.InPips, SlippageType.InPips, firstAsk);
                        slippageBid = Symbol.ConvertSlippage((decimal)(Symbol?.DefaultSlippage).GetValueOrDefault(), Symbol?.SlippageType ?? SlippageType.InPips, SlippageType.InPips, firstBid);
                    }
                    else
                    {
                        slippageAsk = Symbol.ConvertSlippage((decimal)SlippageForMarket.Value, SlippageType, SlippageType.InPips, firstAsk);
                        slippageBid = Symbol.ConvertSlippage((decimal)SlippageForMarket.Value, SlippageType, SlippageType.InPips, firstBid);
                    }
                }

                // Each side's VWAP and overload flag come from PriceToStr.CalculateVWAPByArr. Any
                // exception is swallowed; if one occurs after the ask is set, the bid keeps its
                // earlier value.
                _vwapAsk.OriginalVal = PriceToStr.CalculateVWAPByArr(VolumeInMio,
                    _digits, _asks, true, Symbol.SlippageDiff(slippageAsk), out _isBuyVwapOverload);

                _vwapBid.OriginalVal = PriceToStr.CalculateVWAPByArr(VolumeInMio,
                    _digits, _bids, false, Symbol.SlippageDiff(slippageBid), out _isSellVwapOverload);
            }
            catch { }
        }

        /// <summary>
        /// A null tick is ignored. The book lists are stored first because CalculateVWAP reads
        /// them, and the best prices are set before CalcPriceLength measures them. The view is told
        /// only while the panel is visible.
        /// </summary>
        public void UpdateLastTick(FeedTick lastTick)
        {
            if (lastTick == null)
                return;

            _asks = lastTick.GetAsks();
            _bids = lastTick.GetBids();

            // A missing best price becomes NaN, which makes Spread show "-", ChangeBid give NaN
            // and the order price 0.
            double bid = !lastTick.BestBidPrice.HasValue ? double.NaN : (double)lastTick.BestBidPrice.Value;
            double ask = !lastTick.BestAskPrice.HasValue ? double.NaN : (double)lastTick.BestAskPrice.Value;

            SetBestAskBid(bid, ask);
            CalcPriceLength();
            CalculateVWAP();

            if (LastTickUpdated != null && IsVisible)
                LastTickUpdated();
        }

        private void SetBestAskBid(double bid, double ask)
        {
            PriceToStr.SetSimpleBestAskBid(ref _simpleBestBid, ref BidIsGrowing, bid);
            PriceToStr.SetSimpleBestAskBid(ref _simpleBestAsk, ref AskIsGrowing, ask);
        }

        /// <summary>
        /// The profile must not be null. The three slippage values change together under the lock,
        /// so CalculateVWAP never sees a mix of old and new.
        /// </summary>
        public void UpdateSlippage(ISlippageControlProfile slippageControlProfile)
        {
            lock (_slippageLock)
            {
                SlippageType = slippageControlProfile.SlippageType;
                IsDefaultSlippageForMarket = slippageControlProfile.IsDefaultSlippageForMarket;
                SlippageForMarket = slippageControlProfile.SlippageForMarket;
            }

            CalculateVWAP();

            if (LastTickUpdated != null && IsVisible)
                LastTickUpdated();
        }

        /// <summary>
        /// Takes the longer text of the two best prices in the Digits format: 1.10025 with "F5" is
        /// 7 characters, while a NaN price prints "NaN", 3.
        /// </summary>
        private void CalcPriceLength()
        {
            PriceLength = Math.Max(_simpleBestBid.OriginalVal.ToString(_priceFormat, CultureInfo.InvariantCulture).Length,
                _simpleBestAsk.OriginalVal.ToString(_priceFormat, CultureInfo.InvariantCulture).Length);
        }

        /// <summary>
        /// A null bar is ignored and the previous close is kept.
        /// </summary>
        public void UpdateCloseValue(EasyBar closeBar)
        {
            if (closeBar != null)
            {
                CloseBid = closeBar.Close;
            }
        }

        public void ClearCloseBid()
        {
            CloseBid = double.NaN;
        }

        /// <summary>
        /// Up-pointing triangle while visible, down-pointing while hidden.
        /// </summary>
        public Point[] GetTriangleCoords()
        {
            if (!IsVisible)
                return _arTrianglePtOff;
            return _arTrianglePtOn;
        }

        /// <summary>
        /// Hit-tests the triangle whenever tools are shown, visible or not; the tools icon also
        /// needs the panel visible.
        /// </summary>
        public bool IsMouseOnShiftTriangle(Point pt, bool isShowOctTools)
        {
            return isShowOctTools && _triangleRect.Contains(pt);
        }

        /// <summary>
        /// With the panel visible and tools shown, the title moves right by the icon width plus
        /// one, 13 pixels.
        /// </summary>
        public int GetTitleShift(bool isShowOctTools)
        {
            if (!IsVisible || !isShowOctTools)
                return 0;
            return SizeTool.Width + 1;
        }

        public Point GetToolImgCoord()
        {
            return ShiftTool;
        }

        public bool IsMouseOnToolsRect(Point pt, bool isShowOctTools)
        {
            return (IsVisible && isShowOctTools) && _tollsRect.Contains(pt);
        }

        /// <summary>
        /// A change raises ScaleChanged with the scaled width and height: Scale 3 gives a
        /// coefficient of 1.3, so 252.2 by 74.1.
        /// </summary>
        public int Scale
        {
            get { return _scale; }
            set
            {
                if (_scale != value)
                {
                    _scale = value;
                    if (ScaleChanged != null)
                        ScaleChanged(_ctrlWidth * ScaleCoefficient, _ctrlHeight * ScaleCoefficient);
                }
            }
        }

        /// <summary>
        /// Each Scale step adds ten percent: 0 is full size, -5 is half.
        /// </summary>
        public double ScaleCoefficient
        {
            get { return 1 + Scale / 10.0; }
        }

        /// <summary>
        /// Only the timer is released; handlers attached to the events stay attached.
        /// </summary>
        public void Dispose()
        {
            ResetTimer();
        }

        public void UpdateSymbol()
        {
            SymbolUpdated?.Invoke();
        }

        public void UpdateAccountInfo()
        {
            AccountInfoUpdated?.Invoke();
        }

        public void StartingDragAndDrop(object obj)
        {
            StartDragAndDrop?.Invoke(obj);
        }

        public void UpdateSentimentSlider()
        {
            SentimentsUpdated?.Invoke();
        }
    }

    /// <summary>
    /// Settings carrier read and applied through OctModel.TradingParameters; it raises no events
    /// itself.
    /// </summary>
    public class OctTemplate
    {
        public string LastSymbolName { get; set; }
        public double ContractSize { get; set; }
        public string VolumeFormat { get; set; }
        public decimal Volume { get; set; }
        public decimal[] ArrVolume { get; set; }
        public decimal MinTradeVolume { get; set; }
        public decimal MaxTradeVolume { get; set; }
        public decimal TradeAmountStep { get; set; }
        [Obsolete]
        public bool IsEnabled { get; set; }
        public int Digits { get; set; }
        public string SymbolPriceFormat { get; set; }
        public Symbol Symbol { get; set; }
        public SlippageType SlippageType { get; set; }
        public bool IsDefaultSlippageForMarket { get; set; }
        public double? SlippageForMarket { get; set; }
    }
}
