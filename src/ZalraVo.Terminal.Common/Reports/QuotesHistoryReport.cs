/*
 * Returns the tick quotes that answer a quotes history request.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    public class QuotesHistoryReport : Report
    {
        public FeedTick[] Quotes { get; set; }
    }
}
