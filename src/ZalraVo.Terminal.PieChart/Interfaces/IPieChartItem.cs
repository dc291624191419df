/*
 * Defines the slice data a pie chart consumes (title, value, percentage, color) and a selectable
 * string total entry.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.PieChart.Interfaces
{
    public class TotalValue
    {
        public string Value { get; set; }

        public bool IsSelected { get; set; }
    }

    public interface IPieChartItem
    {
        string Title { get; set; }

        double Value { get; set; }

        double Percentage { get; set; }

        Color Color { get; set; }
    }
}
