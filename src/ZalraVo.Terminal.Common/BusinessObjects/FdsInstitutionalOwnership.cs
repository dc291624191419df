/*
 * Holds one institution's holding of a symbol at a report date.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsInstitutionalOwnership
    {
        public double? AdjHolding { get; set; }
        public double? AdjMv { get; set; }
        public string EntityProperName { get; set; }
        public long ReportDate { get; set; }
        /// <summary>
        /// ReportedHolding is a plain double, unlike the adjusted fields and the nullable one on
        /// FdsFundOwnership, so a missing value reads as 0.
        /// </summary>
        public double ReportedHolding { get; set; }
        public string Symbol { get; set; }

        public string Id { get; set; }
    }
}
