/*
 * Two indicator update timings: RealTick is 0, PerBarClosing 1.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum AlgoUpdateIndicatorTypes
    {
        RealTick,
        PerBarClosing,
    }
}
