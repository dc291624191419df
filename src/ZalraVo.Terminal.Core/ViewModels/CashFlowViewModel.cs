/*
 * Exposes one cash-flow report for binding through read-only pass-through properties over the
 * model, with no number formatting or change notification of its own. The report date is rendered
 * with TimeCommon.DateOutputFormat. ToClipboardString writes the date, the period and the fifteen
 * figures as one tab-separated row.
 */
using System;
using ZalraVo.Terminal.Common;
using BusObj = ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.Interfaces;
using System.Text;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class CashFlowViewModel : Misc.ViewModels.ViewModelBase<BusObj.CashFlow>, IClipboardSupportable
    {
        #region Constructors

        public CashFlowViewModel(BusObj.CashFlow model) : base(model)
        {
        }

        #endregion

        #region Properties

        public BusObj.Symbol Symbol
        {
            get { return Model.Symbol; }
        }

        public DateTime ReportDate
        {
            get { return Model.ReportDate; }
        }

        /// <summary>
        /// Uses the current culture, since no format provider is passed; this text is the first
        /// clipboard column.
        /// </summary>
        public string ReportDateAsString
        {
            get { return ReportDate.ToString(TimeCommon.DateOutputFormat); }
        }

        public string Period
        {
            get { return Model.Period; }
        }

        public long? NetIncome
        {
            get { return Model.NetIncome; }
        }

        public long? Depreciation
        {
            get { return Model.Depreciation; }
        }

        public long? ChangesInReceivables
        {
            get { return Model.ChangesInReceivables; }
        }

        public long? ChangesInInventories
        {
            get { return Model.ChangesInInventories; }
        }

        public long? CashChange
        {
            get { return Model.CashChange; }
        }

        /// <summary>
        /// Exposed as CashFlow but read from the model's CashFlowField, so bindings and the
        /// clipboard row use this name.
        /// </summary>
        public long? CashFlow
        {
            get { return Model.CashFlowField; }
        }

        public long? CapitalExpenditures
        {
            get { return Model.CapitalExpenditures; }
        }

        public long? Investments
        {
            get { return Model.Investments; }
        }

        public long? InvestingActivityOther
        {
            get { return Model.InvestingActivityOther; }
        }

        public long? TotalInvestingCashFlows
        {
            get { return Model.TotalInvestingCashFlows; }
        }

        public long? DividendsPaid
        {
            get { return Model.DividendsPaid; }
        }

        public long? NetBorrowings
        {
            get { return Model.NetBorrowings; }
        }

        public long? OtherFinancingCashFlows
        {
            get { return Model.OtherFinancingCashFlows; }
        }

        public long? CashFlowFinancing
        {
            get { return Model.CashFlowFinancing; }
        }

        public long? ExchangeRateEffect
        {
            get { return Model.ExchangeRateEffect; }
        }

        /// <summary>
        /// Passed through from the model; it is not included in the clipboard row.
        /// </summary>
        public string Id
        {
            get { return Model.Id; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Column order follows the property order above. A null figure becomes an empty field
        /// between tabs, which keeps all 17 columns aligned when pasted into a spreadsheet.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}", ReportDateAsString);
            sb.AppendFormat("\t{0}", Period);
            sb.AppendFormat("\t{0}", NetIncome);
            sb.AppendFormat("\t{0}", Depreciation);
            sb.AppendFormat("\t{0}", ChangesInReceivables);
            sb.AppendFormat("\t{0}", ChangesInInventories);
            sb.AppendFormat("\t{0}", CashChange);
            sb.AppendFormat("\t{0}", CashFlow);
            sb.AppendFormat("\t{0}", CapitalExpenditures);
            sb.AppendFormat("\t{0}", Investments);
            sb.AppendFormat("\t{0}", InvestingActivityOther);
            sb.AppendFormat("\t{0}", TotalInvestingCashFlows);
            sb.AppendFormat("\t{0}", DividendsPaid);
            sb.AppendFormat("\t{0}", NetBorrowings);
            sb.AppendFormat("\t{0}", OtherFinancingCashFlows);
            sb.AppendFormat("\t{0}", CashFlowFinancing);
            sb.AppendFormat("\t{0}", ExchangeRateEffect);
            return sb.ToString();
        }

        #endregion
    }
}
