/*
 * Sums up one insider's trading in a symbol (name, reported title, and bought, sold and net
 * totals) with value equality and a field-by-field copy.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class InsiderSummary : IEquatable<InsiderSummary>, ICloneable
    {
        #region Properties

        public string FullName { get; set; }

        public string ReportedTitle { get; set; }

        public Symbol Symbol { get; set; }

        /// <summary>
        /// Stored as given; nothing here works it out from TotalBought and TotalSold.
        /// </summary>
        public double? NetTransacted { get; set; }

        public double? TotalBought { get; set; }

        public double? TotalSold { get; set; }

        public string Id { get; set; }

        #endregion Properties

        #region IEquatable

        /// <summary>
        /// True only when all seven properties match; a null total equals only another null, a NaN
        /// total matches nothing, and Symbol uses its == operator.
        /// </summary>
        public bool Equals(InsiderSummary other)
        {
            if (other == null)
                return false;

            return FullName == other.FullName &&
                   ReportedTitle == other.ReportedTitle &&
                   NetTransacted == other.NetTransacted &&
                   TotalBought == other.TotalBought &&
                   TotalSold == other.TotalSold &&
                   Symbol == other.Symbol &&
                   Id == other.Id;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Shallow copy: the Symbol reference is shared with the clone.
        /// </summary>
        public object Clone()
        {
            var item = new InsiderSummary();
            item.FullName = FullName;
            item.ReportedTitle = ReportedTitle;
            item.NetTransacted = NetTransacted;
            item.TotalBought = TotalBought;
            item.TotalSold = TotalSold;
            item.Symbol = Symbol;
            item.Id = Id;
            return item;
        }

        #endregion ICloneable
    }
}
