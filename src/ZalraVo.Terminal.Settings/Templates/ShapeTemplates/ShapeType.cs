/*
 * Lists 31 shape kinds, from lines and channels through signs and labels to Fibonacci and Gann
 * tools. Members take the values 0 to 30 by their position, so inserting one shifts every value
 * after it.
 */
namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

public enum ShapeType
{
    VerticalLine,
    HorizontalLine,
    TrendLine,
    TrendLineByAngle,
    FibonacciChannel,
    LinearRegressionChannel,
    EquidistantChannel,
    StandardDeviationChannel,
    Rectangle,
    Triangle,
    Ellipse,
    ThumbsUp,
    ThumbsDown,
    ArrowUp,
    ArrowDown,
    StopSign,
    CheckSign,
    LeftPriceLabel,
    RightPriceLabel,
    AndrewsPitchfork,
    CycleLines,
    Text,
    TextLabel,
    FibonacciRetracement,
    FibonacciTimeZones,
    FibonacciFan,
    FibonacciArcs,
    FibonacciExpansion,
    GannLine,
    GannFan,
    GannGrid
}
