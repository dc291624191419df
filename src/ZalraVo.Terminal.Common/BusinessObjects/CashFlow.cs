/*
 * Holds one cash-flow statement for a symbol, keyed by Symbol, Period and ReportDate. Every line
 * item is a nullable long, so an unreported figure stays null rather than becoming zero. Equals
 * and Clone each go through the full property list by hand, so a property added to the class has
 * to be added to both.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class CashFlow : IEquatable<CashFlow>, ICloneable
    {
        public Symbol Symbol { get; set; }
        public string Period { get; set; }
        public DateTime ReportDate { get; set; }

        public long? NetIncome { get; set; }
        public long? Depreciation { get; set; }
        public long? ChangesInReceivables { get; set; }
        public long? ChangesInInventories { get; set; }
        public long? CashChange { get; set; }
        public long? CashFlowField { get; set; }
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

        /// <summary>
        /// Compares every property with ==. For the nullable fields, two nulls are equal but null
        /// against any number is not, so NetIncome null against 0 makes the whole result false.
        /// Symbol is compared with its own type's == operator. A null argument returns false.
        /// </summary>
        public bool Equals(CashFlow other)
        {
            if (other != null)
                if (Symbol == other.Symbol && Period == other.Period && ReportDate == other.ReportDate)
                    if (NetIncome == other.NetIncome && Depreciation == other.Depreciation && ChangesInReceivables == other.ChangesInReceivables && ChangesInInventories == other.ChangesInInventories &&
                        CashChange == other.CashChange && CashFlowField == other.CashFlowField && CapitalExpenditures == other.CapitalExpenditures && Investments == other.Investments &&
                        InvestingActivityOther == other.InvestingActivityOther && TotalInvestingCashFlows == other.TotalInvestingCashFlows && DividendsPaid == other.DividendsPaid && NetBorrowings == other.NetBorrowings &&
                        OtherFinancingCashFlows == other.OtherFinancingCashFlows && CashFlowFinancing == other.CashFlowFinancing && ExchangeRateEffect == other.ExchangeRateEffect && Id == other.Id)
                        return true;

            return false;
        }

        /// <summary>
        /// Builds a new instance and assigns each property from this one. Symbol is handed over as
        /// the same reference with no Clone call. The other properties are value types or immutable
        /// strings.
        /// </summary>
        public object Clone()
        {
            return new CashFlow()
            {
                Symbol = Symbol,
                Period = Period,
                ReportDate = ReportDate,
                NetIncome = NetIncome,
                Depreciation = Depreciation,
                ChangesInReceivables = ChangesInReceivables,
                ChangesInInventories = ChangesInInventories,
                CashChange = CashChange,
                CashFlowField = CashFlowField,
                CapitalExpenditures = CapitalExpenditures,
                Investments = Investments,
                InvestingActivityOther = InvestingActivityOther,
                TotalInvestingCashFlows = TotalInvestingCashFlows,
                DividendsPaid = DividendsPaid,
                NetBorrowings = NetBorrowings,
                OtherFinancingCashFlows = OtherFinancingCashFlows,
                CashFlowFinancing = CashFlowFinancing,
                ExchangeRateEffect = ExchangeRateEffect,
                Id = Id
            };
        }
    }
}
