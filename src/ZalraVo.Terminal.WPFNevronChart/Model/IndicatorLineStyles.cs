/*
 * Line styles with explicit values 0 to 5.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum IndicatorLineStyles
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        Subzero = 5,
    }
}
