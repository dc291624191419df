/*
 * Handler signature taking one ContingentOrderTriggerReportUpdatedEventArgs instance, with no
 * return value.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ContingentOrderTriggerReportUpdatedHandler(ContingentOrderTriggerReportUpdatedEventArgs e);
}
