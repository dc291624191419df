/*
 * Label anchor enums, plus a label contract that combines text and rectangle parameters with
 * integer X and Y and an anchor corner.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public enum LabelAnchorEnum
    {
        TopLeft     = 0,
        TopRight    = 1,
        BottomLeft  = 2,
        BottomRight = 3
    }

    public enum PriceLabelAnchorEnum
    {
        Left  = 0,
        Right = 1
    }

    /// <summary>
    /// IParametersText already inherits IParametersRectangle, so listing it here adds no members;
    /// Time and Value still exist only once.
    /// </summary>
    public interface IParametersLabel : IParametersText, IParametersRectangle
    {
        int X { get; set; }

        int Y { get; set; }

        LabelAnchorEnum Anchor { get; set; }
    }
}
