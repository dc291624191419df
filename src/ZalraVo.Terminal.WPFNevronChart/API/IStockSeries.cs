/*
 * Candle series with write-only System.Drawing border, fill and high-low colors, switchable
 * between ChartViewEnum views.
 */
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IStockSeries : IMainSeries
    {
        Color UpCandleBorderColor { set; }
        Color DownCandleBorderColor { set; }
        Color UpCandleFillColor { set; }
        Color DownCandleFillColor { set; }
        Color HighLowColor { set; }

        void ChangeView(ChartViewEnum chartView);
    }
}
