/*
 * Wraps an UpcomingEarning model for display. It flattens the linked symbol, the model's own name,
 * region and currency, and the report date into read-only properties. ToClipboardString joins five
 * of those values into one tab-separated line.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class UpcomingEarningViewModel : ViewModelBase<UpcomingEarning>, IClipboardSupportable
    {
        public UpcomingEarningViewModel(UpcomingEarning model) : base(model) { }

        public Symbol Symbol => Model.Symbol;
        /// <summary>
        /// The null-conditional operator makes a missing Symbol give null here. IsSymbolExist then
        /// reports false, which is also what an empty display name gives.
        /// </summary>
        public string SymbolDisplayName => Model.Symbol?.DisplayName;
        public string SymbolMarginCurrency => Model.Symbol?.MarginCurrency;
        public string SymbolProfitCurrency => Model.Symbol?.ProfitCurrency;
        public bool IsSymbolExist => !string.IsNullOrEmpty(SymbolDisplayName);

        /// <summary>
        /// These come from the model's own fields rather than from Symbol, so they still have
        /// values when no Symbol is linked.
        /// </summary>
        public string SymbolFdsName => Model.Name;
        public string SymbolFdsRegion => Model.SymbolRegion;
        public string SymbolFdsCurrency => Model.SymbolCurrency.Name;
        public bool IsSymbolFdsCurrencyExist => !string.IsNullOrEmpty(Model.SymbolCurrency.Name);

        public DateTime? ReportDate => Model.ReportDate;
        /// <summary>
        /// A null ReportDate gives a null string, not an empty date. The text uses the shared
        /// TimeCommon.DateOutputFormat.
        /// </summary>
        public string ReportDateAsString => ReportDate?.ToString(TimeCommon.DateOutputFormat);
        public string Id => Model.Id;

        /// <summary>
        /// Writes date, display name, name, region and currency in that order, separated by tabs,
        /// with no trailing tab. Null parts add nothing to the text, but their tabs remain, so the
        /// columns stay aligned when pasted. For example, a row with no Symbol produces
        /// "date\t\tname\tregion\tcurrency".
        /// </summary>
        public string ToClipboardString()
        {
            var builder = new StringBuilder();

            builder.Append(ReportDateAsString);
            builder.Append("\t");

            builder.Append(SymbolDisplayName);
            builder.Append("\t");

            builder.Append(SymbolFdsName);
            builder.Append("\t");

            builder.Append(SymbolFdsRegion);
            builder.Append("\t");

            builder.Append(SymbolFdsCurrency);

            return builder.ToString();
        }
    }
}
