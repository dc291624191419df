/*
 * Line orientation: None 0, Vertical 1, Horizontal 2.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public enum PositionLineType
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2
    }
}
