/*
 * Two title placements; LeftTop is the default 0.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public enum TitlePosition
    {
        LeftTop,
        ShiftLeftTop
    }
}
