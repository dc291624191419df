/*
 * Returns execution reports for an orders status request, with a total count stored apart from the
 * array's length.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Report depends on Request. 
    /// </summary>
    public class OrdersStatusReport : Report
    {
        public int TotalNunberReports { get; set; }
        public ExecutionReport[] ExecReports { get; set; }

        public OrdersStatusReport()
        {
        }
    }
}
