/*
 * Records one insider trade in a symbol, with its price, share count and value.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FdsInsiderTransaction
    {
        public string FullName { get; set; }
        public string ReportedTitle { get; set; }
        public string Symbol { get; set; }
        public double? TranPrice { get; set; }
        public double? TranShares { get; set; }
        public double? TranValue { get; set; }
        /// <summary>
        /// EffectiveDate is a non-nullable long, so it reads as 0 when unset.
        /// </summary>
        public long EffectiveDate { get; set; }

        public string Id { get; set; }
    }
}
