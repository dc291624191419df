/*
 * Main series that takes a System.Drawing bar color, write-only.
 */
namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IBarSeries : IMainSeries
    {
        System.Drawing.Color BarColor { set; }
    }
}
