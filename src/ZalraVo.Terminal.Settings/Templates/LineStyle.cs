/*
 * Lists five stroke patterns for drawn lines, from solid through dash-dot-dot.
 */
namespace ZalraVo.Terminal.Settings.Templates
{
    public enum LineStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }
}
