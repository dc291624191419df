/*
 * Records one insider's share position in a symbol as of a report date, with value equality and a
 * field-by-field copy.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class InsiderRoster : IEquatable<InsiderRoster>, ICloneable
    {
        #region Properties

        public string EntityName { get; set; }

        public long Position { get; set; }

        public DateTime? ReportDate { get; set; }

        public Symbol Symbol { get; set; }

        public string Id { get; set; }

        #endregion Properties

        #region IEquatable

        /// <summary>
        /// All five properties must match; a null ReportDate equals only another null, and Symbol
        /// goes through its == operator.
        /// </summary>
        public bool Equals(InsiderRoster other)
        {
            if (other == null)
                return false;

            return EntityName == other.EntityName &&
                   Position == other.Position &&
                   ReportDate == other.ReportDate &&
                   Symbol == other.Symbol &&
                   Id == other.Id;
        }

        #endregion IEquatable

        #region ICloneable

        /// <summary>
        /// Shallow copy: Symbol is the same instance in both objects.
        /// </summary>
        public object Clone()
        {
            var item = new InsiderRoster();
            item.EntityName = EntityName;
            item.Position = Position;
            item.ReportDate = ReportDate;
            item.Symbol = Symbol;
            item.Id = Id;
            return item;
        }

        #endregion ICloneable
    }
}
