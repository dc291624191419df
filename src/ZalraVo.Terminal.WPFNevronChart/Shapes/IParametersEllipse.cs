/*
 * Contract that adds a Scale value to the rectangle's time and value arrays.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersEllipse : IParametersRectangle
    {
        double Scale { get; set; }
    }
}
