using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// Wraps one insider roster entry for display and for copying a row as tab-separated text.
    /// </summary>
    public class InsiderRosterViewModel : ViewModelBase<InsiderRoster>, IClipboardSupportable
    {
        public InsiderRosterViewModel(InsiderRoster model)
            : base(model)
        {
        }

        public Symbol Symbol => Model.Symbol;

        public DateTime? ReportDate => Model.ReportDate;

        public string ReportDateAsString => ReportDate == null ? string.Empty : ReportDate.Value.ToString(TimeCommon.DateOutputFormat);

        public string EntityName => Model.EntityName;

        public long Position => Model.Position;

        public string Id => Model.Id;

        /// <summary>
        /// Report date, entity name and position, tab-separated.
        /// </summary>
        public string ToClipboardString()
        {
            var output = new StringBuilder();
            output.AppendFormat("{0}", ReportDateAsString);
            output.AppendFormat("\t{0}", EntityName);
            output.AppendFormat("\t{0}", Position);

            return output.ToString();
        }
    }
}
