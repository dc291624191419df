/*
 * Contract for a trend line: the rectangle's time and value arrays plus an IsRaw flag.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersTrendLine : IParametersRectangle
    {
        bool IsRaw { get; set; }
    }
}
