/*
 * Records one insider transaction in a symbol (who made it, with what title, on which effective
 * date, at what price, for how many shares and at what value) with value equality and a
 * field-by-field copy.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class InsiderTransaction : IEquatable<InsiderTransaction>, ICloneable
    {
        #region Properties

        public string FullName { get; set; }

        public string ReportedTitle { get; set; }

        public Symbol Symbol { get; set; }

        public double? TranPrice { get; set; }

        public double? TranShares { get; set; }

        /// <summary>
        /// Stored as given rather than computed from TranPrice and TranShares, so the three values
        /// can disagree.
        /// </summary>
        public double? TranValue { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public string Id { get; set; }

        #endregion Properties

        #region IEquatable

        /// <summary>
        /// All eight properties must match; nulls equal only nulls, a NaN price, share count or
        /// value never matches, and Symbol is compared with its == operator.
        /// </summary>
        public bool Equals(InsiderTransaction other)
        {
            if (other == null)
                return false;

            return FullName == other.FullName &&
                   ReportedTitle == other.ReportedTitle &&
                   TranPrice == other.TranPrice &&
                   TranShares == other.TranShares &&
                   TranValue == other.TranValue &&
                   EffectiveDate == other.EffectiveDate &&
                   Symbol == other.Symbol &&
                   Id == other.Id;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Shallow copy that shares the same Symbol instance.
        /// </summary>
        public object Clone()
        {
            var item = new InsiderTransaction();
            item.FullName = FullName;
            item.ReportedTitle = ReportedTitle;
            item.TranPrice = TranPrice;
            item.TranShares = TranShares;
            item.TranValue = TranValue;
            item.EffectiveDate = EffectiveDate;
            item.Symbol = Symbol;
            item.Id = Id;
            return item;
        }

        #endregion ICloneable
    }
}
