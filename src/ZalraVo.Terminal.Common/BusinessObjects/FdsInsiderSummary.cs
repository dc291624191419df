/*
 * Sums up one insider's trading in a symbol as bought, sold and net amounts.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsInsiderSummary
    {
        public string FullName { get; set; }
        public string ReportedTitle { get; set; }
        public string Symbol { get; set; }
        /// <summary>
        /// NetTransacted is stored as given, and nothing here computes it from TotalBought and
        /// TotalSold.
        /// </summary>
        public double? NetTransacted { get; set; }
        public double? TotalBought { get; set; }
        public double? TotalSold { get; set; }

        public string Id { get; set; }
    }
}
