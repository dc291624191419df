/*
 * Line series that also exposes a System.Drawing area fill color.
 */
namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IAreaSeries : ILineSeries
    {
        System.Drawing.Color AreaColor { get; set; }
    }
}
