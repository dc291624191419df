/*
 * Lists the chart's pointer tools: a plain cursor, a crosshair, and one drawing mode for each
 * line, channel, shape, sign, label, Fibonacci and Gann tool.
 */
namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public enum CursorModes
    {
        /// <summary>
        /// Values are implicit, from 0 for Cursor up to 32 for DrawGannGrid. So
        /// default(CursorModes) is Cursor, and inserting a member renumbers every member after it.
        /// </summary>
        Cursor,
        CrossHair,
        DrawVerticalLine,
        DrawHorizontalLine,
        DrawTrendline,
        DrawTrendlineByAngle,
        DrawFibonacciChannel,
        DrawLinearRegressionChannel,
        DrawEquidistantChannel,
        DrawStandardDeviationChannel,
        DrawRectangle,
        DrawTriangle,
        DrawEllipse,
        DrawThumbsUp,
        DrawThumbsDown,
        DrawArrowUp,
        DrawArrowDown,
        DrawStopSign,
        DrawCheckSign,
        DrawLeftPriceLabel,
        DrawRightPriceLabel,
        DrawAndrewsPitchfork,
        DrawCycleLines,
        DrawText,
        DrawTextLabel,
        DrawFibonacciRetracement,
        DrawFibonacciTimeZones,
        DrawFibonacciFan,
        DrawFibonacciArcs,
        DrawFibonacciExpansion,
        DrawGannLine,
        DrawGannFan,
        DrawGannGrid
    }
}
