using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// Wraps one fund ownership report for display and for copying a row as tab-separated text.
    /// </summary>
    public class FundOwnershipViewModel : ViewModelBase<FundOwnership>, IClipboardSupportable
    {
        public FundOwnershipViewModel(FundOwnership model)
            : base(model)
        {
        }

        public Symbol Symbol => Model.Symbol;

        public DateTime Date => Model.Date;

        public string DateAsString => Date.ToString(TimeCommon.DateOutputFormat);

        public DateTime? ReportDate => Model.ReportDate;

        public string ReportDateAsString => ReportDate == null ? string.Empty : ReportDate.Value.ToString(TimeCommon.DateOutputFormat);

        public double? AdjHolding => Model.AdjHolding;

        public double? AdjMv => Model.AdjMv;

        public string EntityProperName => Model.EntityProperName;

        public double? ReportedHolding => Model.ReportedHolding;

        public double? ReportedMv => Model.ReportedMv;

        public string Id => Model.Id;

        /// <summary>
        /// Columns in the order of the panel's copy heading: date, adjusted holding, adjusted market
        /// value, entity name, reported holding, reported market value, report date.
        /// </summary>
        public string ToClipboardString()
        {
            var output = new StringBuilder();
            output.AppendFormat("{0}", DateAsString);
            output.AppendFormat("\t{0}", AdjHolding);
            output.AppendFormat("\t{0}", AdjMv);
            output.AppendFormat("\t{0}", EntityProperName);
            output.AppendFormat("\t{0}", ReportedHolding);
            output.AppendFormat("\t{0}", ReportedMv);
            output.AppendFormat("\t{0}", ReportDateAsString);

            return output.ToString();
        }
    }
}
