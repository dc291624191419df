/*
 * Base of the report types, linking each report to its request.
 */
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Reports
{
    public class Report
    {
        public Request Request { get; set; }
    }
}
