/*
 * Presents account totals from an AccountState as a summary row implementing the same
 * IAssetInfoViewModel and clipboard contracts as AssetViewModel. UpdateFromModel copies the
 * balance figures into base-class properties, and every property change re-raises the summary
 * strings built from them. The chart-related properties are plain fields that raise no
 * notifications.
 */
using System;
using System.Xml.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Assets.Interfaces;

namespace ZalraVo.Terminal.Assets.ViewModels
{
    public class SummaryAssetViewModel : AccountStateViewModel, IAssetInfoViewModel, IClipboardSupportable
    {
        /// <summary>
        /// Chart fields default to empty strings and zero, except volume, which starts at NaN.
        /// </summary>
        private double _maxDepositCurrencyAbs;
        private double _depositCurrencyAbs;
        private bool _depositCurrencyIsPositive;
        private string _currency = string.Empty;
        private double _volume = double.NaN;
        private string _rateAsString = string.Empty;
        private string _depositCurrencyAsString = string.Empty;

        public SummaryAssetViewModel(AccountState model)
            : base(model)
        {
            // Subscribes to its own PropertyChanged so every change also refreshes the summary
            // strings.
            this.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Unsubscribing first keeps the three raises below from re-entering this handler,
            // which would otherwise recurse without end; the handler is attached again afterwards.
            this.PropertyChanged -= OnPropertyChanged;
            this.RaisePropertyChanged("SummaryAsString");
            this.RaisePropertyChanged("AutoHideTradeCaption");
            this.RaisePropertyChanged("VolumeAsString");
            this.PropertyChanged += OnPropertyChanged;
        }

        #region IClipboardSupportable

        /// <summary>
        /// Returns the same text the base class exposes as SummaryAsString.
        /// </summary>
        public string ToClipboardString()
        {
            return SummaryAsString;
        }

        #endregion

        public void UpdateFromModel(AccountState model)
        {
            if (model is null)
                throw new ArgumentNullException("model");
            // Each assignment goes through the base-class setters, so the self-subscribed handler
            // re-raises the summary strings for every one that raises PropertyChanged.
            this.Balance = model.Balance;
            this.Equity = model.Equity;
            this.Margin = model.Margin;
            this.FreeMargin = model.FreeMargin;
            this.MarginLevel = model.MarginLevel;
            this.Commission = model.Commission;
            this.Rebate = model.Rebate;
            this.Swap = model.Swap;
            this.Profit = model.Profit;
            this.DepoCurrencyPrecision = model.DepoCurrencyPrecision;
            this.DepoCurrencyName = model.DepoCurrencyName;
        }

        #region Свойства для графиков

        /// <summary>
        /// These setters only store the value; no notification and no summary refresh follow a
        /// change.
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public double Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        /// <summary>
        /// Delegates to SummaryAllInOne; it is re-raised under "VolumeAsString" on every property
        /// change.
        /// </summary>
        public string VolumeAsString => SummaryAllInOne;

        public string RateAsString
        {
            get { return _rateAsString; }
            set { _rateAsString = value; }
        }

        public string DepositCurrencyAsString
        {
            get { return _depositCurrencyAsString; }
            set { _depositCurrencyAsString = value; }
        }

        public double MaxDepositCurrencyAbs
        {
            get { return _maxDepositCurrencyAbs; }
            set { _maxDepositCurrencyAbs = value; }
        }

        public double DepositCurrencyAbs
        {
            get { return _depositCurrencyAbs; }
            set { _depositCurrencyAbs = value; }
        }

        public bool DepositCurrencyIsPositive
        {
            get { return _depositCurrencyIsPositive; }
            set { _depositCurrencyIsPositive = value; }
        }

        #endregion
    }
}
