/*
 * Holds one institution's reported and adjusted holding of a symbol at a report date, with value
 * equality and a field-by-field copy.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class InstitutionalOwnership : IEquatable<InstitutionalOwnership>, ICloneable
    {
        #region Properties

        public double? AdjHolding { get; set; }

        public double? AdjMv { get; set; }

        public string EntityProperName { get; set; }

        public DateTime? ReportDate { get; set; }

        /// <summary>
        /// Unlike the other figures, this one is not nullable, so an unset holding reads 0 and
        /// cannot be told apart from a true zero.
        /// </summary>
        public double ReportedHolding { get; set; }

        public Symbol Symbol { get; set; }

        public string Id { get; set; }

        #endregion Properties

        #region IEquatable

        /// <summary>
        /// All seven properties must match, with null equal to null for the optional fields and
        /// Symbol compared by its == operator.
        /// </summary>
        public bool Equals(InstitutionalOwnership other)
        {
            if (other == null)
                return false;

            return AdjHolding == other.AdjHolding &&
                    AdjMv == other.AdjMv &&
                    EntityProperName == other.EntityProperName &&
                    ReportDate == other.ReportDate &&
                    ReportedHolding == other.ReportedHolding &&
                    Symbol == other.Symbol &&
                    Id == other.Id;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Shallow copy; Symbol stays shared between the two objects.
        /// </summary>
        public object Clone()
        {
            var item = new InstitutionalOwnership();
            item.AdjHolding = AdjHolding;
            item.AdjMv = AdjMv;
            item.EntityProperName = EntityProperName;
            item.ReportDate = ReportDate;
            item.ReportedHolding = ReportedHolding;
            item.Symbol = Symbol;
            item.Id = Id;
            return item;
        }

        #endregion ICloneable
    }
}
