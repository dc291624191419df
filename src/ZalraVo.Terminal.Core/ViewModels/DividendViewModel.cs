using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Core.Interfaces;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// One dividend: its date, the paying symbol and the rate and fee in the dividend's currency.
    /// </summary>
    public class DividendViewModel : ViewModelBase<Dividend>, IClipboardSupportable
    {
        public DividendViewModel(Dividend model)
            : base(model)
        {
        }

        public DateTime Time => Model.Time;
        public string TimeAsString => Time.ToString(TimeCommon.DateTimeOutputFormat);
        public Symbol Symbol => Model.Symbol;
        public string SymbolName => Model.Symbol?.DisplayName;
        public string Ticker => Model.Symbol?.UniqueName;
        public string Isin => Model.Symbol?.ISIN;
        public string CurrencyName => Model.Currency?.Name;
        public double GrossRate => Model.GrossRate;
        public string GrossRateAsString => FormatAmount(GrossRate);
        public double Fee => Model.Fee;
        public string FeeAsString => FormatAmount(Fee);
        // The dividend carries no tax, so its text is empty, as in the clipboard row.
        public string TaxAsString => string.Empty;

        private string FormatAmount(double value)
        {
            return (value.ToString(Model.Currency?.GetFormat()) + " " + CurrencyName).TrimEnd();
        }

        /// <summary>
        /// The fields in the column order of the dividends grids, tab-separated; the dividend
        /// carries no tax, so that cell stays empty.
        /// </summary>
        public string ToClipboardString()
        {
            var sb = new StringBuilder();
            sb.Append(TimeAsString);
            sb.Append("\t");
            sb.Append(SymbolName);
            sb.Append("\t");
            sb.Append(Ticker);
            sb.Append("\t");
            sb.Append(Isin);
            sb.Append("\t");
            sb.Append(GrossRateAsString);
            sb.Append("\t");
            sb.Append("\t");
            sb.Append(FeeAsString);
            return sb.ToString();
        }

        public override void OnModelChanged(Dividend oldValue, Dividend newValue)
        {
            RaisePropertyChanged(string.Empty);
        }
    }
}
