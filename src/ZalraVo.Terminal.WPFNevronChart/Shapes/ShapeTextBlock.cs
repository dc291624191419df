using System.Drawing;
using System.Windows.Media;
using Nevron.Chart.WinForm;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// TextBlock element.
    /// </summary>
    public class ShapeTextBlock : ShapeRectangleLabel
    {
        /// <summary>
        /// Text to draw
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// The active font name
        /// </summary>
        public string FontFamilyName { get; set; }
        /// <summary>
        /// The font size of active font
        /// </summary>
        public float FontSize { get; set; }
        /// <summary>
        /// Color of text what drawn in block
        /// </summary>
        public System.Windows.Media.Color TextColor { get; set; }

        public override string ShapePropertiesKey => "shapeTextBlockProperties";

        /// <summary>
        /// Create element TextBlock
        /// </summary>
        public ShapeTextBlock()
        {
            DefaultName = "Text Block";
            Name = DefaultName;
            // An empty Rect plus _isInitialized false means the block is not ready to be added
            // until its position is set.
            Rect = Rectangle.Empty;
            Anchor = LabelAnchorEnum.TopLeft;
            BackColor = Colors.LightGray;
            Color = Colors.Gray;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            Text = "Text";
            FontFamilyName = CalcSubs.GetDefaultFontName();
            FontSize = 10;
            TextColor = Colors.Yellow; 
            _isInitialized = false;
        }

        /// <summary>
        /// Create element TextBlock with parameters of source shape
        /// </summary>
        /// <param name="shape">Source shape for copy parameters</param>
        public ShapeTextBlock(ShapeBase shape)
            : this()
        {
            var shapeSource = shape as ShapeTextBlock;
            if (shapeSource != null)
            {
                // Unlike the other copy constructors this one copies the Name as well and marks
                // the block initialized.
                Name = shapeSource.Name;
                Rect = shapeSource.Rect;
                Anchor = shapeSource.Anchor;
                BackColor = shapeSource.BackColor;
                Color = shapeSource.Color;
                Width = shapeSource.Width;
                Style = shapeSource.Style;
                Text = shapeSource.Text;
                FontFamilyName = shapeSource.FontFamilyName;
                FontSize = shapeSource.FontSize;
                TextColor = shapeSource.TextColor;
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Copy parameters from specified shape
        /// </summary>
        /// <param name="shape">Source shape for copy parameters</param>
        public override void CopyFrom(ShapeBase shape)
        {
            var shapeText = shape as ShapeTextBlock;
            if (shapeText != null)
            {
                base.CopyFrom(shape);
                Rect = shapeText.Rect;
                Anchor = shapeText.Anchor;
                BackColor = shapeText.BackColor;
                Color = shapeText.Color;
                Width = shapeText.Width;
                Style = shapeText.Style;
                Text = shapeText.Text;
                FontFamilyName = shapeText.FontFamilyName;
                FontSize = shapeText.FontSize;
                TextColor = shapeText.TextColor;

                // Drops the cached view points and drawn state so the next draw recomputes them
                // from the copied Rect.
                _isShapeDrawnLastTime = false;
                ArViewMain = null;
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Draw figure
        /// </summary>
        /// <param name="chartControl">The chart control for draw on</param>
        /// <param name="chart">The chart for draw on</param>
        /// <param name="g">The graphics for draw on</param>
        /// <param name="dm">Data model</param>
        /// <param name="gridRect">The rect of active grid chart area in pixels for check visibility of shape before draw</param>
        /// <param name="isNewShape">Flag for check if shape is changed</param>
        public override void Draw(NChartControl chartControl, BaseChart chart, System.Drawing.Graphics g, BaseDataModel dm, System.Drawing.Rectangle gridRect, bool isNewShape = false)
        {
            if (chart.WindowId != WindowId)
                return;

            _isShapeDrawnLastTime = false;
            // Rect is stored relative to the Anchor corner of the grid and is converted to pixels
            // on each draw, so the block stays fixed in the pane when the chart scrolls or zooms.
            Rectangle rectInViewCoordinates = ConvertRectToViewCoordinates(gridRect, Anchor, Rect);
            using (System.Drawing.Pen pen = new System.Drawing.Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)))
            using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(CalcSubs.ConvertToSystemDrawingColor(BackColor, 255)))
            using (Font font  = new Font(FontFamilyName, FontSize))
            using (System.Drawing.Brush textBrush = new System.Drawing.SolidBrush(CalcSubs.ConvertToSystemDrawingColor(TextColor, 255)))
            {
                pen.DashStyle = IndicatorExtensions.ToSystemDrawingDashStyle(Style);
                // The width is truncated to whole pixels.
                pen.Width = (int)Width;
                ChartLabel.DrawTextBlock(g, rectInViewCoordinates, gridRect, brush, pen, Text, font, textBrush);
                _isShapeDrawnLastTime = true;
            }
        }
    }
}
