/*
 * Wraps one insider transaction record for display, exposing the symbol, insider name, reported
 * title, price, share count, value and effective date as read-only properties that read straight
 * from the model on each access. The effective date is also offered as preformatted text for
 * bindings that need a string.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;
namespace ZalraVo.Terminal.Core.ViewModels
{
    public class InsiderTransactionViewModel : ViewModelBase<InsiderTransaction>, IClipboardSupportable
    {
        public InsiderTransactionViewModel(InsiderTransaction model)
            : base(model)
        {
        }

        public Symbol Symbol
        {
            get => Model.Symbol;
        }

        public string FullName
        {
            get => Model.FullName;
        }

        public string ReportedTitle
        {
            get => Model.ReportedTitle;
        }

        public double? TranPrice
        {
            get => Model.TranPrice;
        }

        public double? TranShares
        {
            get => Model.TranShares;
        }

        public double? TranValue
        {
            get => Model.TranValue;
        }

        public DateTime? EffectiveDate =>
            Model.EffectiveDate;

        /// <summary>
        /// A missing effective date yields an empty string rather than null, so text bindings
        /// always get a string. A present date uses the shared date-only output format.
        /// </summary>
        public string EffectiveDateAsString =>
            EffectiveDate == null ? string.Empty : EffectiveDate.Value.ToString(TimeCommon.DateOutputFormat);

        public string Id => Model.Id;

        public string ToClipboardString()
        {
            var output = new System.Text.StringBuilder();
            return output.ToString();
        }
    }
}
