/*
 * Holds the state behind a modeless new-order panel and raises events so a view can redraw. That
 * state covers best and VWAP bid/ask prices, order and iceberg volumes, slippage settings, account
 * and session info, and daily change. Data comes in through UpdateSymbolProps when the symbol
 * switches, UpdateLastTick on each feed tick, and UpdateHighLowByBar and UpdateCloseValue for bar
 * data. Volume setters clamp against MinTradeVolume and MaxTradeVolume, so
 * UpdateMinMaxTradeVolumes must run before volumes are set for a new symbol. The On* methods only
 * turn clicks into ButtonClick or Place* events; the model itself sends no order.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.ControlsLibrary.ComboBoxVolume.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.L2Control;
using ZalraVo.Terminal.PagesCollection.OrderDialog;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Models;

public class ModelessNewOrderBodyModel
{
    /// <summary>
    /// Used by ChangeBidPercentageStr: positive changes get an explicit plus sign, while negative
    /// ones already carry a minus from the number itself.
    /// </summary>
    private static string PositiveChangeBidPercentageFormat = "+{0}%";
    private static string NegativeChangeBidPercentageFormat = "{0}%";

    private IController _controller;
    private FeedTick _lastTick;
    private bool _isDepthOfMarketInMio = false;
    private double _volumeInMio;
    private PriceToStr _vwapBid;
    private PriceToStr _vwapAsk;
    private bool _isBuyVwapOverload, _isSellVwapOverload;
    /// <summary>
    /// Passed by reference into PriceToStr.SetSimpleBestAskBid on every tick through SetBestAskBid;
    /// they are internal so the view can read them.
    /// </summary>
    internal int BidIsGrowing = 0, AskIsGrowing = 0;
    private PriceToStr _simpleBestBid, _simpleBestAsk;
    private bool _isVWAP;
    private int _digits;
    private int _spreadDigits;
    private bool _isWideSpread;
    private int _priceLength;
    private double _high;
    private double _low;
    private bool _isPendingOrderBuy;
    private bool _limitButtonIsEnabled, _stopButtonIsEnabled;
    private LoginInfo _loginInfo;
    private AccountInfo _acountInfo;
    private SessionInfo _tradeSessionInfo;
    private decimal[] _arVolume;
    private decimal _volume;
    private string _volumeStr;
    private bool _isHidden;
    private bool _isIceberg;
    private decimal[] _arIcebergVolume;
    private decimal? _icebergVolume;
    private string _icebergVolumeStr;
    private Symbol _symbol;
    private OrderType _currentOrderType;
    private double _closeBid;
    public Level2Model Level2Mdl { get; set; }
    internal FeedTick LastTick => _lastTick;
    public IVolumeComboBoxDataProvider OrderVolumeModel { get; set; }
    public IVolumeComboBoxDataProvider IcebergVolumeModel { get; set; }

    public ModelessNewOrderBodyModel(IController cntrl, OrderType orderType)
    {
        _controller = cntrl;
        // Level2Mdl is created before anything else because the IsDepthOfMarketInMio setter below
        // writes to it.
        Level2Mdl = new Level2Model(cntrl);
        CurrentOrderType = orderType;

        // The first call creates the four PriceToStr instances; Digits and CalculateVwapByVolume
        // dereference them later.
        ResetAskBid();

        // NaN means no bar has been seen yet; UpdateHighLowByBar takes the first positive value it
        // gets.
        _high = double.NaN;
        _low = double.NaN;
        IsPendingOrderBuy = true;

        LimitButtonIsEnabled = false;
        StopButtonIsEnabled = false;
        IsDepthOfMarketInMio = !Config.Instance.Trading.IsVolumeInLots;
        OrderVolumeModel = new OrderVolumeComboBoxModel(this);
        IcebergVolumeModel = new IcebergVolumeComboBoxModel(this);
        SlippageControlMdl = new SlippageControlProfile { SlippageType = Config.Instance.Trading.SlippageType };
    }

    internal event OrdersDialogClickHandler2 ButtonClick;
    internal event Action PlaceOcoClick;
    internal event Action PlaceOtaClick;
    internal event Action PlaceLadderClick;
    internal event Action PlaceObdClick;
    internal event Action OrderParameterTypeSideChanged;
    internal event Action SpreadLengthChanged;
    internal event Action LastTickUpdated;
    internal event Action PriceLengthChanged;
    internal event Action SymbolChanged;
    internal event Action LimitStopEnabledChanged;
    internal event Action VolumeViewChanged;
    internal event Action VolumeChanged;
    internal event Action ArVolumeChanged;
    internal event Action IcebergVolumeChanged;
    internal event Action ArIcebergVolumeChanged;
    internal event Action AccountChanged;
    internal event Action TradeSessionInfoChanged;
    internal event Action MaxVisibleVolumeChanged;
    internal event Action OrderTypeChanged;
    internal event Action IsDefaultSlippageChanged;
    internal event Action CloseBidUpdated;

    /// <summary>
    /// The setter has no equality check, so every assignment pushes the flag into Level2Mdl,
    /// rebuilds depth and raises VolumeViewChanged.
    /// </summary>
    internal bool IsDepthOfMarketInMio
    {
        get => _isDepthOfMarketInMio;
        set
        {
            _isDepthOfMarketInMio = value;
            Level2Mdl.IsDepthOfMarketInMio = value;
            Level2Mdl.SetDepthOfMarket(false);
            if (VolumeViewChanged != null)
                VolumeViewChanged();
        }
    }
    /// <summary>
    /// Volume that CalculateVwapByVolume walks through the depth book; setting it recomputes VWAP
    /// (only when IsVWAP is on) and raises LastTickUpdated so prices redraw.
    /// </summary>
    internal double VolumeInMio
    {
        get => _volumeInMio;
        set
        {
            _volumeInMio = value;
            CalculateVWAP();
            if (LastTickUpdated != null)
                LastTickUpdated();
        }
    }
    internal bool IsBuyVwapOverload => _isBuyVwapOverload;
    internal bool IsSellVwapOverload => _isSellVwapOverload;

    /// <summary>
    /// In VWAP mode this is the volume-weighted price, otherwise the top-of-book price; BestBid
    /// below always returns top of book.
    /// </summary>
    internal PriceToStr Bid
    {
        get { return IsVWAP ? _vwapBid : _simpleBestBid; }
    }
    internal PriceToStr BestBid
    {
        get { return _simpleBestBid; }
    }

    internal PriceToStr Ask
    {
        get { return IsVWAP ? _vwapAsk : _simpleBestAsk; }
    }
    internal PriceToStr BestAsk
    {
        get { return _simpleBestAsk; }
    }
    /// <summary>
    /// Toggling replays the stored tick through UpdateLastTick so prices and events refresh at
    /// once; if no tick has arrived yet, UpdateLastTick returns early and nothing fires.
    /// </summary>
    internal bool IsVWAP
    {
        get => _isVWAP;
        set
        {
            _isVWAP = value;
            UpdateLastTick(_lastTick);
        }
    }

    /// <summary>
    /// Ask minus Bid scaled by 10^_spreadDigits; for example, with 5 digits, ask 1.10012 and bid
    /// 1.10000 give 0.00012 × 100000 = 12. Because it uses Bid/Ask, VWAP mode shows the spread
    /// between VWAP prices. Either price being NaN yields "-".
    /// </summary>
    internal string Mt4Spread
    {
        get
        {
            if (double.IsNaN(Ask.OriginalVal) || double.IsNaN(Bid.OriginalVal))
                return "-";

            return ((Ask.OriginalVal - Bid.OriginalVal) * Math.Pow(10, _spreadDigits)).ToString(PriceToStr.SpreadFormat, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    internal string PriceFormat
    {
        get { return Level2Mdl.PriceFormat; }
    }

    /// <summary>
    /// Builds the fixed-point format, so 3 digits becomes "F3". It copies that format into
    /// Level2Mdl and all four PriceToStr objects, which must already exist. Spread digits are kept
    /// equal to price digits.
    /// </summary>
    private int Digits
    {
        get { return _digits; }
        set
        {
            _digits = value;
            Level2Mdl.PriceFormat = "F" + value;
            Level2Mdl.Digits = value;
            _vwapBid._priceFormat = PriceFormat;
            _vwapAsk._priceFormat = PriceFormat;
            _simpleBestBid._priceFormat = PriceFormat;
            _simpleBestAsk._priceFormat = PriceFormat;
            _spreadDigits = value;
        }
    }
    internal bool IsWideSpread
    {
        get { return _isWideSpread; }
        set
        {
            if (_isWideSpread != value)
            {
                _isWideSpread = value;
                if (SpreadLengthChanged != null)
                    SpreadLengthChanged();
            }
        }
    }
    /// <summary>
    /// Lengths below 7 are raised to 7: "1.1000" (6) gives 7 and "12345.67" (8) gives 8. The event
    /// fires only when the clamped value actually changes.
    /// </summary>
    internal int PriceLength
    {
        get { return _priceLength; }
        set
        {
            int len = value < 7 ? 7 : value;

            if (_priceLength != len)
            {
                _priceLength = len;
                if (PriceLengthChanged != null)
                    PriceLengthChanged();
            }
        }
    }
    internal double High => _high;
    internal double Low => _low;
    /// <summary>
    /// Chooses the buy or sell variant in OnLimit, OnStop and OnStopLimit; the event fires on every
    /// assignment, changed or not.
    /// </summary>
    internal bool IsPendingOrderBuy
    {
        get { return _isPendingOrderBuy; }
        set
        {
            _isPendingOrderBuy = value;
            OrderParameterTypeSideChanged?.Invoke();
        }
    }
    internal bool LimitButtonIsEnabled
    {
        get { return _limitButtonIsEnabled; }
        set
        {
            _limitButtonIsEnabled = value;
            if (LimitStopEnabledChanged != null)
                LimitStopEnabledChanged();
        }
    }
    internal bool StopButtonIsEnabled
    {
        get { return _stopButtonIsEnabled; }
        set
        {
            _stopButtonIsEnabled = value;
            if (LimitStopEnabledChanged != null)
                LimitStopEnabledChanged();
        }
    }
    /// <summary>
    /// AccountChanged fires when no previous login is stored, when the current login is null, or
    /// when the login, server or accounting type differs. Re-assigning an account on the same login
    /// and type stays silent. The login snapshot is stored after the comparison, so the next
    /// assignment compares against it; the very first assignment always fires.
    /// </summary>
    internal AccountInfo AccountInfo
    {
        get
        {
            return _acountInfo;
        }
        set
        {
            var oldAccountType = _acountInfo?.AccountingType;
            var newAccountType = value?.AccountingType;

            _acountInfo = value;
            var loginInfo = _controller.GetCurrentLogin();
            if (_loginInfo == null || loginInfo == null || _loginInfo.Login != loginInfo.Login || _loginInfo.ServerName != loginInfo.ServerName || oldAccountType != newAccountType)
                AccountChanged?.Invoke();
            _loginInfo = loginInfo;
        }
    }
    internal bool IsCashAccount => AccountInfo?.AccountingType == AccountingType.Cash;
    internal bool IsGrossAccount => AccountInfo?.AccountingType == AccountingType.Gross;
    public SessionInfo TradeSessionInfo
    {
        get => _tradeSessionInfo;
        set
        {
            if (_tradeSessionInfo != value)
            {
                _tradeSessionInfo = value;
                TradeSessionInfoChanged?.Invoke();
            }
        }
    }
    /// <summary>
    /// The list is set first so ArVolumeChanged handlers see it before VolumeChanged. Volume is
    /// clamped to MaxTradeVolume, which must already hold the current symbol's limit.
    /// </summary>
    public void SetVolumes(decimal[] arVolume, decimal defaultVolumeInLots)
    {
        ArVolume = arVolume;
        Volume = defaultVolumeInLots;
    }

    /// <summary>
    /// The default is applied before the list is assigned, so ArIcebergVolumeChanged handlers
    /// already see the reset value.
    /// </summary>
    public void SetIcebergVolumes(decimal[] arIcebergVolume, bool resetDefaultValue)
    {
        if (resetDefaultValue)
        {
            SetDefaultIcebergVolume();
        }
        ArIcebergVolume = arIcebergVolume;
    }

    public decimal[] ArVolume
    {
        get => _arVolume;
        private set
        {
            _arVolume = value;
            ArVolumeChanged?.Invoke();
        }
    }

    /// <summary>
    /// Only the upper bound is enforced here. For example, with MaxTradeVolume 10, setting 15
    /// stores 10 and the text "10". While MaxTradeVolume is zero, as after ResetSymbolProps, any
    /// positive value becomes 0. An unchanged value returns without an event.
    /// </summary>
    public decimal Volume
    {
        get => _volume;
        set
        {
            if (_volume == value)
                return;

            if (value > this.MaxTradeVolume)
                _volume = this.MaxTradeVolume;
            else
                _volume = value;

            _volumeStr = _volume.ToString(System.Globalization.CultureInfo.InvariantCulture);

            VolumeChanged?.Invoke();
        }
    }
    /// <summary>
    /// The raw text is kept even when it does not parse, so the user's input stays visible. Volume
    /// changes only when GetDecimalByString accepts the text within min, max and step. When it
    /// does, the Volume setter overwrites the text with its invariant form; otherwise Volume and
    /// its event stay untouched.
    /// </summary>
    internal string VolumeStr
    {
        get => _volumeStr;
        set
        {
            if (_volumeStr == value)
                return;

            _volumeStr = value;

            if (ZalraVo.Terminal.Misc.Validators.DecimalByStringRule.GetDecimalByString(value, this.MinTradeVolume, this.MaxTradeVolume, TradeAmountStep, out var newVolumeDecimal, out var newVolumeStr))
                this.Volume = newVolumeDecimal;

        }
    }
    /// <summary>
    /// Hidden and iceberg exclude each other. Turning hidden on clears the iceberg flag through the
    /// field, which avoids the IsIceberg setter, and forces IcebergVolume to 0. Turning it off
    /// while iceberg is off nulls the volume. IcebergVolumeChanged can fire several times for one
    /// change.
    /// </summary>
    internal bool IsHidden
    {
        get => _isHidden;
        set
        {
            if (_isHidden == value) return;

            _isHidden = value;

            if (value)
            {
                _isIceberg = false;
                IcebergVolume = decimal.Zero;
            }

            TrySetIcebergVolumeToEmpty();

            IcebergVolumeChanged?.Invoke();
        }
    }
    private void SetDefaultIcebergVolume()
    {
        if (IsIceberg)
            IcebergVolume = this.MinTradeVolume;
    }
    /// <summary>
    /// The hidden flag is cleared before SetDefaultIcebergVolume runs; otherwise the IcebergVolume
    /// setter would see IsHidden and store 0 instead of MinTradeVolume.
    /// </summary>
    internal bool IsIceberg
    {
        get => _isIceberg;
        set
        {
            if (_isIceberg == value) return;
            _isIceberg = value;

            if (value)
            {
                _isHidden = false;
                SetDefaultIcebergVolume(); ;
            }

            TrySetIcebergVolumeToEmpty();

            IcebergVolumeChanged?.Invoke();
        }
    }
    private void TrySetIcebergVolumeToEmpty()
    {
        if (IsHidden == false && IsIceberg == false)
            IcebergVolume = null;
    }
    public decimal[] ArIcebergVolume
    {
        get => _arIcebergVolume;
        private set
        {
            _arIcebergVolume = value;
            ArIcebergVolumeChanged?.Invoke();
        }
    }
    /// <summary>
    /// Null clears both the value and its text. Otherwise hidden mode forces 0, and all other
    /// values are clamped to [MinTradeVolume, MaxTradeVolume]: with 0.01 and 100, input 0.001
    /// becomes 0.01 and 500 becomes 100. The event fires on every assignment, even an unchanged
    /// one.
    /// </summary>
    internal decimal? IcebergVolume
    {
        get => _icebergVolume;
        set
        {
            if (value == null)
            {
                _icebergVolume = null;
                _icebergVolumeStr = string.Empty;
            }
            else
            {
                if (IsHidden)
                    _icebergVolume = decimal.Zero;

                else if (value < this.MinTradeVolume)
                    _icebergVolume = this.MinTradeVolume;

                else if (value > this.MaxTradeVolume)
                    _icebergVolume = this.MaxTradeVolume;
                else
                    _icebergVolume = value;

                _icebergVolumeStr = _icebergVolume.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            IcebergVolumeChanged?.Invoke();
        }
    }
    /// <summary>
    /// Empty text clears the iceberg volume; text that fails validation is kept as typed while the
    /// numeric value stays as it was.
    /// </summary>
    internal string IcebergVolumeStr
    {
        get => _icebergVolumeStr;
        set
        {
            _icebergVolumeStr = value;
            if (string.IsNullOrEmpty(_icebergVolumeStr))
            {
                IcebergVolume = null;
                return;
            }
            if (ZalraVo.Terminal.Misc.Validators.DecimalByStringRule.GetDecimalByString(value, this.MinTradeVolume, this.MaxTradeVolume, TradeAmountStep, out var newIcebergVolumeDecimal, out var newIcebergVolumeStr))
            {
                IcebergVolume = newIcebergVolumeDecimal;
            }
        }
    }

    public ISlippageControlProfile SlippageControlMdl { get; set; }
    /// <summary>
    /// Switching to the default discards any custom market slippage; only a real change raises
    /// IsDefaultSlippageChanged.
    /// </summary>
    public bool IsDefaultSlippageForMarket
    {
        get => SlippageControlMdl.IsDefaultSlippageForMarket;
        set
        {
            if (SlippageControlMdl.IsDefaultSlippageForMarket != value)
            {
                SlippageControlMdl.IsDefaultSlippageForMarket = value;
                if (value)
                    SlippageControlMdl.SlippageForMarket = null;
                IsDefaultSlippageChanged?.Invoke();
            }
        }
    }
    public bool IsDefaultSlippageForStop
    {
        get => SlippageControlMdl.IsDefaultSlippageForStop;
        set
        {
            if (SlippageControlMdl.IsDefaultSlippageForStop != value)
            {
                SlippageControlMdl.IsDefaultSlippageForStop = value;
                if (value)
                    SlippageControlMdl.SlippageForStop = null;
                IsDefaultSlippageChanged?.Invoke();
            }
        }
    }

    public SymbolsDataStorage GetSymbolsDataStorage()
    {
        return _controller.GetSymbolsDataStorage();
    }

    public decimal MinTradeVolume { get; set; }
    public decimal MaxTradeVolume { get; set; }
    public decimal TradeAmountStep { get; set; }
    public int VolumeStepPrecision { get; set; }

    public OrderType CurrentOrderType
    {
        get => _currentOrderType;
        set
        {
            if (_currentOrderType != value)
            {
                _currentOrderType = value;
                OrderTypeChanged?.Invoke();
            }
        }
    }

    private void ResetAskBid()
    {
        ResetPrice(ref _vwapBid);
        ResetPrice(ref _vwapAsk);
        ResetPrice(ref _simpleBestBid);
        ResetPrice(ref _simpleBestAsk);
    }

    /// <summary>
    /// A null reference gets a new instance; an existing one is reset in place, so its format and
    /// split settings set by Digits and UpdateSymbolProps remain.
    /// </summary>
    private void ResetPrice(ref PriceToStr priceToStr)
    {
        if (priceToStr == null)
            priceToStr = new PriceToStr();
        else
            priceToStr.ResetPrice();
    }

    /// <summary>
    /// Measures the best bid as formatted with the symbol's digits; a NaN bid formats as "NaN",
    /// which PriceLength then raises to 7.
    /// </summary>
    private void CalcPriceLength()
    {
        PriceLength = _simpleBestBid.OriginalVal.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture).Length;
    }
    internal void CalculateVWAP()
    {
        if (IsVWAP)
            CalculateVwapByVolume();
    }

    /// <summary>
    /// Slippage is converted to percent, relative to each side's top-of-book price. The symbol
    /// default is used when the default flag is set or no custom value exists; with no symbol, 0 in
    /// percent is used. If conversion throws, both totals stay 0. CalculateVWAPByArr then walks the
    /// depth for VolumeInMio and reports through the out flags when the depth cannot cover it.
    /// </summary>
    private void CalculateVwapByVolume()
    {
        decimal slippageTotalAsk = 0;
        decimal slippageTotalBid= 0;
        decimal? firstAskPrice = null;
        decimal? firstBidPrice = null;
        if (Level2Mdl.Asks != null && Level2Mdl.Asks.Count > 0) firstAskPrice = Level2Mdl.Asks[0].Price;
        if (Level2Mdl.Bids != null && Level2Mdl.Bids.Count > 0) firstBidPrice = Level2Mdl.Bids[0].Price;

        try
        {
            // Falls back to a fresh profile so a missing SlippageControlMdl takes the
            // default-slippage branch.
            var slippageControl = SlippageControlMdl ?? new SlippageControlProfile();

            if (slippageControl.IsDefaultSlippageForMarket || slippageControl.SlippageForMarket == null)
            {
                slippageTotalAsk = Symbol.ConvertSlippage((decimal)(Symbol?.DefaultSlippage ?? 0), Symbol?.SlippageType ?? SlippageType.InPercent, SlippageType.InPercent, firstAskPrice);
                slippageTotalBid = Symbol.ConvertSlippage((decimal)(Symbol?.DefaultSlippage ?? 0), Symbol?.SlippageType ?? SlippageType.InPercent, SlippageType.InPercent, firstBidPrice);
            }
            else
            {
                slippageTotalAsk = Symbol.ConvertSlippage((decimal)slippageControl.SlippageForMarket.Value, slippageControl.SlippageType, SlippageType.InPercent, firstAskPrice);
                slippageTotalBid = Symbol.ConvertSlippage((decimal)slippageControl.SlippageForMarket.Value, slippageControl.SlippageType, SlippageType.InPercent, firstBidPrice);
            }
        }
        catch
        {
        }
        _vwapAsk.OriginalVal = PriceToStr.CalculateVWAPByArr(VolumeInMio, _digits, Level2Mdl.Asks, true, Symbol.SlippageDiff(slippageTotalAsk), out _isBuyVwapOverload);
        _vwapBid.OriginalVal = PriceToStr.CalculateVWAPByArr(VolumeInMio, _digits, Level2Mdl.Bids, false, Symbol.SlippageDiff(slippageTotalBid), out _isSellVwapOverload);
    }

    private void SetBestAskBid(double bid, double ask)
    {
        PriceToStr.SetSimpleBestAskBid(ref _simpleBestBid, ref BidIsGrowing, bid);
        PriceToStr.SetSimpleBestAskBid(ref _simpleBestAsk, ref AskIsGrowing, ask);
    }

    /// <summary>
    /// Digits runs first so the four prices get the new format. The two-part split follows
    /// IsCashAccount, so AccountInfo should be set beforehand. SymbolChanged is raised once limits,
    /// the slippage profile and the volume precision are in place, but before prices are reset. The
    /// tick passed in is then replayed to refill the prices.
    /// </summary>
    public void UpdateSymbolProps(Symbol symbol, FeedTick lastTick)
    {
        Digits = symbol?.Precision ?? 0;
        var isCash = IsCashAccount;
        _simpleBestBid._splitInTwoParts = isCash;
        _simpleBestAsk._splitInTwoParts = isCash;
        _vwapBid._splitInTwoParts = isCash;
        _vwapAsk._splitInTwoParts = isCash;

        ClearL2();
        Symbol = symbol;
        Level2Mdl.UpdateSymbol(symbol);
        SlippageControlMdl = Config.GetSlippageControlProfile(symbol);
        UpdateMinMaxTradeVolumes(symbol);
        VolumeStepPrecision = symbol?.VolumeStepPrecision() ?? 0;

        SymbolChanged?.Invoke();

        ResetAskBid();
        Level2Mdl.ResetAggregationLevel();
        UpdateLastTick(lastTick);
    }

    /// <summary>
    /// Converts the symbol's limits to lot quantities; with no symbol all three become zero, which
    /// makes the volume setters clamp to 0.
    /// </summary>
    public void UpdateMinMaxTradeVolumes(Symbol symbol)
    {
        MinTradeVolume = symbol?.VolumeToLotQty((decimal)symbol.MinTradeVolume) ?? decimal.Zero;
        MaxTradeVolume = symbol?.VolumeToLotQty((decimal)symbol.MaxTradeVolume) ?? decimal.Zero;
        TradeAmountStep = symbol?.VolumeToLotQty((decimal)symbol.TradeAmountStep) ?? decimal.Zero;
    }

    /// <summary>
    /// Limits are zeroed before ResetIceberg, so any iceberg value set during the reset is clamped
    /// against zero. SymbolChanged and LastTickUpdated fire last so the view blanks out.
    /// </summary>
    public void ResetSymbolProps()
    {
        Symbol = null;
        Digits = 0;
        MinTradeVolume = decimal.Zero;
        MaxTradeVolume = decimal.Zero;
        TradeAmountStep = decimal.Zero;
        VolumeStepPrecision = 0;
        _high = double.NaN;
        _low = double.NaN;
        Level2Mdl.ResetSymbol();
        SlippageControlMdl = new SlippageControlProfile { SlippageType = Config.Instance.Trading.SlippageType };
        ResetIceberg();
        ResetAskBid();
        ClearL2();
        SymbolChanged?.Invoke();
        LastTickUpdated?.Invoke();
    }

    /// <summary>
    /// Setting the empty string goes through IcebergVolumeStr to null IcebergVolume.
    /// </summary>
    private void ResetIceberg()
    {
        IsHidden = false;
        IsIceberg = false;
        IcebergVolumeStr = string.Empty;
        MaxVisibleVolumeChanged?.Invoke();
    }
    public Symbol Symbol
    {
        get => _symbol;
        set => _symbol = value;
    }

    private void ClearL2()
    {
        Level2Mdl.Clear();
    }

    /// <summary>
    /// A null tick is still stored, which blanks what a later IsVWAP toggle replays, but it raises
    /// no events. Depth is updated first so CalculateVWAP works on the new book. Missing best
    /// prices become NaN.
    /// </summary>
    public void UpdateLastTick(FeedTick lastTick)
    {
        _lastTick = lastTick;
        if (lastTick == null)
            return;
        Level2Mdl.UpdateLastTick(lastTick, true);
        var bid = lastTick.BestBidPrice == null ? double.NaN : (double)lastTick.BestBidPrice;

        var ask = lastTick.BestAskPrice == null ? double.NaN : (double)lastTick.BestAskPrice;

        SetBestAskBid(bid, ask);
        CalcPriceLength();
        CalculateVWAP();
        if (LastTickUpdated != null)
            LastTickUpdated();
    }

    public void ResetHighLow()
    {
        _high = double.NaN;
        _low = double.NaN;
    }

    /// <summary>
    /// Running maximum and minimum over bid bars; values that are zero or negative are ignored. For
    /// example, with _high at NaN a bar high of 1.2 sets 1.2, and a later 1.1 leaves it at 1.2.
    /// </summary>
    internal void UpdateHighLowByBar(EasyPairBar lastBar)
    {
        if (lastBar.BidBar == null)
            return;

        if (lastBar.BidBar.High > 0)
        {
            if (double.IsNaN(_high) || lastBar.BidBar.High > _high)
                _high = lastBar.BidBar.High;
        }

        if (lastBar.BidBar.Low > 0)
        {
            if (double.IsNaN(_low) || lastBar.BidBar.Low < _low)
                _low = lastBar.BidBar.Low;
        }
    }

    public void OnSell()
    {
        if (ButtonClick != null)
            ButtonClick(ButtonClickType2.SellButton);
    }
    public void OnBuy()
    {
        if (ButtonClick != null)
            ButtonClick(ButtonClickType2.BuyButton);
    }

    /// <summary>
    /// Maps the pending side to the buy or sell limit button type; OnStop and OnStopLimit below
    /// follow the same pattern.
    /// </summary>
    public void OnLimit()
    {
        if (ButtonClick != null)
        {
            var type = IsPendingOrderBuy ? ButtonClickType2.BuyLimitButton : ButtonClickType2.SellLimitButton;
            ButtonClick(type);
        }
    }

    public void OnStop()
    {
        if (ButtonClick != null)
        {
            var type = IsPendingOrderBuy ? ButtonClickType2.BuyStopButton : ButtonClickType2.SellStopButton;
            ButtonClick(type);
        }
    }

    public void OnStopLimit()
    {
        if (ButtonClick != null)
        {
            var type = IsPendingOrderBuy ? ButtonClickType2.BuyStopLimitButton : ButtonClickType2.SellStopLimitButton;
            ButtonClick(type);
        }
    }

    public void OnPlaceOco()
    {
        PlaceOcoClick?.Invoke();
    }

    public void OnPlaceOta()
    {
        PlaceOtaClick?.Invoke();
    }
    public void OnPlaceLadder()
    {
        PlaceLadderClick?.Invoke();
    }
    public void OnPlaceObd()
    {
        PlaceObdClick?.Invoke();
    }

    /// <summary>
    /// Since NaN never equals NaN, repeated ClearCloseBid calls raise CloseBidUpdated each time.
    /// </summary>
    public double CloseBid
    {
        get => _closeBid;
        set
        {
            if (_closeBid != value)
            {
                _closeBid = value;
                CloseBidUpdated?.Invoke();
            }
        }
    }

    public void UpdateCloseValue(EasyBar closeBar)
    {
        if (closeBar != null)
            CloseBid = closeBar.Close;
    }

    public void ClearCloseBid()
    {
        CloseBid = double.NaN;
    }

    /// <summary>
    /// Percent change of Bid against the close, so it follows VWAP when VWAP mode is on: bid 1.1
    /// and close 1.0 give 10. If either value is NaN or not positive, the comparisons fail and NaN
    /// is returned.
    /// </summary>
    internal double ChangeBid
    {
        get
        {
            if (Bid.OriginalVal > double.Epsilon && CloseBid > double.Epsilon)
                return ((Bid.OriginalVal / CloseBid) - 1) * 100;
            else
                return double.NaN;
        }
    }

    private double AbsChangeBid
    {
        get
        {
            if (Bid.OriginalVal > double.Epsilon && CloseBid > double.Epsilon)
                return Bid.OriginalVal - CloseBid;
            else
                return double.NaN;
        }
    }
    /// <summary>
    /// Formatted with the symbol's price digits; returns an empty string while there is no valid
    /// bid or close.
    /// </summary>
    internal string AbsChangeBidStr
    {
        get
        {
            if (double.IsNaN(AbsChangeBid))
                return string.Empty;

            return AbsChangeBid.ToString(PriceFormat, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    /// <summary>
    /// Rounded to two decimals: 1.234 gives "+1.23%", -0.5 gives "-0.50%", and exactly 0 takes the
    /// negative format to give "0.00%".
    /// </summary>
    internal string ChangeBidPercentageStr
    {
        get
        {
            var cb = ChangeBid;

            if (double.IsNaN(cb))
                return string.Empty;

            return string.Format(cb > 0 ? PositiveChangeBidPercentageFormat : NegativeChangeBidPercentageFormat, cb.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
