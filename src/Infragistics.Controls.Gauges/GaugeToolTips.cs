// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// The data a gauge tooltip shows: the item under the pointer and how it is drawn.
    /// </summary>
    public class LinearGraphTooltipDataContext
    {
        public object Item { get; set; }

        public string ItemName { get; set; }

        public string Label { get; set; }

        public Brush Brush { get; set; }

        public Brush Outline { get; set; }

        public double Thickness { get; set; }
    }

    /// <summary>
    /// The tooltip on screen: the kind and the index of its item, where it was asked for and its data.
    /// </summary>
    public class ToolTipInfo
    {
        public string Type { get; set; }

        public int Index { get; set; }

        public Point Point { get; set; }

        public LinearGraphTooltipDataContext DataContext { get; set; }
    }
}
