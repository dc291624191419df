using System.Drawing;
using Nevron.Chart;
using Nevron.GraphicsCore;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// A linear scale whose label font, ruler and label color and grid color are set as one value
    /// each.
    /// </summary>
    public class Scale : NLinearScaleConfigurator
    {
        private Font _scaleFont;
        private Color _scaleColor;
        private bool _showGridLines;

        public Font ScaleFont
        {
            get { return _scaleFont; }
            set
            {
                _scaleFont = value;
                // The text style is rebuilt from both fields, so setting the font keeps the color
                // and setting the color keeps the font.
                LabelStyle.TextStyle = new NTextStyle(_scaleFont, _scaleColor);
            }
        }

        public Color ScaleColor
        {
            get { return _scaleColor; }
            set
            {
                _scaleColor = value;
                RulerStyle.BorderStyle.Color = value;
                LabelStyle.TextStyle = new NTextStyle(_scaleFont, _scaleColor);
            }
        }

        /// <summary>
        /// One color is applied to the major and minor grids; the getter reads only the major grid.
        /// </summary>
        public Color GreedColor
        {
            get { return MajorGridStyle.LineStyle.Color; }
            set
            {
                MajorGridStyle.LineStyle.Color = value;
                MinorGridStyle.LineStyle.Color = value;
            }
        }

        public bool ShowGridLines
        {
            get { return _showGridLines; }
            set
            {
                _showGridLines = value;
                // Only the major grid on the graph wall is toggled; the minor grid's visibility is
                // left as it is.
                MajorGridStyle.SetShowAtWall(ChartWallType.Graph, value);
            }
        }
    }
}
