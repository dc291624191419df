/*
 * Holds the display state of one symbol's heat-map panel and turns incoming feed data into
 * bindable text and flags. Ticks enter through UpdateTick, which stores the bid, the ask and their
 * average in three PriceToStr holders. It then recomputes the change against the close bid and, in
 * compact mode, trims the ask digits that repeat the bid. Close bars, last-trade data and symbol
 * swaps arrive through the other Update methods, and each raises change notifications for the
 * properties derived from what it touched. Derived properties read live from the symbol and the
 * price holders, so they stay current only if the matching notification is raised after a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.HeatMap.ViewModels
{
    public class SymbolPanelViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced by UpdateSymbol; many properties below read from it on every access instead of
        /// caching its values.
        /// </summary>
        private Symbol _symbol;
        private PriceToStr _ask;
        private PriceToStr _bid;
        private PriceToStr _bidAskAverage;
        /// <summary>
        /// These movement values are passed by reference into PriceToStr.SetSimpleBestAskBid, which
        /// writes the fields directly without going through the property setters, so the Set
        /// methods raise the Dynamic notifications themselves.
        /// </summary>
        private int _bidDynamic, _askDynamic, _bidAskAverageDynamic;
        private bool _isIndicativeAsk, _isIndicativeBid;

        private double _lastPrice, _lastVolume;
        private string _lastTimeStr;
        private OrderSide? _lastSide;

        /// <summary>
        /// Close price the bid is measured against. It is NaN after ClearCloseBid, which turns the
        /// change fields off.
        /// </summary>
        private double _closeBid;

        private double _changeBid;
        private double _absChangeBid;
        private string _changeBidStr;

        /// <summary>
        /// Cached from the symbol only here at construction and in UpdateSymbol, so it follows the
        /// symbol only through those two paths.
        /// </summary>
        private string _volumeFormat;

        private int _panelScale;

        private SymbolSessionStatus _sessionStatus;

        private bool _isCashAccount;
        private bool _isCompactMode;
        private CompactModePrices _compactModePrice;

        /// <summary>
        /// Ask digits shown in compact mode after the prefix shared with the bid is removed. The
        /// first three serve margin accounts and the last two serve cash accounts.
        /// </summary>
        private string _bestAskCompactLeftDigits, _bestAskCompactMiddleDigits, _bestAskCompactRightDigits, _bestAskCashCompactLeftDigits, _bestAskCashCompactRightDigits;
        public bool _isLongPriceString;

        /// <summary>
        /// Each of the three price holders takes the symbol's price format. Their split flag comes
        /// from isCashAccount, the same flag that later decides which compact routine runs.
        /// </summary>
        public SymbolPanelViewModel(Symbol symbol, string lastSymbolName, bool isCashAccount)
        {
            _symbol = symbol;
            _ask = new PriceToStr()
            {
                _priceFormat = symbol.PriceFormat,
            };
            _bid = new PriceToStr()
            {
                _priceFormat = symbol.PriceFormat,
            };
            _bidAskAverage = new PriceToStr()
            {
                _priceFormat = symbol.PriceFormat,
            };
            // IsCashAccount is set through the property so bindings are notified, while the
            // holders' split flags are written directly.
            IsCashAccount = isCashAccount;
            _ask._splitInTwoParts = isCashAccount;
            _bid._splitInTwoParts = isCashAccount;
            _bidAskAverage._splitInTwoParts = isCashAccount;
            _volumeFormat = symbol.VolumeFormat();
            LastSymbolName = lastSymbolName;
        }

        public bool IsCashAccount
        {
            get { return _isCashAccount; }
            set
            {
                _isCashAccount = value;
                OnPropertyChanged(nameof(IsCashAccount));
            }
        }
        public Symbol Symbol => _symbol;
        public string SymbolPriceFormat => _symbol.PriceFormat;
        public string VolumeFormat => _volumeFormat;
        [Description("Use this field only for XAML binding")]
        public string UniqueSymbolName => _symbol.UniqueName;
        [Description("Use this field only for XAML binding")]
        public string SymbolName => _symbol.DisplayName;
        public string MarginCurrency => _symbol.MarginCurrency;
        public string ProfitCurrency => _symbol.ProfitCurrency;
        public bool IsTradeEnabled => _symbol.IsTradeEnabled;
        public TradingMode TradingMode => _symbol.TradingMode;

        internal string LastSymbolName { get; set; }
        public PriceToStr BestBid => _bid;
        public PriceToStr BestAsk => _ask;
        public PriceToStr BidAskAverage => _bidAskAverage;

        /// <summary>
        /// The setter also notifies LastPriceStr, because that string is rebuilt from this value on
        /// every read; the same pattern holds for LastVolume.
        /// </summary>
        public double LastPrice
        {
            get => _lastPrice;
            set
            {
                if (_lastPrice == value) return;
                _lastPrice = value;
                OnPropertyChanged(nameof(LastPrice));
                OnPropertyChanged(nameof(LastPriceStr));
            }
        }
        public double LastVolume
        {
            get => _lastVolume;
            set
            {
                if (_lastVolume == value) return;
                _lastVolume = value;
                OnPropertyChanged(nameof(LastVolume));
                OnPropertyChanged(nameof(LastVolumeStr));
            }
        }
        public OrderSide? LastSide
        {
            get => _lastSide;
            set
            {
                if (_lastSide == value) return;
                _lastSide = value;
                OnPropertyChanged(nameof(LastSide));
            }
        }
        /// <summary>
        /// Setting the close bid recomputes ChangeBid, AbsChangeBid and ChangeBidStr at once. The
        /// equality guard never holds for NaN, so assigning NaN always runs the recomputation.
        /// </summary>
        public double CloseBid
        {
            get => _closeBid;
            set
            {
                if (_closeBid == value) return;
                _closeBid = value;
                OnPropertyChanged(nameof(CloseBid));
                UpdateChangeBid();
            }
        }
        public double ChangeBid
        {
            get => _changeBid;
            set
            {
                if (_changeBid == value) return;
                _changeBid = value;
                OnPropertyChanged(nameof(ChangeBid));
            }
        }
        public double AbsChangeBid
        {
            get => _absChangeBid;
            set
            {
                if (_absChangeBid == value) return;
                _absChangeBid = value;
                OnPropertyChanged(nameof(AbsChangeBid));
            }
        }
        public string ChangeBidStr
        {
            get => _changeBidStr;
            set
            {
                if (_changeBidStr == value) return;
                _changeBidStr = value;
                OnPropertyChanged(nameof(ChangeBidStr));
            }
        }
        public int BidDynamic
        {
            get => _bidDynamic;
            private set
            {
                if (_bidDynamic == value) return;
                _bidDynamic = value;
                OnPropertyChanged(nameof(BidDynamic));
            }
        }
        public int AskDynamic
        {
            get => _askDynamic;
            private set
            {
                if (_askDynamic == value) return;
                _askDynamic = value;
                OnPropertyChanged(nameof(AskDynamic));
            }
        }
        public int BidAskAverageDynamic
        {
            get => _bidAskAverageDynamic;
            private set
            {
                if (_bidAskAverageDynamic == value) return;
                _bidAskAverageDynamic = value;
                OnPropertyChanged(nameof(BidAskAverageDynamic));
            }
        }
        public bool IsIndicativeBid
        {
            get => _isIndicativeBid;
            set
            {
                if (_isIndicativeBid == value) return;
                _isIndicativeBid = value;
                OnPropertyChanged(nameof(IsIndicativeBid));
            }
        }
        public bool IsIndicativeAsk
        {
            get => _isIndicativeAsk;
            set
            {
                if (_isIndicativeAsk == value) return;
                _isIndicativeAsk = value;
                OnPropertyChanged(nameof(IsIndicativeAsk));
            }
        }
        /// <summary>
        /// These read straight from the PriceToStr holders and have no backing fields. Whichever
        /// method changes a holder must raise the matching names itself, as the Set methods and
        /// UpdateSymbol do.
        /// </summary>
        public string BestAskLeftDigits => BestAsk.LeftPart;
        public string BestAskMiddleDigits => BestAsk.MiddlePart;
        public string BestAskRightDigits => BestAsk.RightPart;
        public string BestBidLeftDigits => BestBid.LeftPart;
        public string BestBidMiddleDigits => BestBid.MiddlePart;
        public string BestBidRightDigits => BestBid.RightPart;
        public string BidAskAverageLeftDigits => BidAskAverage.LeftPart;
        public string BidAskAverageMiddleDigits => BidAskAverage.MiddlePart;
        public string BidAskAverageRightDigits => BidAskAverage.RightPart;

        public string LastTimeStr
        {
            get => _lastTimeStr;
            set
            {
                if (_lastTimeStr == value) return;
                _lastTimeStr = value;
                OnPropertyChanged(nameof(LastTimeStr));
            }
        }
        /// <summary>
        /// Values at or below double.Epsilon, including zero, show as empty text. LastVolumeStr
        /// first converts the raw volume through the symbol's VolumeToLotQty and then formats the
        /// result.
        /// </summary>
        public string LastPriceStr => DoubleToStringOrEmpty(_lastPrice, SymbolPriceFormat);
        public string LastVolumeStr => DoubleToStringOrEmpty(_symbol.VolumeToLotQty(_lastVolume), VolumeFormat);

        /// <summary>
        /// Only ScaleCoefficient is notified when the scale changes.
        /// </summary>
        public int PanelScale
        {
            get => _panelScale;
            set
            {
                if (_panelScale != value)
                {
                    _panelScale = value;
                    OnPropertyChanged(nameof(ScaleCoefficient));
                }
            }
        }
        /// <summary>
        /// Each scale step adds a tenth: PanelScale 5 gives 1.5, 0 gives 1.0 and -3 gives 0.7.
        /// </summary>
        public double ScaleCoefficient => 1 + (PanelScale / 10.0);

        public SymbolSessionStatus SessionStatus
        {
            get => _sessionStatus;
            set
            {
                if (_sessionStatus == value) return;
                _sessionStatus = value;
                OnPropertyChanged(nameof(SessionStatus));
            }
        }

        public string SymbolStatusGroupId => _symbol.StatusGroupId;
        public string SymbolDescription => _symbol.Description;
        public bool IsShowISIN => _symbol.GetIsShowISIN();
        public string SymbolISIN => _symbol.ISIN;

        public GetSymbolToolTipRowsHandler GetSymbolToolTipRowsCallBack { get; set; }
        /// <summary>
        /// The callback runs on every read with the symbol's unique name and yields null when no
        /// callback is set. Raising this property's change makes bindings read it again, which is
        /// how UpdateSymbolToolTip and UpdateLanguage refresh it.
        /// </summary>
        public List<ToolTipRow> SymbolToolTipRows => GetSymbolToolTipRowsCallBack?.Invoke(Symbol?.UniqueName);

        public GetSymbolToolTipRowsHandler GetSymbolDataToolTipRowsCallBack { get; set; }
        public List<ToolTipRow> SymbolDataToolTipRows => GetSymbolDataToolTipRowsCallBack?.Invoke(Symbol?.UniqueName);

        /// <summary>
        /// Both flags read the global config on every access. A config change therefore appears
        /// only after UpdateAssetLogosVisibility or UpdateAsset2LogoVisibility raises the
        /// notification.
        /// </summary>
        public bool IsAssetLogosVisible => Config.Instance.MiscellaneousConfig.ShowAssetIcons;
        public bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || _symbol.IsAsset2LogoRequired();

        /// <summary>
        /// Changing the mode does not rebuild the compact ask digits. UpdateCompactAskPrice
        /// recomputes them on the next tick or symbol update.
        /// </summary>
        public bool IsCompactMode
        {
            get => _isCompactMode;
            set
            {
                if (_isCompactMode != value)
                {
                    _isCompactMode = value;
                    OnPropertyChanged(nameof(IsCompactMode));
                }
            }
        }

        /// <summary>
        /// The four IsCompactMode flags are derived from this value, so each of them is notified
        /// when it changes.
        /// </summary>
        public CompactModePrices CompactModePrice
        {
            get { return _compactModePrice; }
            set
            {
                if (_compactModePrice != value)
                {
                    _compactModePrice = value;
                    OnPropertyChanged(nameof(IsCompactModeBidAndAsk));
                    OnPropertyChanged(nameof(IsCompactModeBid));
                    OnPropertyChanged(nameof(IsCompactModeAsk));
                    OnPropertyChanged(nameof(IsCompactModeBidAskAverage));
                }
            }
        }

        public bool IsCompactModeBidAndAsk => CompactModePrice == CompactModePrices.BidAndAsk;
        public bool IsCompactModeBid => CompactModePrice == CompactModePrices.Bid;
        public bool IsCompactModeAsk => CompactModePrice == CompactModePrices.Ask;
        public bool IsCompactModeBidAskAverage => CompactModePrice == CompactModePrices.BidAskAverage;

        /// <summary>
        /// A null symbol is ignored. The existing PriceToStr holders are kept and only receive the
        /// new format and split flag, so the last prices remain until the next tick. After
        /// notifying the symbol-derived properties, the method recomputes the change, the compact
        /// digits and the tooltip against the new symbol.
        /// </summary>
        public void UpdateSymbol(Symbol symbol, bool isCashAccount)
        {
            if (symbol == null)
                return;

            _symbol = symbol;
            _ask._priceFormat = symbol.PriceFormat;
            _bid._priceFormat = symbol.PriceFormat;
            _bidAskAverage._priceFormat = symbol.PriceFormat;
            IsCashAccount = isCashAccount;
            _ask._splitInTwoParts = isCashAccount;
            _bid._splitInTwoParts = isCashAccount;
            _bidAskAverage._splitInTwoParts = isCashAccount;
            _volumeFormat = symbol.VolumeFormat();

            OnPropertyChanged(nameof(SymbolPriceFormat));
            OnPropertyChanged(nameof(VolumeFormat));
            OnPropertyChanged(nameof(UniqueSymbolName));
            OnPropertyChanged(nameof(SymbolName));
            OnPropertyChanged(nameof(MarginCurrency));
            OnPropertyChanged(nameof(ProfitCurrency));
            OnPropertyChanged(nameof(IsTradeEnabled));
            OnPropertyChanged(nameof(TradingMode));
            OnPropertyChanged(nameof(SymbolStatusGroupId));
            OnPropertyChanged(nameof(SymbolDescription));
            OnPropertyChanged(nameof(IsShowISIN));
            OnPropertyChanged(nameof(SymbolISIN));
            OnPropertyChanged(nameof(LastPriceStr));
            OnPropertyChanged(nameof(LastVolumeStr));
            OnPropertyChanged(nameof(BestAskLeftDigits));
            OnPropertyChanged(nameof(BestAskMiddleDigits));
            OnPropertyChanged(nameof(BestAskRightDigits));
            OnPropertyChanged(nameof(BestBidLeftDigits));
            OnPropertyChanged(nameof(BestBidMiddleDigits));
            OnPropertyChanged(nameof(BestBidRightDigits));
            OnPropertyChanged(nameof(IsAsset2LogoVisible));

            UpdateChangeBid();
            UpdateCompactAskPrice();
            UpdateSymbolToolTip();
        }

        /// <summary>
        /// Returns early when the value is unchanged, so a repeated tick leaves the dynamic and the
        /// digits untouched. The holder and its dynamic field are updated in place by reference.
        /// </summary>
        private void SetBestAsk(double ask)
        {
            if (_ask.OriginalVal == ask)
                return;

            PriceToStr.SetSimpleBestAskBid(ref _ask, ref _askDynamic, ask);
            OnPropertyChanged(nameof(BestAskLeftDigits));
            OnPropertyChanged(nameof(BestAskMiddleDigits));
            OnPropertyChanged(nameof(BestAskRightDigits));
            OnPropertyChanged(nameof(AskDynamic));
        }
        /// <summary>
        /// Unlike the ask, a new bid also refreshes the change fields, since ChangeBid is measured
        /// on the bid.
        /// </summary>
        private void SetBestBid(double bid)
        {
            if (_bid.OriginalVal == bid)
                return;

            PriceToStr.SetSimpleBestAskBid(ref _bid, ref _bidDynamic, bid);
            OnPropertyChanged(nameof(BestBidLeftDigits));
            OnPropertyChanged(nameof(BestBidMiddleDigits));
            OnPropertyChanged(nameof(BestBidRightDigits));
            OnPropertyChanged(nameof(BidDynamic));

            UpdateChangeBid();
        }
        /// <summary>
        /// A side that is NaN or at most double.Epsilon counts as missing, and the other side is
        /// used alone. Ask 1.1002 and bid 1.1000 give 1.1001, while ask double.Epsilon (no ask in
        /// the tick) and bid 1.1000 give 1.1000. When both sides are missing, the bid value is
        /// used.
        /// </summary>
        private void SetBidAskAverage(double ask, double bid)
        {
            double priceValue;
            if (double.IsNaN(ask) || ask <= double.Epsilon)
                priceValue = bid;
            else if (double.IsNaN(bid) || bid <= double.Epsilon)
                priceValue = ask;
            else
                priceValue = (ask + bid) / 2;
            if (_bidAskAverage.OriginalVal == priceValue)
                return;
            PriceToStr.SetSimpleBestAskBid(ref _bidAskAverage, ref _bidAskAverageDynamic, priceValue);
            OnPropertyChanged(nameof(BidAskAverageLeftDigits));
            OnPropertyChanged(nameof(BidAskAverageMiddleDigits));
            OnPropertyChanged(nameof(BidAskAverageRightDigits));
            OnPropertyChanged(nameof(BidAskAverageDynamic));
        }
        /// <summary>
        /// Both values need a bid and a close above double.Epsilon; otherwise they become NaN,
        /// which GetChangeBidStr turns into empty text. For bid 102 and close 100, ChangeBid is
        /// (102 / 100 - 1) * 100 = 2 percent and AbsChangeBid is 2.
        /// </summary>
        private void UpdateChangeBid()
        {
            ChangeBid = BestBid.OriginalVal > double.Epsilon && CloseBid > double.Epsilon
                ? (BestBid.OriginalVal / CloseBid - 1) * 100.0
                : double.NaN;
            AbsChangeBid = BestBid.OriginalVal > double.Epsilon && CloseBid > double.Epsilon
                ? BestBid.OriginalVal - CloseBid
                : double.NaN;
            ChangeBidStr = GetChangeBidStr();
        }
        /// <summary>
        /// A plus sign is added only for a positive change, and negative values carry their own
        /// minus sign from formatting. With price format 0.00 and close 100, bid 102 gives +2.00
        /// (+2.00%), bid 99 gives -1.00 (-1.00%) and bid 100 gives 0.00 (0.00%).
        /// </summary>
        private string GetChangeBidStr()
        {
            if (double.IsNaN(ChangeBid))
                return string.Empty;
            if (ChangeBid > 0)
                return "+" + AbsChangeBid.ToString(SymbolPriceFormat, CultureInfo.InvariantCulture) 
                    + " (+" + ChangeBid.ToString("0.00", CultureInfo.InvariantCulture) + "%)"; 
            return AbsChangeBid.ToString(SymbolPriceFormat, CultureInfo.InvariantCulture) 
                + " (" + ChangeBid.ToString("0.00", CultureInfo.InvariantCulture) + "%)"; 
        }
        /// <summary>
        /// Zero and negative values give empty text. A null or empty format falls back to default
        /// formatting in the invariant culture.
        /// </summary>
        internal static string DoubleToStringOrEmpty(double value, string format)
        {
            if (value <= double.Epsilon)
                return string.Empty;
            if (string.IsNullOrEmpty(format))
                return value.ToString(CultureInfo.InvariantCulture);
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing side becomes double.Epsilon, the value that the average and change logic treat
        /// as absent. The bid is set before the ask, and the compact digits are rebuilt only after
        /// both, so the bid-to-ask comparison sees the same tick. The average is computed from the
        /// tick's own values, not from the holders.
        /// </summary>
        public void UpdateTick(FeedTick tick)
        {
            if (tick == null)
                return;
            var bestBid = tick.BestBid.HasValue ? (double)tick.BestBidPrice : double.Epsilon;
            SetBestBid(bestBid);
            var bestAsk = tick.BestAsk.HasValue ? (double)tick.BestAskPrice : double.Epsilon;
            SetBestAsk(bestAsk);
            SetBidAskAverage(bestAsk, bestBid);
            // The indicative flags are replaced on every tick, so a tick that is not indicative
            // clears them.
            IsIndicativeBid = (tick.TickType == TickType.IndicativeBid || tick.TickType == TickType.IndicativeBidAsk);
            IsIndicativeAsk = (tick.TickType == TickType.IndicativeAsk || tick.TickType == TickType.IndicativeBidAsk);
            UpdateCompactAskPrice();
            OnPropertyChanged(nameof(SymbolDataToolTipRows));
        }
        /// <summary>
        /// Each of the four last-trade fields notifies only if its value changed; the data tooltip
        /// is refreshed regardless.
        /// </summary>
        public void UpdateLastSymbolInfo(OrderSide? lastSide, double lastPrice, double lastVolume, string lastTimeStr)
        {
            LastSide = lastSide;
            LastPrice = lastPrice;
            LastVolume = lastVolume;
            LastTimeStr = lastTimeStr;
            OnPropertyChanged(nameof(SymbolDataToolTipRows));
        }
        /// <summary>
        /// A null bar leaves the close bid as it was but still refreshes the data tooltip.
        /// </summary>
        public void UpdateCloseValue(EasyBar closeBar)
        {
            if (closeBar != null)
                CloseBid = closeBar.Close;
            OnPropertyChanged(nameof(SymbolDataToolTipRows));
        }

        /// <summary>
        /// NaN switches the change fields off: UpdateChangeBid finds no close above double.Epsilon,
        /// and ChangeBidStr becomes empty.
        /// </summary>
        public void ClearCloseBid()
        {
            CloseBid = double.NaN;
            OnPropertyChanged(nameof(SymbolDataToolTipRows));
        }

        /// <summary>
        /// A null profile leaves the scale unchanged.
        /// </summary>
        public void UpdateHeatMapPanelSettings(ISymbolProfile smbProfile)
        {
            if (smbProfile != null)
                PanelScale = smbProfile.HeatmapPanelScale;
        }
        /// <summary>
        /// Raises notifications without changing the volume, so the string is rebuilt with the
        /// symbol's current lot conversion and format.
        /// </summary>
        public void UpdateVolume()
        {
            OnPropertyChanged(nameof(LastVolume));
            OnPropertyChanged(nameof(LastVolumeStr));
        }
        public void UpdateAssetLogos()
        {
            OnPropertyChanged(nameof(MarginCurrency));
            OnPropertyChanged(nameof(ProfitCurrency));
        }
        public void UpdateAssetLogosVisibility()
        {
            OnPropertyChanged(nameof(IsAssetLogosVisible));
        }
        public void UpdateAsset2LogoVisibility()
        {
            OnPropertyChanged(nameof(IsAsset2LogoVisible));
        }
        public void UpdateSymbolToolTip()
        {
            OnPropertyChanged(nameof(SymbolToolTipRows));
        }
        public void UpdateLanguage()
        {
            OnPropertyChanged(nameof(SymbolToolTipRows));
            OnPropertyChanged(nameof(SymbolDataToolTipRows));
        }

        /// <summary>
        /// Font location strings made of the fonts folder as a file URI, followed by # and the
        /// family name.
        /// </summary>
        public static string RobotoPath => "file:///" + Config.FontsDirectory + @"\#Roboto Condensed";
        public static string RobotoBoldPath => "file:///" + Config.FontsDirectory + @"\#Roboto Condensed Bold";

        private void OnPropertyChanged(string info)
        {
            RaisePropertyChanged(info);
        }

        /// <summary>
        /// Does nothing outside compact mode, so the compact digit properties keep their last
        /// values. Otherwise the account type picks the routine, matching the split flag given to
        /// the price holders.
        /// </summary>
        internal void UpdateCompactAskPrice()
        {
            if (!IsCompactMode)
                return;
            if (IsCashAccount)
                CashAccountUpdateCompactMode();            
            else
                MarginAccountUpdateCompactMode();            
        }

        /// <summary>
        /// Acts only when both bid and ask are shown; other compact modes leave the cash digit
        /// properties unchanged. The shared prefix is counted on the full price strings and then
        /// cut from the ask's left part.
        /// </summary>
        private void CashAccountUpdateCompactMode()
        {
            if(CompactModePrice == CompactModePrices.BidAndAsk)
            {
                if (string.IsNullOrEmpty(BestAsk.OriginalValToStr))  // If there is no ask value yet we will be waiting for it.
                {
                    BestAskCashCompactLeftDigits = BestAsk.LeftPart;
                    BestAskCashCompactRightDigits = string.Empty;
                }
                else
                {
                    if (string.IsNullOrEmpty(BestBid.OriginalValToStr))
                        BestAskCashCompactLeftDigits = BestAsk.LeftPart;
                    else
                    {
                        // Counts the leading characters that the two strings share; Zip stops at
                        // the shorter one. For strings 1234.56 and 1234.78 the count is 5. If the
                        // count reaches the length of the ask's left part, nothing of that part is
                        // shown; otherwise the part is cut from that index.
                        var compressAmount = BestBid.OriginalValToStr.Zip(BestAsk.OriginalValToStr, (c1, c2) => c1 == c2).TakeWhile(b => b).Count();
                        BestAskCashCompactLeftDigits = (compressAmount <= (BestAsk.LeftPart.Length - 1)) ? BestAsk.LeftPart.Substring(compressAmount) : string.Empty;
                    }
                    BestAskCashCompactRightDigits = BestAsk.RightPart;
                }
                // More than 13 characters across the bid parts and the compact ask parts marks the
                // string as long. For example, 4 + 2 bid characters and 0 + 2 ask characters give
                // 8, so the flag is cleared.
                var charsTotalLength = BestBidLeftDigits.Length + BestBidRightDigits.Length +
                                       BestAskCashCompactLeftDigits.Length + BestAskCashCompactRightDigits.Length;
                IsLongPriceString = charsTotalLength > 13;
            }            
        }

        /// <summary>
        /// Compares bid and ask part by part from the left. Parts fully equal to the bid's are
        /// blanked. At the first part that differs, only the shared prefix is removed, and every
        /// part to its right is shown in full.
        /// </summary>
        private void MarginAccountUpdateCompactMode()
        {
            if (string.IsNullOrEmpty(BestAsk.OriginalValToStr)) // If there is no ask value yet we will be waiting for it.
            {
                BestAskCompactLeftDigits = string.Empty;
                BestAskCompactMiddleDigits = BestAsk.MiddlePart;
                BestAskCompactRightDigits = string.Empty;
            }
            else if (BestBid.LeftPart.Equals(BestAsk.LeftPart)) // Bid price is equal to Ask price for the Left part: 
            {
                BestAskCompactLeftDigits = string.Empty; // Cut Left part
                if (BestBid.MiddlePart.Equals(BestAsk.MiddlePart)) // Cut Middle part
                {
                    BestAskCompactMiddleDigits = string.Empty;
                    if (BestBid.RightPart.Equals(BestAsk.RightPart)) // Cut Right part 
                    {
                        if (BestAsk.RightPart.Length > 0)
                        {
                            // Show the last digit (pipette part) ALWAYS
                            BestAskCompactRightDigits = BestAsk.RightPart.Substring(BestAsk.RightPart.Length - 1);
                        }
                        else
                        {
                            BestAskCompactRightDigits = string.Empty;
                        }
                    }
                    else
                    {
                        // For bid right part 45 and ask right part 47 the shared prefix is 1, so 7
                        // is shown. If the ask part is no longer than the shared prefix, nothing
                        // is shown.
                        int charCompressAmount = 
                            BestBid.RightPart.Zip(BestAsk.RightPart, (c1, c2) => c1 == c2).TakeWhile(b => b).Count();
                        BestAskCompactRightDigits = 
                            (BestAsk.RightPart.Length > 0 && charCompressAmount < BestAsk.RightPart.Length) ? 
                            BestAsk.RightPart.Substring(charCompressAmount) : string.Empty;
                    }
                }
                else
                {
                    // Applies the same prefix cut to the middle part: bid 12 and ask 15 leave 5.
                    // The right part is then shown whole, because the difference starts earlier.
                    var charCompressAmount = 
                        BestBid.MiddlePart.Zip(BestAsk.MiddlePart, (c1, c2) => c1 == c2).TakeWhile(b => b).Count();
                    BestAskCompactMiddleDigits =
                        (BestAsk.MiddlePart.Length > 0 && charCompressAmount < BestAsk.MiddlePart.Length) ? 
                        BestAsk.MiddlePart.Substring(charCompressAmount) : string.Empty;
                    BestAskCompactRightDigits = BestAsk.RightPart;
                }
            }
            else
            {
                // The left parts differ, so only their shared prefix is cut, and the middle and
                // right parts are shown whole. Bid 12 and ask 13 leave 3.
                var charCompressAmount =
                    BestBid.LeftPart.Zip(BestAsk.LeftPart, (c1, c2) => c1 == c2).TakeWhile(b => b).Count();
                BestAskCompactLeftDigits =
                    (BestAsk.LeftPart.Length > 0 && charCompressAmount < BestAsk.LeftPart.Length) ?
                    BestAsk.LeftPart.Substring(charCompressAmount) : string.Empty; 
                BestAskCompactMiddleDigits = BestAsk.MiddlePart;
                BestAskCompactRightDigits = BestAsk.RightPart;                
            }

            // Uses the same 13-character threshold as the cash routine, summed over the three bid
            // parts and the three compact ask parts.
            var totalLength = BestBid.LeftPart.Length + BestBid.MiddlePart.Length + BestBid.RightPart.Length +
                              BestAskCompactLeftDigits.Length + BestAskCompactMiddleDigits.Length +
                              BestAskCompactRightDigits.Length;
            IsLongPriceString = totalLength > 13;            
        }

        /// <summary>
        /// Each compact ask property notifies only on an actual change, so recomputing identical
        /// digits on every tick raises no events.
        /// </summary>
        public string BestAskCompactLeftDigits
        {
            get => _bestAskCompactLeftDigits;
            set
            {
                if (_bestAskCompactLeftDigits != value)
                {
                    _bestAskCompactLeftDigits = value;
                    OnPropertyChanged(nameof(BestAskCompactLeftDigits));
                }
            }
        }

        public string BestAskCompactMiddleDigits
        {
            get => _bestAskCompactMiddleDigits;
            set
            {
                if (_bestAskCompactMiddleDigits != value)
                {
                    _bestAskCompactMiddleDigits = value;
                    OnPropertyChanged(nameof(BestAskCompactMiddleDigits));
                }
            }
        }

        public string BestAskCompactRightDigits
        {
            get => _bestAskCompactRightDigits;
            set
            {
                if (_bestAskCompactRightDigits != value)
                {
                    _bestAskCompactRightDigits = value;
                    OnPropertyChanged(nameof(BestAskCompactRightDigits));
                }
            }
        }

        public string BestAskCashCompactLeftDigits
        {
            get => _bestAskCashCompactLeftDigits;
            set
            {
                if (_bestAskCashCompactLeftDigits != value)
                {
                    _bestAskCashCompactLeftDigits = value;
                    OnPropertyChanged(nameof(BestAskCashCompactLeftDigits));
                }
            }
        }

        public string BestAskCashCompactRightDigits
        {
            get => _bestAskCashCompactRightDigits;
            set
            {
                if (_bestAskCashCompactRightDigits != value)
                {
                    _bestAskCashCompactRightDigits = value;
                    OnPropertyChanged(nameof(BestAskCashCompactRightDigits));
                }
            }
        }

        /// <summary>
        /// Set by both compact routines; it keeps its last value while compact mode is off.
        /// </summary>
        public bool IsLongPriceString
        {
            get => _isLongPriceString;
            set
            {
                if (_isLongPriceString != value)
                {
                    _isLongPriceString = value;
                    OnPropertyChanged(nameof(IsLongPriceString));
                }
            }
        }
    }
}
