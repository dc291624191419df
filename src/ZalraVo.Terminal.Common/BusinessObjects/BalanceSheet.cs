/*
 * Financial balance sheet for a symbol and period, with one nullable long per line item so that a
 * missing figure stays distinct from zero. Equals compares every property one by one, and Clone
 * makes a member-wise copy that shares the Symbol reference. Equality comes only through
 * IEquatable: Object.Equals and GetHashCode are not overridden, so hash-based collections and
 * non-generic comparison still go by reference identity.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class BalanceSheet : IEquatable<BalanceSheet>, ICloneable
    {
        /// <summary>
        /// Shared by reference in Clone and compared with ==, which is reference equality unless
        /// the Symbol type overloads that operator.
        /// </summary>
        public Symbol Symbol { get; set; }

        public string Period { get; set; }

        /// <summary>
        /// DateTime equality compares ticks and ignores Kind, so a UTC and a local value with the
        /// same ticks count as equal in Equals.
        /// </summary>
        public DateTime ReportDate { get; set; }

        /// <summary>
        /// Null means the figure is absent; in Equals the lifted == treats two nulls as equal and
        /// null against any number, including 0, as unequal.
        /// </summary>
        public long? CurrentCash { get; set; }

        public long? ShortTermInvestments { get; set; }

        public long? Receivables { get; set; }

        public long? Inventory { get; set; }

        public long? OtherCurrentAssets { get; set; }

        public long? CurrentAssets { get; set; }

        public long? LongTermInvestments { get; set; }

        public long? PropertyPlantEquipment { get; set; }

        public long? Goodwill { get; set; }

        public long? IntangibleAssets { get; set; }

        public long? OtherAssets { get; set; }

        public long? TotalAssets { get; set; }

        public long? AccountsPayable { get; set; }

        public long? CurrentLongTermDebt { get; set; }

        public long? OtherCurrentLiabilities { get; set; }

        public long? TotalCurrentLiabilities { get; set; }

        public long? LongTermDebt { get; set; }

        public long? OtherLiabilities { get; set; }

        public long? MinorityInterest { get; set; }

        public long? TotalLiabilities { get; set; }

        public long? CommonStock { get; set; }

        public long? RetainedEarnings { get; set; }

        public long? TreasuryStock { get; set; }

        public long? CapitalSurplus { get; set; }

        public long? ShareholderEquity { get; set; }

        public long? NetTangibleAssets { get; set; }

        /// <summary>
        /// Part of Equals, so two sheets with identical figures but different ids are not equal.
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// A property added later must appear both here and in Clone, or a clone will no longer
        /// equal its source.
        /// </summary>
        public bool Equals(BalanceSheet other)
        {
            // Example: two sheets alike except Goodwill, 100 against null, fail at that
            // comparison; && stops at the first mismatch, and a null other gives false at once.
            if (other is not null
                && Symbol == other.Symbol
                && Period == other.Period
                && ReportDate == other.ReportDate
                && CurrentCash == other.CurrentCash
                && ShortTermInvestments == other.ShortTermInvestments
                && Receivables == other.Receivables
                && Inventory == other.Inventory
                && OtherCurrentAssets == other.OtherCurrentAssets
                && CurrentAssets == other.CurrentAssets
                && LongTermInvestments == other.LongTermInvestments
                && PropertyPlantEquipment == other.PropertyPlantEquipment
                && Goodwill == other.Goodwill
                && IntangibleAssets == other.IntangibleAssets
                && OtherAssets == other.OtherAssets
                && TotalAssets == other.TotalAssets
                && AccountsPayable == other.AccountsPayable
                && CurrentLongTermDebt == other.CurrentLongTermDebt
                && OtherCurrentLiabilities == other.OtherCurrentLiabilities
                && TotalCurrentLiabilities == other.TotalCurrentLiabilities
                && LongTermDebt == other.LongTermDebt
                && OtherLiabilities == other.OtherLiabilities
                && MinorityInterest == other.MinorityInterest
                && TotalLiabilities == other.TotalLiabilities
                && CommonStock == other.CommonStock
                && RetainedEarnings == other.RetainedEarnings
                && TreasuryStock == other.TreasuryStock
                && CapitalSurplus == other.CapitalSurplus
                && ShareholderEquity == other.ShareholderEquity
                && NetTangibleAssets == other.NetTangibleAssets
                && Id == other.Id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns object as ICloneable requires, so callers cast the result; the figures are value
        /// copies and strings immutable, so only Symbol is shared.
        /// </summary>
        public object Clone()
        {
            return new BalanceSheet
            {
                Symbol = Symbol,
                Period = Period,
                ReportDate = ReportDate,
                CurrentCash = CurrentCash,
                ShortTermInvestments = ShortTermInvestments,
                Receivables = Receivables,
                Inventory = Inventory,
                OtherCurrentAssets = OtherCurrentAssets,
                CurrentAssets = CurrentAssets,
                LongTermInvestments = LongTermInvestments,
                PropertyPlantEquipment = PropertyPlantEquipment,
                Goodwill = Goodwill,
                IntangibleAssets = IntangibleAssets,
                OtherAssets = OtherAssets,
                TotalAssets = TotalAssets,
                AccountsPayable = AccountsPayable,
                CurrentLongTermDebt = CurrentLongTermDebt,
                OtherCurrentLiabilities = OtherCurrentLiabilities,
                TotalCurrentLiabilities = TotalCurrentLiabilities,
                LongTermDebt = LongTermDebt,
                OtherLiabilities = OtherLiabilities,
                MinorityInterest = MinorityInterest,
                TotalLiabilities = TotalLiabilities,
                CommonStock = CommonStock,
                RetainedEarnings = RetainedEarnings,
                TreasuryStock = TreasuryStock,
                CapitalSurplus = CapitalSurplus,
                ShareholderEquity = ShareholderEquity,
                NetTangibleAssets = NetTangibleAssets,
                Id = Id
            };
        }
    }
}
