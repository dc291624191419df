/*
 * Handler taking one OrdersStatusReport object and returning nothing.
 */
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MassOrdersStatusReportEventHandler(OrdersStatusReport report);
}
