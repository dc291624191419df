/*
 * Lists the modes a mouse press can start: scrolling, zooming, shifting, resizing, moving the
 * splitter, changing a market level, drawing each tool, and changing an alert.
 */
namespace ZalraVo.Terminal.WPFNevronChart
{
    public enum ControlMouseDownMode
    {
        Default,
        Scrolling,
        Zooming,
        VerticalShifting,
        ResizeRightShift,
        MoveChartSplitter,
        ChangeMarketLevel,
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
        DrawArrow,
        DrawFibonacciRetracement,
        DrawFibonacciTimeZones,
        DrawFibonacciFan,
        DrawFibonacciArcs,
        DrawFibonacciExpansion,
        DrawGannLine,
        DrawGannFan,
        DrawGannGrid,
        /// <summary>
        /// Set to 28, so 27 has no member; DrawCycleLines, DrawText and DrawTextLabel follow as 29,
        /// 30 and 31.
        /// </summary>
        DrawAndrewsPitchfork = 28,
        DrawCycleLines,
        DrawText,
        DrawTextLabel,
        /// <summary>
        /// Set to 40, so values 32 to 39 have no member.
        /// </summary>
        ChangeAlert = 40
    }
}
