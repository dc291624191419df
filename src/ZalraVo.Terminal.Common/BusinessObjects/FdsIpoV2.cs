/*
 * Describes one offering in a flatter layout than FdsIpo. Prices, shares and volume are nullable
 * doubles, and the dates are nullable DateTimes. Id is declared first, next to ScoopId, and both
 * are strings that this class never fills.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsIpoV2
    {
        public string Id { get; set; }
        public string ScoopId { get; set; }
        public string CompanyName { get; set; }
        public string Symbol { get; set; }
        public string Exchange { get; set; }
        public string Status { get; set; }
        public string Industry { get; set; }
        public double? OfferPrice { get; set; }
        public double? PriceRangeHigh { get; set; }
        public double? PriceRangeLow { get; set; }
        public double? FirstDayClose { get; set; }
        public double? CurrentPrice { get; set; }
        public double? Return { get; set; }
        public double? Shares { get; set; }
        public double? Volume { get; set; }
        public string DealType { get; set; }
        /// <summary>
        /// FiledDate, OfferingDate, LockupPeriod, QuietPeriod and Modified are all nullable, so
        /// null marks an unknown date.
        /// </summary>
        public DateTime? FiledDate { get; set; }
        public DateTime? OfferingDate { get; set; }
        public DateTime? LockupPeriod { get; set; }
        public DateTime? QuietPeriod { get; set; }
        public DateTime? Modified { get; set; }
        /// <summary>
        /// Managers is one string, not an array as the parties are on FdsIpo.
        /// </summary>
        public string Managers { get; set; }
        public int? Rating { get; set; }
        public string DataSource { get; set; }
        /// <summary>
        /// FdsUpdateDate is the only non-nullable date here, so it reads as DateTime.MinValue until
        /// it is assigned.
        /// </summary>
        public DateTime FdsUpdateDate { get; set; }
    }
}
