using System.Linq;
using Nevron.Chart.WinForm;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Shape for price labels representation.
    /// </summary>
    public class ShapePriceLabel : ShapeText
    {
        /// <summary>
        /// Let  you change position of priceLabel - if PriceAnchor == PriceLabelAnchorEnum.Left => The label will be shown on the left of the chart.
        /// </summary>
        public PriceLabelAnchorEnum PriceAnchor { get; set; }
        /// <summary>
        /// Key for storing properties in local storage.
        /// </summary>
        public override string ShapePropertiesKey { get { return "shapePriceLabel"; } }
        /// <summary>
        /// Create shape PriceLabel (new price label).
        /// </summary>
        public ShapePriceLabel()
        {
            DefaultName = "Price Label";
            Name = DefaultName;
            Description = "";
            Color = System.Windows.Media.Colors.Red;
            PriceAnchor = PriceLabelAnchorEnum.Left;
        }
        /// <summary>
        /// Init shape with data from another shape.
        /// </summary>
        /// <param name="shape"></param>
        public ShapePriceLabel(ShapeBase shape) : this()
        {
            var sh = shape as ShapePriceLabel;
            if (sh != null)
            {
                Color = sh.Color;
                Width = sh.Width;
                Style = sh.Style;
                FontSize = sh.FontSize;
            }
        }
        /// <summary>
        /// Draw shape for priceLabel shape. 
        /// </summary>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // Checking if chart tab id is corresponding to chart id of this priceLabel shape (this - priceLabel shape).
            if (chart.WindowId != WindowId)
                return;
            // The text is rebuilt on every draw from the current price, using the chart's Y-label
            // format, so it follows format changes.
            Text = Value[0].ToString(chart.YLabelFormat);
            _isShapeDrawnLastTime = false;
            var valuePt = new NVector2DD[1];

            var x = dm.GetXCoordinateByTime(Time[0].Ticks, true);
            valuePt[0] = new NVector2DD(x, Value[0]);

            Point[] viewCoordinateArray;
            CalcSubs.ConvertCoordsToView(chartControl, chart, valuePt, out viewCoordinateArray);
            ArViewMain = viewCoordinateArray;

            using (Font font = new Font(FontFamilyName, FontSize))
            {
                var textSize = ChartLabel.GetTextSize(g, Text, font);

                // TextRect has to be set before GetLabelRectangle, which returns an empty
                // rectangle while TextRect is empty.
                TextRect = GetTextRectangle(g, font, textSize);

                var labelRect = GetLabelRectangle();
                var isLabelIntersectGrid = gridRect.IntersectsWith(labelRect);
                // Returns while _isShapeDrawnLastTime is still false, so a label outside the grid
                // cannot be hit.
                if (!isLabelIntersectGrid)
                    return;

                Color drawingColor = CalcSubs.ConvertToSystemDrawingColor(Color);

                using (var brush = new SolidBrush(drawingColor))
                {
                    var pen = new Pen(drawingColor);
                    pen.DashStyle = DashStyle.Solid;
                    pen.Width = 1;
                    using (var penForeColor = pen)
                    {
                        ChartLabel.DrawPriceLabel(g, ArViewMain, gridRect, TextRect, IsSelected, brush, penForeColor, Text, font,
                                                  PriceAnchor == PriceLabelAnchorEnum.Left);
                    }
                    _isShapeDrawnLastTime = true;
                }
            }
        }
        /// <summary>
        /// Checking cursor ping on shape.
        /// </summary>
        /// <param name="arrPt"></param>
        /// <param name="chartControl"></param>
        /// <param name="chart"></param>
        /// <param name="dm"></param>
        /// <returns></returns>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // arrPt[2] is the point tested against the label box; the other entries are ignored.
            return (GetLabelRectangle().Contains(arrPt[2]));
        }
        /// <summary>
        /// Returns rectangle shape.
        /// </summary>
        /// <returns></returns>
        private Rectangle GetLabelRectangle()
        {
            // Returns an empty rectangle before the first draw, and Contains on an empty rectangle
            // is false.
            if (TextRect.IsEmpty || ArViewMain == null || ArViewMain.Length < 1)
                return Rectangle.Empty;

            Rectangle rect;
            // For a left anchor the box ends at the price point and extends left by the text width
            // plus the shift. Otherwise it starts at the point. In both cases it is centred
            // vertically. Example: point (200, 100), text 40x14, shift 5 gives a left box of (155,
            // 93, 45, 14).
            if (PriceAnchor == PriceLabelAnchorEnum.Left)
                rect = new Rectangle(ArViewMain[0].X - ChartLabel.PriceLabelShift - TextRect.Width, ArViewMain[0].Y - TextRect.Height / 2, TextRect.Width + ChartLabel.PriceLabelShift, TextRect.Height);
            else
                rect = new Rectangle(ArViewMain[0].X, ArViewMain[0].Y - TextRect.Height / 2, TextRect.Width + ChartLabel.PriceLabelShift, TextRect.Height);
            return rect;
        }
        /// <summary>
        ///  Copy shape from another shape.
        /// </summary>
        /// <param name="shape"></param>
        public override void CopyFrom(ShapeBase shape)
        {
            var sh = shape as ShapePriceLabel;
            if (sh != null)
            {
                // The base copy runs only when the source is a price label; any other shape type
                // is ignored entirely.
                base.CopyFrom(shape);
                PriceAnchor = sh.PriceAnchor;
                ActivePointPosition = sh.ActivePointPosition;
            }
        }
    }
}
