/*
 * Widths whose values equal pixel counts 1 to 5; 0 has no member.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum IndicatorLineWidths
    {
        OnePixel = 1,
        TwoPixels = 2,
        ThreePixels = 3,
        FourPixels = 4,
        FivePixels = 5
    }
}
