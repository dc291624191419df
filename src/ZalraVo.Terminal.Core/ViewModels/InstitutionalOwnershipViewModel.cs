/*
 * Wraps one institutional ownership record for display and copying, passing each value straight
 * through from the model. ToClipboardString turns one record into a single tab-separated line, so
 * several copied rows paste as spreadsheet columns.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class InstitutionalOwnershipViewModel : ViewModelBase<InstitutionalOwnership>, IClipboardSupportable
    {
        public InstitutionalOwnershipViewModel(InstitutionalOwnership model)
            : base(model)
        {
        }

        public Symbol Symbol => Model.Symbol;

        public DateTime? ReportDate => Model.ReportDate;

        public string ReportDateAsString => ReportDate == null ? string.Empty : ReportDate.Value.ToString(TimeCommon.DateOutputFormat);

        public double? AdjHolding => Model.AdjHolding;

        public double? AdjMv => Model.AdjMv;

        public string EntityProperName => Model.EntityProperName;

        public double ReportedHolding => Model.ReportedHolding;

        public string Id => Model.Id;

        public string ToClipboardString()
        {
            var output = new StringBuilder();
            // Fields are report date, adjusted holding, adjusted market value, entity name and
            // reported holding, in that order. A null value renders as an empty field but keeps
            // its tab, so the columns stay aligned.
            output.AppendFormat("{0}", ReportDateAsString);
            output.AppendFormat("\t{0}", AdjHolding);
            output.AppendFormat("\t{0}", AdjMv);
            output.AppendFormat("\t{0}", EntityProperName);
            output.AppendFormat("\t{0}", ReportedHolding);

            return output.ToString();
        }
    }
}
