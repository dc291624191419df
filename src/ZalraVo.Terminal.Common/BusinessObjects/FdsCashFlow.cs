/*
 * Holds one cash flow statement for a symbol and period as settable properties. Each amount is a
 * nullable long, so an absent figure is null rather than 0.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsCashFlow
    {
        public string Symbol { get; set; }
        public string Period { get; set; }
        /// <summary>
        /// ReportDate is not nullable, so an unset instance carries DateTime.MinValue here.
        /// </summary>
        public DateTime ReportDate { get; set; }
        public long? NetIncome { get; set; }
        public long? Depreciation { get; set; }
        public long? ChangesInReceivables { get; set; }
        public long? ChangesInInventories { get; set; }
        public long? CashChange { get; set; }
        public long? CashFlow { get; set; }
        public long? CapitalExpenditures { get; set; }
        public long? Investments { get; set; }
        public long? InvestingActivityOther { get; set; }
        public long? TotalInvestingCashFlows { get; set; }
        public long? DividendsPaid { get; set; }
        public long? NetBorrowings { get; set; }
        public long? OtherFinancingCashFlows { get; set; }
        public long? CashFlowFinancing { get; set; }
        public long? ExchangeRateEffect { get; set; }

        public string Id { get; set; }
    }
}
