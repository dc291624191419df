/*
 * Indicator output kinds: Double is 0, Marker 1.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public enum IndicatorOutputDataType
    {
        Double,
        Marker
    }
}
