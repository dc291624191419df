/*
 * Records one earnings figure for a symbol and period, pairing an actual value with a consensus
 * value and a year-ago comparison.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsEarning
    {
        public string Symbol { get; set; }
        public string Period { get; set; }
        public double? ActualEps { get; set; }
        public double? ConsensusEps { get; set; }
        /// <summary>
        /// AnnounceTime is kept as a string and is not parsed into a time.
        /// </summary>
        public string AnnounceTime { get; set; }
        public long? NumberOfEstimates { get; set; }
        public double? EpsSurpriseDollar { get; set; }
        /// <summary>
        /// EpsReportDate and FiscalEndDate are not nullable, so either one reads as
        /// DateTime.MinValue when it is not set.
        /// </summary>
        public DateTime EpsReportDate { get; set; }

        public string FiscalPeriod { get; set; }
        public DateTime FiscalEndDate { get; set; }
        public double? YearAgo { get; set; }
        public double? YearAgoChangePercent { get; set; }

        public string Id { get; set; }
    }
}
