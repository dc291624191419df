/*
 * Holds the data behind one tree-map tile for a symbol. Volume, share of total, trade volume and
 * close bid are kept in arrays with one slot per period, and each slot is read through the owning
 * PulseTreeMapViewModel's PeriodId, so when the owner changes period every property returns that
 * period's values. The text properties pass through to Symbol and fall back to localized text. The
 * owner fills slots with the Update and Clear methods, which take explicit period ids, and then
 * calls the Refresh methods to raise change notifications. ModelSource must be set before any
 * per-period property is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using DevExpress.Mvvm;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PulseTreeMap.ViewModels
{
    public class PulseItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The replacement NumberFormatInfo keeps default patterns and sets only the group
        /// separator and symbol, so "C0" formats 1234567.4 as "$1 234 567" with no decimals.
        /// </summary>
        private static readonly CultureInfo VolumeInUsdCulture = new CultureInfo("en-US") { NumberFormat = new NumberFormatInfo { CurrencyGroupSeparator = " ", CurrencySymbol = "$" } };
        /// <summary>
        /// Same format without a symbol, so 1234567.4 becomes "1 234 567" for tooltip rows whose
        /// name already states the unit.
        /// </summary>
        private static readonly CultureInfo VolumeInUsdWithoutCurrencySymbolCulture = new CultureInfo("en-US") { NumberFormat = new NumberFormatInfo { CurrencyGroupSeparator = " ", CurrencySymbol = "" } };
        private PulseTreeMapViewModel _modelSource;
        /// <summary>
        /// Each array has PeriodCount slots, one per period, indexed by PeriodId or by an explicit
        /// periodId argument.
        /// </summary>
        private readonly double[] _arVolumeInUsd = new double[PulseTreeMapViewModel.PeriodCount];
        private readonly double[] _arVolumeInUsdFromTotal = new double[PulseTreeMapViewModel.PeriodCount];
        private readonly double[] _arTradeVolume = new double[PulseTreeMapViewModel.PeriodCount];
        private readonly double[] _arCloseBid = new double[PulseTreeMapViewModel.PeriodCount];

        public PulseItemViewModel()
        {
            // NaN marks a close bid as unknown, and ChangeBid turns it into NaN so that
            // ChangeBidStr stays empty until a close is supplied.
            Array.Fill(_arCloseBid, double.NaN);
        }

        public PulseTreeMapViewModel ModelSource
        {
            get => _modelSource;
            set => _modelSource = value;
        }

        public Symbol Symbol { get; set; }

        [Description("Use this field only for XAML binding")]
        public string UniqueSymbolName
        {
            get
            {
                return Symbol?.UniqueName;
            }
        }

        [Description("Use this field only for XAML binding")]
        public string Name
        {
            get
            {
                return Symbol?.DisplayName;
            }
        }

        public string LastName { get; set; }

        public string MarginCurrency
        {
            get
            {
                return Symbol?.MarginCurrency;
            }
        }

        public string ProfitCurrency
        {
            get
            {
                return Symbol?.ProfitCurrency;
            }
        }

        public int MarginCurrencyPrecision
        {
            get
            {
                // With no Symbol the precision is 0, so TradeVolumeStr has no fractional digits.
                return Symbol?.MarginCurrencyPrecision ?? 0;
            }
        }

        public string SymbolDescription
        {
            get
            {
                return Symbol?.Description;
            }
        }

        public bool IsShowISIN
        {
            get
            {
                return Symbol?.GetIsShowISIN() ?? false;
            }
        }

        public string SymbolISIN
        {
            get
            {
                return Symbol?.ISIN;
            }
        }

        public string Country
        {
            get
            {
                // Chooses a grouping label: with no profit currency object the tile falls into the
                // localized "others" bucket; a fiat currency gives its code, or code plus
                // description such as "EUR, Euro"; any other currency gives the localized crypto
                // label.
                if (Symbol?.ProfitCurrencyObj == null)
                {
                    return LocalizeDictionary.GetLocalizedString("Strings", "others");
                }
                else
                {
                    if (Symbol.IsProfitCurrencyIsFiat())
                    {
                        if (string.IsNullOrEmpty(Symbol.ProfitCurrencyObj.Description))
                        {
                            return Symbol.ProfitCurrency;
                        }
                        return $"{Symbol.ProfitCurrency}, {Symbol.ProfitCurrencyObj.Description}";
                    }
                    else
                    {
                        return LocalizeDictionary.GetLocalizedString("Strings", "SymbolAssetType_Crypto");
                    }
                }
            }
        }

        public string Exchange
        {
            get
            {
                // A missing symbol or an empty exchange both fall into the shared localized
                // "others" bucket, so such tiles group together.
                if (Symbol == null || string.IsNullOrEmpty(Symbol.CompanyExchange))
                {
                    return LocalizeDictionary.GetLocalizedString("Strings", "others");
                }
                return Symbol.CompanyExchange;
            }
        }

        public string Industry
        {
            get
            {
                if (Symbol == null || string.IsNullOrEmpty(Symbol.CompanyIndustry))
                {
                    return LocalizeDictionary.GetLocalizedString("Strings", "others");
                }
                return Symbol.CompanyIndustry;
            }
        }

        public double VolumeInUsd
        {
            get
            {
                // Indexes through ModelSource, so reading this while ModelSource is null (for
                // example after Reset) throws NullReferenceException.
                return _arVolumeInUsd[ModelSource.PeriodId];
            }
            set
            {
                // Writes only the current period's slot and notifies only VolumeInUsd; the
                // dependent strings and sizes are refreshed by RefreshVolume.
                _arVolumeInUsd[ModelSource.PeriodId] = value;
                RaisePropertyChanged(() => VolumeInUsd);
            }
        }

        public string VolumeInUsdStr
        {
            get
            {
                return VolumeInUsd.ToString("C0", VolumeInUsdCulture);
            }
        }

        public string VolumeInUsdWithoutCurrencySymbolStr
        {
            get
            {
                return VolumeInUsd.ToString("C0", VolumeInUsdWithoutCurrencySymbolCulture);
            }
        }

        public double VolumeInUsdFromTotal
        {
            get
            {
                return _arVolumeInUsdFromTotal[ModelSource.PeriodId];
            }
            set
            {
                // The percent string is notified here, but FontSize and LogoSize wait for
                // RefreshVolume.
                _arVolumeInUsdFromTotal[ModelSource.PeriodId] = value;
                RaisePropertyChanged(() => VolumeInUsdFromTotal);
                RaisePropertyChanged(() => VolumeInUsdFromTotalInPercentStr);
            }
        }

        public string VolumeInUsdFromTotalInPercentStr
        {
            get
            {
                // The stored value is a fraction of the total: 0.1234 gives "12.3%" with F1, and
                // 0.0456 gives "4.56%" with F2. Small shares keep two decimals. The current
                // culture decides the decimal separator.
                var percentage = VolumeInUsdFromTotal * 100;
                var strFormat = percentage >= 10 ? "F1" : "F2";
                return $"{percentage.ToString(strFormat)}% {LocalizeDictionary.GetLocalizedString("Strings", "ofTotal")}";
            }
        }

        public int FontSize
        {
            get
            {
                // The thresholds are strict, so a share of exactly 0.1 gets 11 and exactly 0.05
                // gets 9. LogoSize uses the same cut points.
                if (VolumeInUsdFromTotal > 0.1)
                {
                    return 14;
                }
                else if (VolumeInUsdFromTotal > 0.05)
                {
                    return 11;
                }
                else
                {
                    return 9;
                }
            }
        }

        public double LogoSize
        {
            get
            {
                if (VolumeInUsdFromTotal > 0.1)
                {
                    return 16;
                }
                else if (VolumeInUsdFromTotal > 0.05)
                {
                    return 12;
                }
                else
                {
                    return 8;
                }
            }
        }

        public double TradeVolume
        {
            get
            {
                return _arTradeVolume[ModelSource.PeriodId];
            }
            set
            {
                _arTradeVolume[ModelSource.PeriodId] = value;
                RaisePropertyChanged(() => TradeVolume);
            }
        }

        public string TradeVolumeStr
        {
            get
            {
                // Casts to decimal, applies RoundingTools.Floor and the digits extension at
                // MarginCurrencyPrecision, and formats with the invariant culture so the separator
                // is always a dot.
                return RoundingTools.Floor((decimal)TradeVolume, MarginCurrencyPrecision).ToDecimalDigitsMoreOrEqualDefinedRounded(MarginCurrencyPrecision, true).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public void ClearTradeVolume(int periodId)
        {
            // Any period can be cleared, but a notification is raised only when that period is the
            // one on screen.
            _arTradeVolume[periodId] = default;
            if (ModelSource.PeriodId == periodId)   // update UI
            {
                RaisePropertyChanged(() => TradeVolume);
            }
        }

        public double Rate { get; set; }

        public double CloseBid
        {
            get
            {
                return _arCloseBid[ModelSource.PeriodId];
            }
            set
            {
                // A new close changes ChangeBid, so the change string and the tooltip that shows
                // it are notified.
                _arCloseBid[ModelSource.PeriodId] = value;
                RefreshChangeBid();
            }
        }

        /// <summary>
        /// A null bar leaves the previous value in place. None of these Update or Clear methods
        /// raise notifications, so the caller must refresh afterwards.
        /// </summary>
        public void UpdateCloseBid(EasyBar closeBar, int periodId)
        {
            if (closeBar != null)
            {
                _arCloseBid[periodId] = closeBar.Close;
            }
        }

        public void UpdateCloseBid(double closeBid, int periodId)
        {
            _arCloseBid[periodId] = closeBid;
        }

        public void ClearCloseBid(int periodId)
        {
            _arCloseBid[periodId] = double.NaN;
        }

        public void ClearCloseBidValues()
        {
            for (int i = 0; i < _arCloseBid.Length; i++)
            {
                _arCloseBid[i] = double.NaN;
            }
        }

        public void UpdateBestBid(FeedTick tick)
        {
            // A default tick is ignored, and BestBid keeps its previous value.
            if (tick == default(FeedTick))
            {
                return;
            }

            if (tick.BestBid.HasValue)
            {
                BestBid = (double)tick.BestBidPrice.Value;
            }
            else
            {
                // Without a bid, BestBid becomes NaN, so ChangeBid is NaN and the change string is
                // blank. No notification is raised here.
                BestBid = double.NaN;
            }
        }

        public double BestBid { get; set; }

        public double ChangeBid
        {
            get
            {
                // The result is NaN when there is no bid or when the close is not positive. A NaN
                // close also fails the comparison. With a bid of 105 and a close of 100 the result
                // is 5 (%).
                if (double.IsNaN(BestBid) || !(CloseBid > double.Epsilon))
                {
                    return double.NaN;
                }
                return ((BestBid / CloseBid) - 1) * 100;
            }
        }

        internal void RefreshChangeBid()
        {
            RaisePropertyChanged(() => ChangeBidStr);
            RaisePropertyChanged(() => SymbolToolTipRows);
        }

        public string ChangeBidStr
        {
            get
            {
                if (double.IsNaN(ChangeBid))
                {
                    return string.Empty;
                }
                // Only positive changes get a sign prefix: 5 gives "+5.00%", -2.5 gives "-2.50%",
                // and 0 gives "0.00%".
                if (ChangeBid > 0)
                {
                    return "+" + ChangeBid.ToString("0.00", CultureInfo.InvariantCulture) + "%";
                }
                return ChangeBid.ToString("0.00", CultureInfo.InvariantCulture) + "%";
            }
        }

        public bool IsAsset2LogoVisible
        {
            get
            {
                // The global config flag shows the second logo for every tile; otherwise the
                // symbol decides.
                return Config.Instance.MiscellaneousConfig.ShowStocksAsset2Icons || Symbol.IsAsset2LogoRequired();
            }
        }

        internal void RefreshVolume()
        {
            // turnover, volume, changebid, ofTotal
            RaisePropertyChanged(() => VolumeInUsd);
            // Covers the derived values that the VolumeInUsd and VolumeInUsdFromTotal setters do
            // not notify, so calling this after filling slots updates the whole tile.
            RaisePropertyChanged(() => ChangeBidStr);
            RaisePropertyChanged(() => VolumeInUsdStr);
            RaisePropertyChanged(() => VolumeInUsdFromTotalInPercentStr);
            RaisePropertyChanged(() => FontSize);
            RaisePropertyChanged(() => LogoSize);
        }

        internal void RefreshAssetLogos()
        {
            // base/quote logos
            RaisePropertyChanged(() => ProfitCurrency);
            RaisePropertyChanged(() => MarginCurrency);
        }

        internal void RefreshAsset2LogoVisibility()
        {
            RaisePropertyChanged(() => IsAsset2LogoVisible);
        }

        /// <summary>
        /// Symbol is an auto-property that raises nothing when assigned, so after replacing or
        /// changing it the owner must call this to update the bound text.
        /// </summary>
        internal void RefreshSymbolProperties()
        {
            // symbol name, disp name, descr
            RaisePropertyChanged(() => UniqueSymbolName);
            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => SymbolDescription);
            RaisePropertyChanged(() => IsShowISIN);
            RaisePropertyChanged(() => SymbolISIN);
            RaisePropertyChanged(() => SymbolToolTipRows);
            RaisePropertyChanged(() => IsAsset2LogoVisible);
        }

        internal void RefreshSymbolToolTip()
        {
            RaisePropertyChanged(() => SymbolToolTipRows);
        }

        public void Reset()
        {
            // Only detaches the owner; the per-period arrays keep their values, and per-period
            // getters fail until ModelSource is set again.
            ModelSource = null;
        }

        public List<ToolTipRow> SymbolToolTipRows
        {
            get
            {
                // Stays null when there is no Symbol. With no ModelSource, null account and
                // session info are passed to the base rows.
                List<ToolTipRow> res = null;

                AccountInfo accountInfo = ModelSource?.GetAccountInfo();
                SessionInfo sessionInfo = ModelSource?.GetTradeSessionInfo();

                if (Symbol != null)
                {
                    // The symbol's own rows come first, and four pulse-specific rows follow: bid
                    // change, trade volume in margin currency, volume in the RateToAsset unit, and
                    // share of total.
                    res = Symbol.SymbolToolTipRows(accountInfo, sessionInfo, false, false, false);
                    res.Add(new ToolTipRow()
                    {
                        RowName = LocalizeDictionary.GetLocalizedString("Strings", "changeBid"),
                        RowValue = ChangeBidStr,
                    });
                    res.Add(new ToolTipRow()
                    {
                        RowName = $"{LocalizeDictionary.GetLocalizedString("Strings", "tradeVolume")}, {Symbol.MarginCurrency}",
                        RowValue = TradeVolumeStr,
                    });
                    res.Add(new ToolTipRow()
                    {
                        RowName = $"{LocalizeDictionary.GetLocalizedString("Strings", "tradeVolume")}, {PulseTreeMapViewModel.RateToAsset}",
                        RowValue = VolumeInUsdWithoutCurrencySymbolStr,
                    });
                    res.Add(new ToolTipRow()
                    {
                        RowName = $"% {LocalizeDictionary.GetLocalizedString("Strings", "ofTotal")}",
                        RowValue = $"{(VolumeInUsdFromTotal * 100).ToString("F2")}%",
                    });
                }
                return res;
            }
        }
    }
}
