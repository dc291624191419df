using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// Wraps one insider's trading summary for display and for copying a row as tab-separated text.
    /// </summary>
    public class InsiderSummaryViewModel : ViewModelBase<InsiderSummary>, IClipboardSupportable
    {
        public InsiderSummaryViewModel(InsiderSummary model)
            : base(model)
        {
        }

        public Symbol Symbol => Model.Symbol;

        public string FullName => Model.FullName;

        public string ReportedTitle => Model.ReportedTitle;

        public double? NetTransacted => Model.NetTransacted;

        public double? TotalBought => Model.TotalBought;

        public double? TotalSold => Model.TotalSold;

        public string Id => Model.Id;

        /// <summary>
        /// Name, title, net transacted, total bought and total sold, tab-separated; a null number
        /// becomes an empty field.
        /// </summary>
        public string ToClipboardString()
        {
            var output = new StringBuilder();
            output.AppendFormat("{0}", FullName);
            output.AppendFormat("\t{0}", ReportedTitle);
            output.AppendFormat("\t{0}", NetTransacted);
            output.AppendFormat("\t{0}", TotalBought);
            output.AppendFormat("\t{0}", TotalSold);

            return output.ToString();
        }
    }
}
