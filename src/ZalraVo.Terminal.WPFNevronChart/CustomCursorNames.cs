/*
 * Names cursor images for drawing tools; None is the default 0, and the triangle and fork cursors
 * each come in three numbered variants.
 */
namespace ZalraVo.Terminal.WPFNevronChart
{
    public enum CustomCursorNames
    {
        None,
        DrawArrow,
        DrawChannel,
        DrawEllipse,
        DrawHorizontalLine,
        DrawRectangle,
        DrawText,
        DrawTrendline,
        DrawTriangle1,
        DrawTriangle2,
        DrawTriangle3,
        DrawVerticalLine,
        DrawVerticalLines,
        DrawFork1,
        DrawFork2,
        DrawFork3,
    }
}
