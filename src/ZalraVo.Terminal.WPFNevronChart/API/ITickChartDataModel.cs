/*
 * Tick chart data model exposing only its zoom info.
 */
namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface ITickChartDataModel
    {
        IZoomInfo ZoomInfo { get; }
    }
}
