/*
 * Handler taking one MassNetPositionReportEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MassNetPositionReportEventHandler(MassNetPositionReportEventArgs e);
}
