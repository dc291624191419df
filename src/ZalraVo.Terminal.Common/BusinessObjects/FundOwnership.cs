/*
 * Holds one fund's reported and adjusted holding and market value in a symbol at a date, with
 * value equality over every property and a field-by-field copy.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FundOwnership : IEquatable<FundOwnership>, ICloneable
    {
        #region Properties

        public double? AdjHolding { get; set; }

        public double? AdjMv { get; set; }

        public string EntityProperName { get; set; }

        public DateTime? ReportDate { get; set; }

        public double? ReportedHolding { get; set; }

        public double? ReportedMv { get; set; }

        public Symbol Symbol { get; set; }

        public DateTime Date { get; set; }

        public string Id { get; set; }

        #endregion Properties

        #region IEquatable

        /// <summary>
        /// Equal only when all nine properties match. Nullable numbers and dates count null as
        /// equal to null, but a NaN value never matches, not even itself. Symbol is compared with
        /// its == operator, which is reference equality unless Symbol defines one.
        /// </summary>
        public bool Equals(FundOwnership other)
        {
            if (other == null)
                return false;

            return AdjHolding == other.AdjHolding &&
                   AdjMv == other.AdjMv &&
                   EntityProperName == other.EntityProperName &&
                   ReportDate == other.ReportDate &&
                   ReportedHolding == other.ReportedHolding &&
                   ReportedMv == other.ReportedMv &&
                   Symbol == other.Symbol &&
                   Date == other.Date &&
                   Id == other.Id;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Shallow copy: the clone shares this object's Symbol instance, so a change made through
        /// that Symbol shows in both objects.
        /// </summary>
        public object Clone()
        {
            var item = new FundOwnership();
            item.AdjHolding = AdjHolding;
            item.AdjMv = AdjMv;
            item.EntityProperName = EntityProperName;
            item.ReportDate = ReportDate;
            item.ReportedHolding = ReportedHolding;
            item.ReportedMv = ReportedMv;
            item.Symbol = Symbol;
            item.Date = Date;
            item.Id = Id;
            return item;
        }

        #endregion ICloneable
    }
}
