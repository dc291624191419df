/*
 * Returns the trade reports that answer a trade history request.
 */
namespace ZalraVo.Terminal.Common.Reports
{
    public class TradeHistoryReport : Report
    {
        public TradeReport[] TradeHistory { get; set; }
    }
}
