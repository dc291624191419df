/*
 * Contract that adds a font family name, a font size and an Angle to the rectangle's time and
 * value arrays.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface IParametersText : IParametersRectangle
    {
        string FontFamilyName { get; set; }
        
        float FontSize { get; set; }
        
        double Angle { get; set; }
    }
}
