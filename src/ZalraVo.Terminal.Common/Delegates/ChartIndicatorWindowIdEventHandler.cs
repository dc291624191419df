/*
 * Delegate type whose handlers receive one ChartIndicatorWindowIdEventArgs object and return
 * nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ChartIndicatorWindowIdEventHandler(ChartIndicatorWindowIdEventArgs e);
}
