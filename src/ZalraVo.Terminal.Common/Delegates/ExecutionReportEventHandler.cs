/*
 * Handler signature taking one ExecutionReport and returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ExecutionReportEventHandler(ExecutionReport executionReport);

}
