/*
 * Text drawn at a single time/value point of a chart window. Every Draw converts that point to
 * view pixels in ArViewMain, measures the text with the current font, and stores the resulting box
 * in TextRect. IsShapeUnderCursor and the visibility check both read TextRect and ArViewMain, so
 * hit testing only works after a Draw has filled them. The Angle setter keeps cached sine and
 * cosine values that hit testing uses to rotate the cursor into the text's unrotated frame.
 */
using System;
using System.Drawing;
using System.Windows.Media;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Text element.
    /// </summary>
    public class ShapeText : ShapeTrendline, ICommonProperties, IVisibleByPeriod, IParametersText, IParametersRectangle
    {
        /// <summary>
        /// Rotation in degrees; _sinAngle and _cosAngle below are recomputed only by the Angle
        /// setter.
        /// </summary>
        double _angle;
        double _sinAngle;
        double _cosAngle;

        /// <summary>
        /// Text box in view pixels from the last Draw. It is Empty until the first Draw and again
        /// after Init.
        /// </summary>
        protected Rectangle TextRect;

        public string Text { get; set; }

        public string FontFamilyName { get; set; }

        public float FontSize { get; set; }

        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
                // Example: Angle 90 gives π/2 radians, so the cached cosine is about 0 and the
                // sine is 1.
                double angleInRadians = (Angle) * Math.PI / 180;
                _cosAngle = Math.Cos(angleInRadians);
                _sinAngle = Math.Sin(angleInRadians);
            }
        }

        public override string ShapePropertiesKey => "shapeTextProperties";

        /// <summary>
        /// PositionMeaning
        /// </summary>
        public ActivePointPositionEnum ActivePointPosition { get; set; }

        public override bool IsInitialized => true;

        /// <summary>
        /// Creates ShapeText.
        /// </summary>
        public ShapeText()
        {
            TextRect = Rectangle.Empty;
            // The shape has one anchor, so Time[0] and Value[0] are the only slots that Draw
            // reads.
            base._time = new DateTime[1];
            base._value = new double[1];
            DefaultName = "Text";
            Name = DefaultName;
            Text = "Text";
            Color = Colors.Yellow;
            FontFamilyName = CalcSubs.GetDefaultFontName();
            FontSize = 10;
            // Assigned through the setter so the cached cosine (1) and sine (0) are set from the
            // start.
            Angle = 0;
        }

        /// <summary>
        /// Creates ShapeText with specified parameters.
        /// </summary>
        /// <param name="shape">Source shape for copy parameters.</param>
        public ShapeText(ShapeBase shape)
            : this()
        {
            // Only style and text settings are copied; the anchor time and value come from Init.
            ShapeText shapeText = shape as ShapeText;
            if (shapeText != null)
            {
                Color = shapeText.Color;
                Width = shapeText.Width;
                Style = shapeText.Style;
                FontFamilyName = shapeText.FontFamilyName;
                Text = shapeText.Text;
                FontSize = shapeText.FontSize;
                Angle = shapeText.Angle;
                ActivePointPosition = shapeText.ActivePointPosition;
            }
        }

        /// <summary>
        /// Shape initialization.
        /// </summary>
        /// <param name="chartControl">The NevronChartControl object.</param>
        /// <param name="charts">List of charts.</param>
        /// <param name="pt">Initialized point in view coordinates for first point of shape.</param>
        /// <returns>Returns <b>true</b> if the shape is successfully initialized, otherwise <b>false</b></returns>
        public override bool Init(NChartControl chartControl, Model.ChartCollection charts, System.Drawing.Point pt)
        {
            // The window is chosen from the cursor only while the first point is not yet set, so
            // moving the text later keeps its window.
            if (!IsFirstPointInitialized)
                WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
            // Clearing the box makes hit testing return false until the next Draw measures the
            // text at its new position.
            TextRect = System.Drawing.Rectangle.Empty;
            // Point index 0 is the single anchor; the inherited point-update logic places it at pt
            // and decides the result.
            return ChangeOnePointOfLine(chartControl, charts, pt, 0, 0);
        }

        /// <summary>
        /// Snapping to data points is not applied to text, so the anchor stays where it was placed.
        /// </summary>
        public override void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // Do nothing
        }

        public override void MagnetLine(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // Do nothing            
        }

        /// <summary>
        /// Draw shape.
        /// </summary>
        /// <param name="gridRect">Chart grid rectangle side.</param>
        /// <param name="isNewShape">Is new shape.</param>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, System.Drawing.Rectangle gridRect, bool isNewShape = false)
        {
            // A shape belongs to exactly one chart window and is skipped in the others.
            if (chart.WindowId != WindowId)
                return;

            // Reset first so that every early return below leaves the flag false.
            _isShapeDrawnLastTime = false;

            NVector2DD[] arModel = new NVector2DD[1];
            double x = dm.GetXCoordinateByTime(Time[0].Ticks, isCalcOutrange: true);
            arModel[0] = new NVector2DD(x, Value[0]);
            // ArViewMain receives the anchor in view pixels; GetTextRectangle and
            // IsShapeUnderCursor both depend on it.
            CalcSubs.ConvertCoordsToView(chartControl, chart, arModel, out ArViewMain);

            using (Font font = new Font(FontFamilyName, FontSize))
            {
                Size textSize = ChartLabel.GetTextSize(g, Text, font);
                TextRect = GetTextRectangle(g, font, textSize);
                // Nothing is drawn when the box lies outside the grid, and _isShapeDrawnLastTime
                // stays false.
                if (!IsGridRectIntersectsWithTextRect(gridRect))
                    return;
                // The frame pen exists only while the shape is selected; otherwise it is null,
                // which a using statement accepts.
                using(System.Drawing.Brush brush = new System.Drawing.SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, 255)))
                using(System.Drawing.Pen framePen = (IsSelected) ? new System.Drawing.Pen(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255), 1) { DashStyle =  System.Drawing.Drawing2D.DashStyle.Solid} : null)
                    ChartLabel.DrawText(g, ArViewMain, gridRect, TextRect, IsSelected, brush, framePen, Text, font, Angle, ActivePointPosition);
                _isShapeDrawnLastTime = true;
            }
        }

        protected virtual Rectangle GetTextRectangle(Graphics g, Font font, Size size)
        {
            // The box is centred horizontally on the anchor with its top at the anchor. Example:
            // anchor (100,50) and size 40x12 give (80,50,40,12), which Inflate turns into
            // (77,49,46,14).
            var textRect = new Rectangle(ArViewMain[0].X - (size.Width/2), ArViewMain[0].Y, size.Width, size.Height);
            textRect.Inflate(3, 1);
            return textRect;
        }

        /// <summary>
        /// Get information is shape under cursor or not.
        /// </summary>
        /// <param name="arrPt">Points.</param>
        /// <returns>Returns <b>true</b> if shape under cursor, otherwise <b>false</b></returns>
        public override bool IsShapeUnderCursor(System.Drawing.Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // Before the first Draw, or after Init, there is no measured box, so nothing can be
            // hit.
            if (TextRect.IsEmpty || ArViewMain == null || ArViewMain.Length < 1)
            {
                return false;
            }

            // Only arrPt[2] is tested; the other entries of the array are not read here.
            if (Angle == 0)
                return TextRect.Contains(arrPt[2]);
            
            var pointCursor = arrPt[2];
            pointCursor.Offset(-ArViewMain[0].X, -ArViewMain[0].Y);
            // Rotates the cursor about the anchor by Angle, truncating to whole pixels, then tests
            // it against the unrotated box. Example: at 90 degrees, an offset of (0,10) becomes
            // (-10,0).
            pointCursor = new System.Drawing.Point((int)(pointCursor.X * _cosAngle - pointCursor.Y * _sinAngle), (int)(pointCursor.X * _sinAngle + pointCursor.Y * _cosAngle));
            pointCursor.Offset(ArViewMain[0]);
            return TextRect.Contains(pointCursor);
        }
        protected bool IsGridRectIntersectsWithTextRect(System.Drawing.Rectangle gridRect)
        {
            // An unmeasured box counts as visible so that drawing is not skipped.
            if (TextRect.IsEmpty)
                return true;

            if (Angle == 0)
                return gridRect.IntersectsWith(TextRect);

            // Rotated text is approximated by a square whose side is the box width, extending half
            // the width above the box top. Example: (77,49,46,14) becomes (77,26,46,46).
            var textRectForRotatedText = new Rectangle(TextRect.X, TextRect.Y - TextRect.Width / 2, TextRect.Width, TextRect.Width);
            return gridRect.IntersectsWith(textRectForRotatedText);
        }

        /// <summary>
        /// Copy parameters from specified shape.
        /// </summary>
        /// <param name="shape">Source shape for copy parameters.</param>
        public override void CopyFrom(ShapeBase shape)
        {
            var shapeText = shape as ShapeText;
            if (shapeText != null)
            {
                // The base values and the text settings are copied only when the source is also a
                // ShapeText.
                base.CopyFrom(shape);
                Text = shapeText.Text;
                FontFamilyName = shapeText.FontFamilyName;
                FontSize = shapeText.FontSize;
                Angle = shapeText.Angle;
                ActivePointPosition = shapeText.ActivePointPosition;
            }
        }
    }
}
