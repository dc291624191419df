/*
 * Wraps a RecentEarning model for binding as read-only pass-through properties plus formatted
 * string forms, and renders one earnings row as tab-separated clipboard text. Nothing is cached:
 * each getter reads Model on every call, so bindings and the clipboard text reflect the model's
 * current values. The date and percent strings serve both display and ToClipboardString.
 */
using System;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class RecentEarningViewModel : ViewModelBase<RecentEarning>, IClipboardSupportable
    {
        public RecentEarningViewModel(RecentEarning model)
            : base(model)
        {
        }

        public Symbol Symbol { get { return Model.Symbol; } }
        public string SymbolDisplayName { get { return Model.Symbol?.DisplayName; } }
        public string SymbolMarginCurrency { get { return Model.Symbol?.MarginCurrency; } }
        public string SymbolProfitCurrency { get { return Model.Symbol?.ProfitCurrency; } }
        /// <summary>
        /// False when Symbol is null, since the null-conditional display name is then null, and
        /// also when the display name is empty.
        /// </summary>
        public bool IsSymbolExist { get { return !String.IsNullOrEmpty(SymbolDisplayName); } }

        public string Period { get { return Model.Period; } }
        public double? ActualEps { get { return Model.ActualEps; } }
        public double? ConsensusEps { get { return Model.ConsensusEps; } }
        public string AnnounceTime { get { return Model.AnnounceTime; } }
        public long? NumberOfEstimates { get { return Model.NumberOfEstimates; } }
        public double? EpsSurpriseDollar { get { return Model.EpsSurpriseDollar; } }

        public DateTime? EpsReportDate { get { return Model.EpsReportDate; } }
        public string EpsReportDateAsString { get { return EpsReportDate?.ToString(TimeCommon.DateOutputFormat); } }

        public string FiscalPeriod { get { return Model.FiscalPeriod; } }
        public DateTime? FiscalEndDate { get { return Model.FiscalEndDate; } }
        public string FiscalEndDateAsString { get { return FiscalEndDate?.ToString(TimeCommon.DateOutputFormat); } }

        public double? YearAgo { get { return Model.YearAgo; } }
        public double? YearAgoChangePercent { get { return Model.YearAgoChangePercent; } }
        /// <summary>
        /// The value is a fraction scaled by 100 with current-culture formatting, so 0.125 becomes
        /// "12.5%"; null yields an empty string rather than a bare "%".
        /// </summary>
        public string YearAgoChangePercentAsString { get { return YearAgoChangePercent != null ? $"{YearAgoChangePercent * 100}%" : String.Empty; } }

        public string Id { get { return Model.Id; } }

        /// <summary>
        /// Emits twelve fields in fixed column order, separated by tabs with no trailing tab or
        /// newline. AppendFormat writes a null value such as a missing ActualEps as an empty field,
        /// so the column count stays constant.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder st = new StringBuilder();

            st.AppendFormat("{0}", EpsReportDateAsString);
            st.AppendFormat("\t{0}", SymbolDisplayName);
            st.AppendFormat("\t{0}", Period);
            st.AppendFormat("\t{0}", ActualEps);
            st.AppendFormat("\t{0}", ConsensusEps);
            st.AppendFormat("\t{0}", AnnounceTime);
            st.AppendFormat("\t{0}", NumberOfEstimates);
            st.AppendFormat("\t{0}", EpsSurpriseDollar);
            st.AppendFormat("\t{0}", FiscalPeriod);
            st.AppendFormat("\t{0}", FiscalEndDateAsString);
            st.AppendFormat("\t{0}", YearAgo);
            st.AppendFormat("\t{0}", YearAgoChangePercentAsString);

            return st.ToString();
        }
    }
}
