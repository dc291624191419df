/*
 * Handler taking one ExecutionReport, the same shape as ExecutionReportEventHandler.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void OrderCancelRejectHandler(ExecutionReport executionReport);

}
