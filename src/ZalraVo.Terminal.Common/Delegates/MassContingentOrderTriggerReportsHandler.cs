/*
 * Handler taking one MassContingentOrderTriggerReportEventArgs object and returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MassContingentOrderTriggerReportsHandler(MassContingentOrderTriggerReportEventArgs e);
}
