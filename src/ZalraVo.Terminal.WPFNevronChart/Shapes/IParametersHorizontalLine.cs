/*
 * Contract for a horizontal line set by a single double Value.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersHorizontalLine
    {
        double Value { get; set; }
    }
}
