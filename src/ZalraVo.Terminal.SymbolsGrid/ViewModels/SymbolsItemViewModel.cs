/*
 * Keeps the live state of one quotes-grid row and exposes it both as raw numbers and as display
 * strings for binding. Feed code pushes data in through the Update methods for ticks, daily bars,
 * close bars and last trades. Each of these stores fields and then raises notifications for every
 * property derived from them, because the string, spread and change properties are computed on
 * read and have no setters. A periodic caller drives CheckIsTickOutdated, which shares a flag with
 * UpdateTick. Reset and the Clear methods return fields to NaN or zero, and the formatters render
 * both as empty cells.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolsGrid.ViewModels
{
    /// <summary>
    /// One row of the quotes grid: the best bid and ask of the last tick, the daily bid and ask
    /// bars, the previous close with the change against it, and the last trade of the symbol's
    /// last-price symbol. A missing price is NaN and shows as an empty cell.
    /// </summary>
    public class SymbolsItemViewModel : Misc.ViewModels.ViewModelBase
    {
        private Symbol _symbol;
        private bool _isVisible;
        /// <summary>
        /// Starts true, so a new row passes the filter until it is told otherwise.
        /// </summary>
        private bool _isFiltered = true;
        private bool _isSymbolInSelectedGroup;
        private SymbolSessionStatus _sessionStatus;
        private bool _isEnableBarGeneration;

        /// <summary>
        /// NaN marks a price not received yet. PriceToString renders it empty, and Spread and
        /// ChangeBid carry it through to their results.
        /// </summary>
        private double _bestBid = double.NaN, _bestAsk = double.NaN;
        /// <summary>
        /// Volumes start at 0, which VolumeToString also renders empty, so a zero volume and a
        /// missing volume look the same.
        /// </summary>
        private double _bestBidVolume, _bestAskVolume;
        private DateTime? _time;
        private string _timeStr = string.Empty;
        // Set by every tick, cleared by CheckIsTickOutdated; a row with no tick between two checks
        // is outdated.
        private bool _tickArrivedSinceCheck;
        /// <summary>
        /// Changed only through SetIsTickOutdated, which raises a notification only on a real
        /// change.
        /// </summary>
        private bool _isTickOutdated;

        private double _openBid = double.NaN, _highBid = double.NaN, _lowBid = double.NaN, _closeBid = double.NaN;
        private double _openAsk = double.NaN, _highAsk = double.NaN, _lowAsk = double.NaN, _closeAsk = double.NaN;

        private OrderSide? _lastSide;
        /// <summary>
        /// Last price and volume use 0 rather than NaN for missing; LastPriceStr maps any price of
        /// 0 or below to NaN before formatting.
        /// </summary>
        private double _lastPrice, _lastVolume;
        private DateTime? _lastTime;
        private string _lastTimeStr = string.Empty;
        private double _highLastPrice = double.NaN, _lowLastPrice = double.NaN;
        private double _dailyVolume;

        public SymbolsItemViewModel(Symbol symbol)
        {
            _symbol = symbol;
        }

        public SymbolsGridViewModel ModelSource { get; set; }

        public Symbol Symbol => _symbol;
        /// <summary>
        /// With no symbol, each of these symbol-backed properties gives null.
        /// </summary>
        public string SymbolName => _symbol?.DisplayName;
        public string UniqueSymbolName => _symbol?.UniqueName;
        public string SymbolDescription => _symbol?.Description;
        public string MarginCurrency => _symbol?.MarginCurrency;
        public string ProfitCurrency => _symbol?.ProfitCurrency;
        public string PriceFormat => _symbol?.PriceFormat;

        /// <summary>
        /// The name of the symbol whose trades give the last-price columns, e.g. "EURUSD_L".
        /// </summary>
        public string LastSymbolName { get; set; }

        public bool IsVisible
        {
            get => _isVisible;
            // The value is written to the Symbol before the equality check, so the symbol's own
            // flag is set on every assignment; the notification fires only when the row's value
            // changes.
            set { if (_symbol != null) _symbol.IsVisible = value; if (_isVisible == value) return; _isVisible = value; RaisePropertyChanged(nameof(IsVisible)); }
        }

        /// <summary>
        /// True while the symbol passes the asset-type filter.
        /// </summary>
        public bool IsFiltered
        {
            get => _isFiltered;
            set { if (_isFiltered == value) return; _isFiltered = value; RaisePropertyChanged(nameof(IsFiltered)); }
        }

        public bool IsSymbolInSelectedGroup
        {
            get => _isSymbolInSelectedGroup;
            set { if (_isSymbolInSelectedGroup == value) return; _isSymbolInSelectedGroup = value; RaisePropertyChanged(nameof(IsSymbolInSelectedGroup)); }
        }

        public SymbolSessionStatus SessionStatus
        {
            get => _sessionStatus;
            set
            {
                if (_sessionStatus == value) return;
                _sessionStatus = value;
                RaisePropertyChanged(nameof(SessionStatus));
                // SessionStatusStr is computed from the status, so it is raised together with it.
                RaisePropertyChanged(nameof(SessionStatusStr));
            }
        }

        /// <summary>
        /// The lookup key is the status's Description text only. Unlike
        /// LocalizationHelper.Localize(Enum), there is no fallback to the enum name when the
        /// Description is missing.
        /// </summary>
        public string SessionStatusStr => LocalizeDictionary.GetLocalizedString("Strings", _sessionStatus.GetAttributeOfType<DescriptionAttribute>()?.Description, null);

        public bool IsEnableBarGeneration
        {
            get => _isEnableBarGeneration;
            set { if (_isEnableBarGeneration == value) return; _isEnableBarGeneration = value; RaisePropertyChanged(nameof(IsEnableBarGeneration)); }
        }

        #region quote
        public double BestBid => _bestBid;
        public double BestAsk => _bestAsk;
        public string BestBidStr => PriceToString(_bestBid);
        public string BestAskStr => PriceToString(_bestAsk);
        public double BestBidVolume => _bestBidVolume;
        public double BestAskVolume => _bestAskVolume;
        public string BestBidVolumeStr => VolumeToString(_bestBidVolume);
        public string BestAskVolumeStr => VolumeToString(_bestAskVolume);

        /// <summary>
        /// Ask minus bid, NaN while either side is missing.
        /// </summary>
        public double Spread => _bestAsk - _bestBid;
        /// <summary>
        /// Formatted with the symbol's price format, so it has as many decimals as the prices.
        /// </summary>
        public string SpreadStr => PriceToString(Spread);

        public DateTime? Time => _time;
        public string TimeStr => _timeStr;
        public bool IsTickOutdated => _isTickOutdated;
        #endregion quote

        #region bars
        public double OpenBid => _openBid;
        public double HighBid => _highBid;
        public double LowBid => _lowBid;
        public double CloseBid => _closeBid;
        public double OpenAsk => _openAsk;
        public double HighAsk => _highAsk;
        public double LowAsk => _lowAsk;
        public double CloseAsk => _closeAsk;

        /// <summary>
        /// Percent change of the best bid against the previous close, e.g. bid 102 and close 100
        /// give 2.0; NaN while either is missing.
        /// </summary>
        public double ChangeBid => _bestBid > 0 && _closeBid > 0 ? (_bestBid / _closeBid - 1) * 100.0 : double.NaN;

        /// <summary>
        /// With ChangeBid 2.0 this gives "+2.00%", with -0.5 it gives "-0.50%", and with 0 it gives
        /// "0.00%" with no sign. Invariant culture keeps the dot as the decimal mark.
        /// </summary>
        public string ChangeBidStr => double.IsNaN(ChangeBid) ? string.Empty : (ChangeBid > 0 ? "+" : string.Empty) + ChangeBid.ToString("F2", CultureInfo.InvariantCulture) + "%";
        #endregion bars

        #region last trade
        public OrderSide? LastSide => _lastSide;
        public double LastPrice => _lastPrice;
        /// <summary>
        /// A price of 0 or below, including the 0 left by Reset, counts as missing and shows as an
        /// empty cell.
        /// </summary>
        public string LastPriceStr => PriceToString(_lastPrice > 0 ? _lastPrice : double.NaN);
        public double LastVolume => _lastVolume;
        public string LastVolumeStr => VolumeToString(_lastVolume);
        public DateTime? LastTime => _lastTime;
        public string LastTimeStr => _lastTimeStr;
        public double HighLastPrice => _highLastPrice;
        public double LowLastPrice => _lowLastPrice;
        public double DailyVolume => _dailyVolume;
        public string DailyVolumeStr => VolumeToString(_dailyVolume);
        #endregion last trade

        /// <summary>
        /// The share of buyers the server last sent for the symbol; null before any.
        /// </summary>
        public double? SentimentBuyers => _symbol?.Sentiment;

        /// <summary>
        /// Read from the global config on each get; a row learns of a settings change only when
        /// UpdateAssetLogosVisibility raises this property.
        /// </summary>
        public bool IsAssetLogosVisible => Config.Instance.MiscellaneousConfig.ShowAssetIcons;
        /// <summary>
        /// Shown when the setting is on for all symbols, or when the symbol itself requires the
        /// second logo.
        /// </summary>
        public bool IsAsset2LogoVisible => Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || (_symbol != null && _symbol.IsAsset2LogoRequired());

        /// <summary>
        /// Symbol rows first, then the change against the close; null without a symbol.
        /// </summary>
        public List<ToolTipRow> SymbolToolTipRows
        {
            get
            {
                // With no symbol there is no tooltip at all, rather than an empty list.
                if (_symbol == null)
                    return null;

                var rows = new List<ToolTipRow>();
                rows.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "symbol", null), RowValue = SymbolName });
                // The description row is left out when the symbol has no description.
                if (!string.IsNullOrEmpty(SymbolDescription))
                    rows.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "description", null), RowValue = SymbolDescription });
                rows.Add(new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "currentSessionStatus", null), RowValue = SessionStatusStr });
                return rows;
            }
        }

        /// <summary>
        /// The quote and daily values of the row, for the heat map's tooltip.
        /// </summary>
        public List<ToolTipRow> SymbolDataToolTipRows => new List<ToolTipRow>()
        {
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "bid", null), RowValue = BestBidStr },
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "ask", null), RowValue = BestAskStr },
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "spread", null), RowValue = SpreadStr },
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "high", null), RowValue = PriceToString(_highBid) },
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "low", null), RowValue = PriceToString(_lowBid) },
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "changeBid", null), RowValue = ChangeBidStr },
            new ToolTipRow() { RowName = LocalizeDictionary.GetLocalizedString("Strings", "lastPrice", null), RowValue = LastPriceStr },
        };

        #region methods
        /// <summary>
        /// Takes the sides the tick carries; a one-sided tick leaves the other side as it was.
        /// The time shows without the date when the tick is from today.
        /// </summary>
        public void UpdateTick(FeedTick tick, string timeFormat, string dateTimeFormat)
        {
            if (tick == null)
                return;

            // A side is taken only when the tick carries it and marks it present; the other side
            // keeps its previous price and volume.
            if (tick.BestBid.HasValue && tick.BestBid.Value.IsValuePresent)
            {
                _bestBid = (double)tick.BestBid.Value.Price;
                _bestBidVolume = tick.BestBid.Value.Volume;
            }
            if (tick.BestAsk.HasValue && tick.BestAsk.Value.IsValuePresent)
            {
                _bestAsk = (double)tick.BestAsk.Value.Price;
                _bestAskVolume = tick.BestAsk.Value.Volume;
            }

            // The time comes from every tick, even one with no present side.
            _time = tick.Time;
            // The tick's date is compared with the local clock's date. A tick from today is
            // formatted with timeFormat, and one from an earlier day with dateTimeFormat.
            _timeStr = tick.Time.ToString(tick.Time.Date == DateTime.Now.Date ? timeFormat : dateTimeFormat);
            // Sets the flag for the next check and clears the outdated mark at once, so a stale
            // row recovers on its first tick without waiting for a check.
            _tickArrivedSinceCheck = true;
            SetIsTickOutdated(false);

            RaisePropertyChanged(nameof(BestBid));
            RaisePropertyChanged(nameof(BestAsk));
            RaisePropertyChanged(nameof(BestBidStr));
            RaisePropertyChanged(nameof(BestAskStr));
            RaisePropertyChanged(nameof(BestBidVolume));
            RaisePropertyChanged(nameof(BestAskVolume));
            RaisePropertyChanged(nameof(BestBidVolumeStr));
            RaisePropertyChanged(nameof(BestAskVolumeStr));
            RaisePropertyChanged(nameof(Spread));
            RaisePropertyChanged(nameof(SpreadStr));
            RaisePropertyChanged(nameof(Time));
            RaisePropertyChanged(nameof(TimeStr));
            // The change against the close depends on the best bid, so it must be raised after
            // every tick.
            RaiseChangeBid();
        }

        /// <summary>
        /// Called on every tick-check period: the row is outdated when no tick came since the
        /// previous check.
        /// </summary>
        public void CheckIsTickOutdated()
        {
            // Trace: a tick sets the flag. The next check finds the flag set, leaves the row
            // current and clears the flag. A later check with no tick in between marks the row
            // outdated. A row that never had a tick has no time and is never marked.
            SetIsTickOutdated(!_tickArrivedSinceCheck && _time.HasValue);
            _tickArrivedSinceCheck = false;
        }

        public void UpdateSymbol(Symbol symbol)
        {
            if (symbol == null)
                return;

            // The row's visibility is pushed onto the new Symbol, so the two agree after the swap.
            _symbol = symbol;
            _symbol.IsVisible = _isVisible;
            // An empty name notifies every property at once, since any symbol-backed value may
            // change.
            RaisePropertyChanged(string.Empty);
        }

        public void UpdateBidBarOHL(EasyBar bar)
        {
            if (bar == null)
                return;
            // Only open, high and low are taken here. The close shown is the previous close and
            // arrives separately through UpdateCloseBidValue.
            _openBid = bar.Open;
            _highBid = bar.High;
            _lowBid = bar.Low;
            RaiseBidOHL();
        }

        public void UpdateAskBarOHL(EasyBar bar)
        {
            if (bar == null)
                return;
            _openAsk = bar.Open;
            _highAsk = bar.High;
            _lowAsk = bar.Low;
            RaiseAskOHL();
        }

        public void ClearBarOHL()
        {
            // Close values stay; ClearBarCloseValues clears those.
            _openBid = _highBid = _lowBid = double.NaN;
            _openAsk = _highAsk = _lowAsk = double.NaN;
            RaiseBidOHL();
            RaiseAskOHL();
        }

        /// <summary>
        /// A null bar keeps the previous close.
        /// </summary>
        public void UpdateCloseBidValue(EasyBar closeBar)
        {
            if (closeBar == null)
                return;
            _closeBid = closeBar.Close;
            RaisePropertyChanged(nameof(CloseBid));
            // The change against the close depends on the close, so it is recomputed.
            RaiseChangeBid();
        }

        public void UpdateCloseAskValue(EasyBar closeBar)
        {
            if (closeBar == null)
                return;
            _closeAsk = closeBar.Close;
            // No change property uses the ask close, so only CloseAsk is raised.
            RaisePropertyChanged(nameof(CloseAsk));
        }

        public void ClearBarCloseValues()
        {
            _closeBid = _closeAsk = double.NaN;
            RaisePropertyChanged(nameof(CloseBid));
            RaisePropertyChanged(nameof(CloseAsk));
            RaiseChangeBid();
        }

        /// <summary>
        /// The daily bar of the last-price symbol: its bid bar carries the trades.
        /// </summary>
        public void UpdateDailyTradesVolume(EasyPairBar pairBar)
        {
            // Prefers the bid bar and falls back to the ask bar. A null pair or a pair with no
            // bars sets the volume to 0, which shows empty. This differs from
            // UpdateLastPriceHighLow, which keeps the old values.
            var bar = pairBar?.BidBar ?? pairBar?.AskBar;
            _dailyVolume = bar?.TradeVolume ?? 0;
            RaisePropertyChanged(nameof(DailyVolume));
            RaisePropertyChanged(nameof(DailyVolumeStr));
        }

        public void ResetDailyTradesVolume()
        {
            _dailyVolume = 0;
            RaisePropertyChanged(nameof(DailyVolume));
            RaisePropertyChanged(nameof(DailyVolumeStr));
        }

        public void UpdateLastPriceHighLow(EasyPairBar pairBar)
        {
            // Same bid-then-ask fallback; with no bar the previous high and low stay.
            var bar = pairBar?.BidBar ?? pairBar?.AskBar;
            if (bar == null)
                return;
            _highLastPrice = bar.High;
            _lowLastPrice = bar.Low;
            RaisePropertyChanged(nameof(HighLastPrice));
            RaisePropertyChanged(nameof(LowLastPrice));
        }

        public void ClearLastPriceHighLow()
        {
            _highLastPrice = _lowLastPrice = double.NaN;
            RaisePropertyChanged(nameof(HighLastPrice));
            RaisePropertyChanged(nameof(LowLastPrice));
        }

        /// <summary>
        /// Stored as given with no checks; the caller formats the time, and a null text becomes
        /// empty.
        /// </summary>
        public void UpdateLastSymbolInfo(OrderSide? side, double price, double volume, DateTime? time, string timeStr)
        {
            _lastSide = side;
            _lastPrice = price;
            _lastVolume = volume;
            _lastTime = time;
            _lastTimeStr = timeStr ?? string.Empty;
            RaisePropertyChanged(nameof(LastSide));
            RaisePropertyChanged(nameof(LastPrice));
            RaisePropertyChanged(nameof(LastPriceStr));
            RaisePropertyChanged(nameof(LastVolume));
            RaisePropertyChanged(nameof(LastVolumeStr));
            RaisePropertyChanged(nameof(LastTime));
            RaisePropertyChanged(nameof(LastTimeStr));
        }

        /// <summary>
        /// Sentiment is read from the Symbol on each get, so only the notification is needed.
        /// </summary>
        public void UpdateSentiments() => RaisePropertyChanged(nameof(SentimentBuyers));

        /// <summary>
        /// Values are unchanged; raising the currency properties only makes bindings on them read
        /// them again.
        /// </summary>
        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
        }

        public void UpdateAssetLogosVisibility() => RaisePropertyChanged(nameof(IsAssetLogosVisible));

        public void UpdateAsset2LogoVisibility() => RaisePropertyChanged(nameof(IsAsset2LogoVisible));

        public void UpdateSymbolToolTip() => RaisePropertyChanged(nameof(SymbolToolTipRows));

        /// <summary>
        /// After a language change: the texts built from the string resources.
        /// </summary>
        public void UpdateTitlesFromResources()
        {
            // These three build their texts through LocalizeDictionary at read time, so raising
            // them is enough to show the new language.
            RaisePropertyChanged(nameof(SessionStatusStr));
            RaisePropertyChanged(nameof(SymbolToolTipRows));
            RaisePropertyChanged(nameof(SymbolDataToolTipRows));
        }

        public void UpdateVolumeFields()
        {
            // The volume strings are computed on read, so raising them makes bindings format them
            // again.
            RaisePropertyChanged(nameof(BestBidVolumeStr));
            RaisePropertyChanged(nameof(BestAskVolumeStr));
            RaisePropertyChanged(nameof(LastVolumeStr));
            RaisePropertyChanged(nameof(DailyVolumeStr));
        }

        /// <summary>
        /// Drops the quote, bar and last-trade values, as after a disconnect.
        /// </summary>
        public void Reset()
        {
            // Only market data is cleared. Visibility, filter, group, session status, symbol and
            // last-price symbol name stay as they are.
            _bestBid = _bestAsk = double.NaN;
            _bestBidVolume = _bestAskVolume = 0;
            _time = null;
            _timeStr = string.Empty;
            _tickArrivedSinceCheck = false;
            // Set directly rather than through SetIsTickOutdated; the notify-all at the end covers
            // it.
            _isTickOutdated = false;
            _openBid = _highBid = _lowBid = _closeBid = double.NaN;
            _openAsk = _highAsk = _lowAsk = _closeAsk = double.NaN;
            _lastSide = null;
            _lastPrice = _lastVolume = 0;
            _lastTime = null;
            _lastTimeStr = string.Empty;
            _highLastPrice = _lowLastPrice = double.NaN;
            _dailyVolume = 0;
            // An empty name notifies every property, which covers all the derived strings cleared
            // above.
            RaisePropertyChanged(string.Empty);
        }

        private void SetIsTickOutdated(bool value)
        {
            // Skips the notification when nothing changes, since this runs on every tick.
            if (_isTickOutdated == value)
                return;
            _isTickOutdated = value;
            RaisePropertyChanged(nameof(IsTickOutdated));
        }

        private void RaiseChangeBid()
        {
            RaisePropertyChanged(nameof(ChangeBid));
            RaisePropertyChanged(nameof(ChangeBidStr));
        }

        private void RaiseBidOHL()
        {
            RaisePropertyChanged(nameof(OpenBid));
            RaisePropertyChanged(nameof(HighBid));
            RaisePropertyChanged(nameof(LowBid));
        }

        private void RaiseAskOHL()
        {
            RaisePropertyChanged(nameof(OpenAsk));
            RaisePropertyChanged(nameof(HighAsk));
            RaisePropertyChanged(nameof(LowAsk));
        }

        /// <summary>
        /// With no symbol, PriceFormat is null, and double.ToString then uses the general format.
        /// </summary>
        private string PriceToString(double value) => double.IsNaN(value) ? string.Empty : value.ToString(PriceFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// Zero and negative volumes show empty. Positive volumes have no fixed format: 1.5 gives
        /// "1.5" and 1000 gives "1000".
        /// </summary>
        private string VolumeToString(double value) => value > 0 ? value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        #endregion methods
    }
}
