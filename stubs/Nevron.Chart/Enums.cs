// Stand-in for Nevron Chart, which no registry serves: the enumerations of the chart's object model that the program names.
namespace Nevron.Chart
{
    public enum StandardAxis
    {
        PrimaryY,
        PrimaryX,
        SecondaryY,
        SecondaryX,
    }

    public enum PointShape
    {
        Bar,
        Cone,
        Pyramid,
        Sphere,
        InvertedCone,
        InvertedPyramid,
        Cross,
        DiagonalCross,
        LineCross,
        LineDiagonalCross,
        Star,
        None,
    }

    public enum ChartWallType
    {
        Graph,
    }

    public enum AxisDockZone
    {
        FrontLeft,
        FrontRight,
        FrontTop,
    }

    public enum BoundsMode
    {
        Stretch,
    }

    public enum LabelFitMode
    {
        AlignToCustomLabels,
    }

    public enum MajorTickMode
    {
        ExtendedCount,
        Custom,
    }

    public enum CandleStyle
    {
        Candle,
        Bar,
    }
}
