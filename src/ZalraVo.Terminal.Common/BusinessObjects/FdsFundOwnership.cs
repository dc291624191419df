/*
 * Holds one fund's holding of a symbol, with adjusted and reported amounts kept side by side.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsFundOwnership
    {
        public double? AdjHolding { get; set; }
        public double? AdjMv { get; set; }
        public string EntityProperName { get; set; }
        /// <summary>
        /// ReportDate is a long, while Date below is a DateTime, and nothing in this class converts
        /// one into the other.
        /// </summary>
        public long ReportDate { get; set; }
        public double? ReportedHolding { get; set; }
        public double? ReportedMv { get; set; }
        public string Symbol { get; set; }
        public DateTime Date { get; set; }

        public string Id { get; set; }
    }
}
