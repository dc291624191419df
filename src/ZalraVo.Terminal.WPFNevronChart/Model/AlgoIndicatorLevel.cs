/*
 * Holds the display settings of one indicator level: value, name, color, line width, line style
 * and window id. It has a default constructor and a copy constructor.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class AlgoIndicatorLevel
    {
        public double Value { get; set; }
        public string Name { get; set; }
        public Color Color { get; set; }
        public IndicatorLineWidths Width { get; set; }
        public IndicatorLineStyles Style { get; set; }
        public int? WindowId { get; set; }

        /// <summary>
        /// Defaults are value 0, name "Level", black, one pixel, solid, and window 0.
        /// </summary>
        public AlgoIndicatorLevel()
        {
            Value = 0;
            Name = "Level";
            Color = Colors.Black;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            WindowId = 0;
        }

        /// <summary>
        /// Every property is a value type or a string, so the copy shares no mutable state with
        /// fromLevel. A null argument throws NullReferenceException.
        /// </summary>
        public AlgoIndicatorLevel(AlgoIndicatorLevel fromLevel)
        {
            Value = fromLevel.Value;
            Name = fromLevel.Name;
            Color = fromLevel.Color;
            Width = fromLevel.Width;
            Style = fromLevel.Style;
            WindowId = fromLevel.WindowId;
        }
    }
}
