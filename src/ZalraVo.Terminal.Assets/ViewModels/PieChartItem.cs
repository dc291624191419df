/*
 * Plain pie-chart slice data: title, value, percentage and color, with no logic.
 */
using System.Windows.Media;
using ZalraVo.Terminal.PieChart.Interfaces;

namespace ZalraVo.Terminal.Assets.ViewModels
{
    public class PieChartItem : IPieChartItem
    {
        public string Title { get; set; }
        public double Value { get; set; }
        public double Percentage { get; set; }
        public Color Color { get; set; }
    }
}
