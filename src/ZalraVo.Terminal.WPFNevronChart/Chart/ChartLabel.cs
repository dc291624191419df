/*
 * Draws chart overlays with System.Drawing: crosshair price, volume and time labels, labels and
 * close buttons for horizontal and vertical lines, and drawing-tool shapes such as triangles,
 * rectangles, ellipses, trend lines, fans, arcs, text, price labels, bitmaps and alert markers.
 * Instance members use the label's own font and colors, while static members take pens, brushes
 * and fonts from the caller. Label rectangles come from PrepareLabelRect, which measures the text,
 * and each kind of label then offsets that rectangle in its own way. Most static shape methods
 * save g.Clip, clip to the grid rectangle, draw, and restore the saved clip before returning.
 * Selected shapes get small handle squares from DrawActivePointRectangle and an optional caption
 * from DrawActivePointLabel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalraVo.Terminal.WPFNevronChart.Shapes;


namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    /// <summary>
    /// Designed for the drawing of the labels
    /// </summary>
    public class ChartLabel : IDisposable, ICloneable
    {
        /// <summary>
        /// Cached alignment pairs shared by every instance. Where a name has two words, the first
        /// is the horizontal Alignment and the second the LineAlignment; LabelFormatNear and
        /// LabelFormatFar use the same value for both.
        /// </summary>
        private static readonly StringFormat LabelFormatCenter = new() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        private static readonly StringFormat LabelFormatNear = new() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near };
        private static readonly StringFormat LabelFormatFar = new() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far };
        private static readonly StringFormat LabelFormatNearFar = new() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Far };
        private static readonly StringFormat LabelFormatCenterNear = new() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near };
        private static readonly StringFormat LabelFormatCenterFar = new() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far };
        private static readonly StringFormat LabelFormatNearCenter = new() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
        private static readonly StringFormat LabelFormatFarCenter = new() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
        private static readonly StringFormat LabelFormatFarNear = new() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Near };

        /// <summary>
        /// Half the size of a selection handle square. With 2, each handle is 4x4 pixels, centered
        /// on the point in DrawActivePointRectangle or set against the line ends in
        /// DrawVerticalLine and DrawHorizontalLine.
        /// </summary>
        private static int _selRectShift = 2;
        /// <summary>
        /// Arm length of the cross in DrawCrossInPoint, which is 8 pixels across in total, and half
        /// the height of the arrowhead in DrawAlertLine.
        /// </summary>
        private static int _crossShift = 4;
        /// <summary>
        /// Offsets of the alert image from the grid's right edge and the line's y. With these
        /// values the image's top-left corner lands at (Right - 16, y - 18).
        /// </summary>
        private static int _imgXShift = -16;
        private static int _imgYShift = -18;

        /// <summary>
        /// A selection pen whose alpha is at or below this value fills its handles with the
        /// background-based brush rather than white, so the handles stay visible behind a faint
        /// outline.
        /// </summary>
        private static byte AlphaLevelToUseOppositeColor = 50;

        /// <summary>
        /// Public and mutable, so any change applies to every price label drawn afterwards. This is
        /// the horizontal gap between the anchor point and the price text in DrawPriceLabel.
        /// </summary>
        public static int PriceLabelShift = 10;
        /// <summary>
        /// Length in pixels of the alert line, which always ends at the grid's right edge.
        /// </summary>
        public static int AlertLineLength = 40;

        /// <summary>
        /// Owned by this instance. Dispose disposes it and sets it to null, after which
        /// PrepareLabelRect returns RectangleF.Empty for this label.
        /// </summary>
        public Font LabelFont { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }

        public string Format { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// When true, DrawLabel centers the text in the label rectangle. When false, it draws the
        /// text from the rectangle's top-left corner with the default string format.
        /// </summary>
        public bool DrawLabelInRect { get; set; }

        /// <summary>
        /// Each new label creates its own 10-point Tahoma font. Text stays null, so DrawSimpleLabel
        /// draws nothing until Text is set.
        /// </summary>
        public ChartLabel()
        {
            LabelFont = new(@"Tahoma", 10);
            ForeColor = Color.White;
            BackColor = Color.Black;
            BorderColor = Color.DarkGray;
            Format = "";
            DrawLabelInRect = false;
        }

        /// <summary>
        /// Simple label centered at the given point, drawn with a border.
        /// </summary>
        public void DrawSimpleLabel(Graphics g, int x, int y)
        {
            // Returning here means no rectangle is measured or filled for a label without text.
            if (string.IsNullOrEmpty(Text))
            {
                return;
            }

            // The 7-pixel padding is skipped because the rectangle is scaled up just below.
            var labelRect = PrepareLabelRect(g, LabelFont, Text, x, y, correctWidth: false);

            // make label rectangle greater vertically and horizontally 
            labelRect.Width *= 1.3F;
            // Example: text measuring 40x12 becomes 52x20.4 (40*1.3 and 12*1.7). The offset then
            // moves the top-left corner to (x - 26, y - 10.2), which puts (x, y) at the center.
            labelRect.Height *= 1.7F;

            // move label rectangle upwards and to the left so that pointer is at the center
            labelRect.Offset(-labelRect.Width / 2, -labelRect.Height / 2);

            // This is the only instance drawing path that asks for a border.
            DrawLabel(g, Text, labelRect, true);
        }

        /// <summary>
        /// Designed to draw price and volume from the central vertical line. 
        /// Two labels are drawn: the first one is top, the second one is bottom
        /// </summary>
        public void DrawCentralLabel(Graphics g, Point pt, string cLabel, string volume, Rectangle gridRect, int shiftByX = -0)
        {
            // Nothing is drawn only when both strings are empty. If one is present, the other is
            // skipped by the checks below.
            if (string.IsNullOrEmpty(cLabel) && string.IsNullOrEmpty(volume))
            {
                return;
            }

            bool mirrorRect;
            // The price rectangle is placed above and to the right of the point. mirrorRect
            // reports whether it had to flip left to stay inside the grid, and the volume label
            // reuses that flag so both labels end up on the same side.
            var labelRect = GetCentralLabelRect(g, cLabel, pt.X, pt.Y, gridRect, shiftByX, out mirrorRect);

            if (!string.IsNullOrEmpty(cLabel))
            {
                DrawLabel(g, cLabel, labelRect);
            }

            if (!string.IsNullOrEmpty(volume))
            {
                // The volume label sits below and to the right of the point. It flips only when
                // the price label flipped and never checks the grid edge itself.
                labelRect = GetCentralLabelRect2(g, volume, pt.X, pt.Y, shiftByX, mirrorRect);
                DrawLabel(g, volume, labelRect);
            }
        }

        /// <summary>
        /// Draws the label of the horizontal line at the right edge of the grid.
        /// </summary>
        public void DrawHorizontalLineLabel(Graphics g, Point pt, string yLabel, Rectangle gridRect)
        {
            // The anchor x is gridRect.Right, so pt.X is ignored. The label sits 6 pixels right of
            // the grid edge and is centered vertically on pt.Y.
            var labelRect = GetHorLineLabelRect(g, LabelFont, yLabel, gridRect.Right, pt.Y);
            DrawLabel(g, yLabel, labelRect);
        }

        /// <summary>
        /// displays time on x-axis for vertical line
        /// </summary>
        public void DrawVerticalLineLabel(Graphics g, Point pt, string xLabel, Rectangle gridRect)
        {
            // The anchor is pt.X at the grid's bottom. GetVertLineLabelRect centers the label on
            // x, places it 7 pixels below the grid, and keeps it from starting left of the grid.
            var labelRect = GetVertLineLabelRect(g, LabelFont, xLabel, pt.X, gridRect.Bottom, gridRect);
            DrawLabel(g, xLabel, labelRect);
        }

        /// <summary>
        /// displays close button on horizontal line
        /// </summary>
        public void DrawHorizontalLineCloseButtonRect(Graphics g, Point pt, string yLabel)
        {
            // A fixed 9x9 box that does not depend on the font. IsPtOnCloseButtonRect builds the
            // same box, so hit testing matches the drawing when both receive the same pt.
            var labelRect = GetHorLineCloseButtonRect(pt.X, pt.Y);
            using (var brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, labelRect);
            }

            using (var brush = new SolidBrush(ForeColor))
            {
                g.DrawString(yLabel, LabelFont, brush, labelRect, LabelFormatCenter);
            }

            using var pen = new Pen(BorderColor) { Width = 1 };
            // DrawRectangle takes an integer Rectangle here, so the float values are truncated.
            // Example: y = 100 gives Y = 95.5, which becomes 95.
            var rect = new Rectangle((int)labelRect.X, (int)labelRect.Y, (int)labelRect.Width, (int)labelRect.Height);
            g.DrawRectangle(pen, rect);
        }

        /// <summary>
        /// pt must be the same line anchor that was passed to DrawHorizontalLineCloseButtonRect, in
        /// the same coordinates as mousePt. RectangleF.Contains includes the left and top edges and
        /// excludes the right and bottom ones.
        /// </summary>
        public bool IsPtOnCloseButtonRect(Point pt, Point mousePt)
        {
            var rect = GetHorLineCloseButtonRect(pt.X, pt.Y);
            return rect.Contains(mousePt);
        }

        /// <summary>
        /// Places the price label 3 pixels right of and 3 pixels above the shifted point. If its
        /// right edge reaches the grid's right edge, it moves to x - width - 3*shiftByX. Example: x
        /// = 100, shift 0, rectangle 50x14, grid right 140. X starts at 103, so Right = 153 &gt;=
        /// 140. X then drops by 153 - 100 = 53 to 50, and the label ends exactly at the point.
        /// </summary>
        private RectangleF GetCentralLabelRect(Graphics g, string text, int x, int y, Rectangle gridRect,
            int shiftByX, out bool mirrorRect)
        {
            mirrorRect = false;
            // correctWidth defaults to true, so this rectangle carries the 7-pixel padding.
            var labelRect = PrepareLabelRect(g, LabelFont, text, x + shiftByX, y);
            labelRect.Offset(3, -labelRect.Height - 3);
            if (labelRect.Right >= gridRect.Right)
            {
                labelRect.X -= labelRect.Right - x + 3 * shiftByX;
                mirrorRect = true;
            }

            return labelRect;
        }

        /// <summary>
        /// Places the volume label 3 pixels right of and below the point. When mirrored it uses the
        /// same formula as the price label. Example: x = 100, width 30: X = 103, and mirroring
        /// subtracts 133 - 100 = 33, giving 70, so the right edge sits at x.
        /// </summary>
        private RectangleF GetCentralLabelRect2(Graphics g, string text, int x, int y, int shiftByX, bool mirrorRect)
        {
            var labelRect = PrepareLabelRect(g, LabelFont, text, x + shiftByX, y);
            labelRect.Offset(3, 3);

            if (mirrorRect)
            {
                labelRect.X -= labelRect.Right - x + 3 * shiftByX;
            }

            return labelRect;
        }

        /// <summary>
        /// Static, and the font is a parameter, so both the instance and the static
        /// DrawHorizontalLineLabel can use it. The label starts 6 pixels right of x and is centered
        /// vertically on y.
        /// </summary>
        private static RectangleF GetHorLineLabelRect(Graphics g, Font labelFont, string text, int x, int y)
        {
            var labelRect = PrepareLabelRect(g, labelFont, text, x, y);
            labelRect.Offset(6, -labelRect.Height / 2);
            return labelRect;
        }

        private RectangleF GetHorLineCloseButtonRect(int x, int y)
        {
            // The offset puts the box 5 pixels right of the anchor and centers it on y by moving
            // it up half its height, 4.5 pixels.
            var labelRect = new RectangleF(new Point(x, y), new SizeF(9, 9));
            labelRect.Offset(5, -labelRect.Height / 2);
            return labelRect;
        }

        /// <summary>
        /// A null stringFormat makes PrepareLabelRect measure with GenericTypographic. The static
        /// DrawVerticalLineLabel passes LabelFormatCenter, so the measurement matches how that text
        /// is drawn.
        /// </summary>
        private static RectangleF GetVertLineLabelRect(Graphics g, Font labelFont, string text, int x, int y,
            Rectangle gridRect, StringFormat stringFormat = null)
        {
            var labelRect = PrepareLabelRect(g, labelFont, text, x, y, correctWidth: true, stringFormat: stringFormat);
            // Example: x = 300 and padded width 47 give X = 300 - 23.5 + 1 = 277.5, and Y is 7
            // pixels below y. Only the left edge is clamped to the grid, not the right.
            labelRect.Offset(-labelRect.Width / 2 + 1, 7);
            if (labelRect.X < gridRect.X)
            {
                labelRect.X = gridRect.X;
            }

            return labelRect;
        }

        /// <summary>
        /// Measuring with a width of int.MaxValue prevents wrapping, so the size is that of a
        /// single unwrapped layout. The rectangle's top-left corner is (x, y), and every caller
        /// offsets it from there.
        /// </summary>
        private static RectangleF PrepareLabelRect(Graphics g, Font labelFont, string text, int x, int y,
            bool correctWidth = true, StringFormat stringFormat = null)
        {
            if (labelFont != null)
            {
                var textSize = g.MeasureString(text, labelFont, int.MaxValue, stringFormat ?? StringFormat.GenericTypographic);
                var labelRect = new RectangleF(new Point(x, y), textSize);

                if (correctWidth)
                {
                    labelRect.Width += 7; // making it look better
                }

                return labelRect;
            }

            // With a null font, callers still apply their offsets, but to an empty rectangle at
            // the origin.
            return RectangleF.Empty;
        }

        /// <summary>
        /// The background fill comes first so the text is drawn over it, and the optional border is
        /// drawn last, on top of both.
        /// </summary>
        public void DrawLabel(Graphics g, string text, RectangleF labelRect, bool drawBorder = false)
        {
            if (!string.IsNullOrEmpty(text))
            {
                using (var brush = new SolidBrush(BackColor))
                {
                    g.FillRectangle(brush, labelRect);
                }

                using (var brush = new SolidBrush(ForeColor))
                {
                    if (DrawLabelInRect == true)
                    {
                        g.DrawString(text, LabelFont, brush, labelRect, LabelFormatCenter);
                    }
                    else
                    {
                        g.DrawString(text, LabelFont, brush, labelRect.X, labelRect.Y);
                    }
                }

                if (drawBorder)
                {
                    using var pen = new Pen(BorderColor) { Width = 1 };
                    // Both truncation and the +1 enlarge the border around the filled area.
                    // Example: (10.6, 20.2, 52, 20.4) becomes (10, 20, 53, 21).
                    var rect = new Rectangle((int)labelRect.X, (int)labelRect.Y, (int)labelRect.Width + 1,
                        (int)labelRect.Height + 1);
                    g.DrawRectangle(pen, rect);
                }
            }
        }

        /// <summary>
        /// Disposes the font this label holds; a clone holds its own copy.
        /// </summary>
        public void Dispose()
        {
            // Afterwards the font is null, and rectangle measurement through PrepareLabelRect
            // returns an empty rectangle.
            LabelFont.Dispose();
            LabelFont = null;
        }

        /// <summary>
        /// The clone gets its own copy of the font, so disposing either label leaves the other's
        /// font intact.
        /// </summary>
        public object Clone()
        {
            // Creating the clone with new first makes a new Tahoma font, which is then replaced by
            // the copy and never disposed.
            var label = new ChartLabel()
            {
                LabelFont = (Font)LabelFont?.Clone(),
                ForeColor = ForeColor,
                BackColor = BackColor,
                BorderColor = BorderColor,
                Format = Format,
                Text = Text,
                DrawLabelInRect = DrawLabelInRect,
            };
            return label;
        }

        /// <summary>
        /// Spans the full grid height at pt.X and ignores pt.Y. The clip is not changed here.
        /// </summary>
        public static void DrawVerticalLine(Pen pen, Graphics g, Point pt, Rectangle gridRect)
        {
            var ptStart = new Point(pt.X, gridRect.Top);
            var ptEnd = new Point(pt.X, gridRect.Bottom);
            g.DrawLine(pen, ptStart, ptEnd);
        }

        /// <summary>
        /// Function returns brush for fill red rectangle, if color of pen is transparent and draw opposite color
        /// </summary>
        /// <param name="pen">Pen for draw border of red rectangle in active point of shape</param>
        /// <param name="brush">Brush for fill red rectangle in active point of shape</param>
        /// <returns>Brush for fill red rectangle in active point of shape</returns>
        private static Brush GetSelectedObjectFillRectBrush(Pen pen, SolidBrush brush)
        {
            //If color of pen is semi-transparent then red rectangle on red fone can't be visible
            //Need fill redrectangle with the opposite fone color 
            if (pen.Color.A <= AlphaLevelToUseOppositeColor)
            {
                // Example: a pen with alpha 40 takes the brush that CalcSubs picks from the
                // background brush's color, while alpha 255 takes Brushes.White. Neither brush is
                // created with new here, and Brushes.White is a shared system brush, so callers
                // must not dispose the result.
                return CalcSubs.GetOppositeBlackOrWhiteBrushByColor(brush.Color);
            }
            //else fill redrectangle with white color
            return Brushes.White;
        }

        /// <summary>
        /// pen1 draws the line. pen2 outlines the two handles and, through its alpha, decides how
        /// they are filled. The handles sit inside the grid, one touching the top and one touching
        /// the bottom. Unlike DrawActivePointRectangle, there is no positive-coordinate check.
        /// </summary>
        public static void DrawVerticalLine(Pen pen1, Pen pen2, Graphics g, Point pt, Rectangle gridRect, bool isSelected, SolidBrush brushBackChartColor)
        {
            var ptStart = new Point(pt.X, gridRect.Top);
            var ptEnd = new Point(pt.X, gridRect.Bottom);

            g.DrawLine(pen1, ptStart, ptEnd);

            if (isSelected == true)
            {
                var fillBrush = GetSelectedObjectFillRectBrush(pen2, brushBackChartColor);

                // Example: pt.X = 50 and grid top 10 give the handle (48, 10, 4, 4). The bottom
                // handle below ends at the grid's bottom.
                Rectangle activePtRect = new Rectangle(ptStart.X - _selRectShift, ptStart.Y, _selRectShift * 2, _selRectShift * 2);
                g.FillRectangle(fillBrush, activePtRect);
                g.DrawRectangle(pen2, activePtRect);

                activePtRect.Y = ptEnd.Y - (_selRectShift * 2);
                g.FillRectangle(fillBrush, activePtRect);
                g.DrawRectangle(pen2, activePtRect);
            }
        }

        /// <summary>
        /// Uses the colors the other way round from the instance version: the shape brush fills the
        /// rectangle and the background brush draws the centered text.
        /// </summary>
        public static void DrawVerticalLineLabel(Graphics g, Point pt, string text, Rectangle gridRect, Font labelFont, Brush brushShapeColor, Brush brushBackChartColor)
        {
            var rect = GetVertLineLabelRect(g, labelFont, text, pt.X, gridRect.Bottom, gridRect, LabelFormatCenter);
            g.FillRectangle(brushShapeColor, rect);
            g.DrawString(text, labelFont, brushBackChartColor, rect, LabelFormatCenter);
        }

        /// <summary>
        /// Same layout as the selected vertical line, turned sideways: a handle at each end of the
        /// grid width, centered on the line's y.
        /// </summary>
        public static void DrawHorizontalLine(Pen pen1, Pen pen2, Graphics g, Point pt, Rectangle gridRect, bool isSelected, SolidBrush brushBackChartColor)
        {
            var ptStart = new Point(gridRect.Left, pt.Y);
            var ptEnd = new Point(gridRect.Right, pt.Y);
            
            g.DrawLine(pen1, ptStart, ptEnd);

            if (isSelected == true)
            {
                var fillBrush = GetSelectedObjectFillRectBrush(pen2, brushBackChartColor);

                Rectangle activePtRect = new Rectangle(ptStart.X, ptStart.Y - _selRectShift, _selRectShift * 2, _selRectShift * 2);
                g.FillRectangle(fillBrush, activePtRect);
                g.DrawRectangle(pen2, activePtRect);

                activePtRect.X = ptEnd.X - (_selRectShift * 2);
                g.FillRectangle(fillBrush, activePtRect);
                g.DrawRectangle(pen2, activePtRect);
            }
        }

        /// <summary>
        /// Anchored at the grid's right edge and centered on pt.Y. The shape brush fills the box
        /// and the background brush draws the text.
        /// </summary>
        public static void DrawHorizontalLineLabel(Graphics g, Point pt, string text, Rectangle gridRect, Font labelFont, Brush brushShapeColor, Brush brushBackChartColor)
        {
            var rect = GetHorLineLabelRect(g, labelFont, text, gridRect.Right, pt.Y);
            g.FillRectangle(brushShapeColor, rect);
            g.DrawString(text, labelFont, brushBackChartColor, rect, LabelFormatCenter);
        }

        /// <summary>
        /// Draws from pt to the grid's right edge at the same y, without changing the clip.
        /// </summary>
        public static void DrawHorizontalRawToRightSide(Pen pen, Graphics g, Point pt, Rectangle gridRect)
        {
            var ptStart = new Point(pt.X, pt.Y);
            var ptEnd = new Point(gridRect.Right, pt.Y);

            g.DrawLine(pen, ptStart, ptEnd);
        }

        /// <summary>
        /// arView must hold at least initializedPt points. Below three, each placed point gets only
        /// a cross. From three on, the first three points form a filled and outlined polygon, and a
        /// null brush or pen skips that part.
        /// </summary>
        public static void DrawTriangle(Graphics g, Point[] arView, int initializedPt, Rectangle gridRect, bool isSelected, Pen penShapeColor,
            Brush brushShapeColor, SolidBrush brushBackChartColor, Brush brushForeChartColor, Pen penSelection,
            string[] labelTxt, int activePtId, Font labelFont)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            if (initializedPt < 3)
            {
                for (int i = 0; i < initializedPt; i++)
                {
                    DrawCrossInPoint(g, arView[i], penSelection);
                }
            }
            else
            {
                var arDrawPt = (Point[])arView.Clone();
                // Truncating the copy to three keeps any further points in arView out of the
                // polygon.
                Array.Resize(ref arDrawPt, 3);

                if (brushShapeColor != null)
                {
                    g.FillPolygon(brushShapeColor, arDrawPt);
                }

                if (penShapeColor != null)
                {
                    g.DrawPolygon(penShapeColor, arDrawPt);
                }
            }

            if (isSelected == true)
            {
                // When selected, every point in arView gets a handle, including any beyond the
                // third. DrawActivePointRectangle skips points with non-positive coordinates.
                for (int i = 0; i < arView.Length; i++)
                {
                    DrawActivePointRectangle(g, brushBackChartColor, penSelection, arView[i].X, arView[i].Y);
                }

                // Exactly two label strings are needed. Both are anchored at the active point, and
                // the second is moved down by the first's height so they stack. Example: a first
                // label 14 pixels high puts the second 14 pixels lower.
                if (labelTxt != null && labelTxt.Length == 2)
                {
                    var rectText1 = DrawActivePointLabel(g, arView, activePtId, activePtId, labelTxt[0], labelFont, brushBackChartColor, brushForeChartColor);
                    DrawActivePointLabel(g, arView, activePtId, activePtId, labelTxt[1], labelFont, brushBackChartColor, brushForeChartColor, rectText1.Height);
                }
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Two 8-pixel strokes crossing at pt, one horizontal and one vertical.
        /// </summary>
        public static void DrawCrossInPoint(Graphics g, Point pt, Pen pen)
        {
            g.DrawLine(pen, pt.X - _crossShift, pt.Y, pt.X + _crossShift, pt.Y);
            g.DrawLine(pen, pt.X, pt.Y - _crossShift, pt.X, pt.Y + _crossShift);
        }

        /// <summary>
        /// Rounding up keeps the integer size from being smaller than the measured text. Example:
        /// 40.2 x 13.6 becomes 41 x 14.
        /// </summary>
        public static Size GetTextSize(Graphics g, string text, Font labelFont)
        {
            var textSize = g.MeasureString(text, labelFont, int.MaxValue, StringFormat.GenericTypographic);

            return new(
                (int)Math.Ceiling(textSize.Width),
                (int)Math.Ceiling(textSize.Height)
            );
        }

        /// <summary>
        /// pointId chooses which corner of the text sits on the anchor: 0 top-left, 1 top-right, 2
        /// bottom-left, 3 bottom-right. Any other value returns before the clip is touched.
        /// </summary>
        public static void DrawLabel(Graphics g, Point[] arView, Rectangle gridRect, Rectangle textRect, bool isSelected, Brush brushShapeColor,
            Pen pen, string text, Font labelFont, double angle, int pointId)
        {
            if (pointId < 0 || pointId > 3)
            {
                return;
            }

            StringFormat stringFormat;

            switch (pointId)
            {
                case 1: stringFormat = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Near }; break;
                case 2: stringFormat = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Far }; break;
                case 3: stringFormat = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far }; break;
                default: stringFormat = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near }; break;
            }

            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            // Without rotation, the text is drawn at arView[0], and the caller's textRect is
            // outlined in screen coordinates as given.
            if (angle == 0)
            {
                g.DrawString(text, labelFont, brushShapeColor, arView[0].X, arView[0].Y, stringFormat);

                if (isSelected == true)
                {
                    // Inflating the zero-size rectangle by 1 gives a 2x2 marker centered on the
                    // anchor.
                    var rect = new Rectangle(arView[0], Size.Empty);
                    rect.Inflate(1, 1);
                    g.DrawRectangle(pen, rect);

                    g.DrawRectangle(pen, textRect);
                }
            }
            else
            {
                // Moves the origin to the anchor, then rotates by -angle. GDI+ rotates clockwise
                // on a y-down screen, so a positive angle turns the text counterclockwise. From
                // here on, the text and the outlines are drawn around (0, 0).
                g.TranslateTransform(arView[0].X, arView[0].Y);
                g.RotateTransform(-(float)angle);
                g.DrawString(text, labelFont, brushShapeColor, 0, 0, stringFormat);

                if (isSelected == true)
                {
                    var rect = Rectangle.Empty;
                    rect.Inflate(1, 1);
                    g.DrawRectangle(pen, rect);

                    switch (pointId)
                    {
                        // textRect is moved so its matching corner sits on the rotated origin.
                        // Example: a 60x16 textRect with pointId 3 moves to (-60, -16), so its
                        // bottom-right corner lies on the anchor like the text.
                        case 1: textRect.Location = new Point(-textRect.Width, 0); break;
                        case 2: textRect.Location = new Point(0, -textRect.Height); break;
                        case 3: textRect.Location = new Point(-textRect.Width, -textRect.Height); break;
                        default: textRect.Location = new Point(0, 0); break;
                    }

                    g.DrawRectangle(pen, textRect);
                }

                // Sets the transform back to identity, not to any transform the caller had set
                // before.
                g.ResetTransform();
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// With isLeft, the text is right-aligned and ends PriceLabelShift pixels left of the
        /// anchor; otherwise it starts that far to the right. Only the caller's textRect size is
        /// used, because its location is set here. Example: anchor (200, 100), textRect 50x16,
        /// isLeft: pt = (190, 100) and the outline starts at (140, 92).
        /// </summary>
        public static void DrawPriceLabel(Graphics g, Point[] arView, Rectangle gridRect, Rectangle textRect, bool isSelected, Brush brushShapeColor,
            Pen pen, string text, Font labelFont, bool isLeft)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            Point pt = arView[0];
            StringFormat stringFormat;
            if (isLeft == true)
            {
                pt.Offset(-PriceLabelShift, 0);
                textRect.Location = new Point(pt.X - textRect.Width, pt.Y - textRect.Height / 2);
                stringFormat = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            }
            else
            {
                pt.Offset(PriceLabelShift, 0);
                textRect.Location = new Point(pt.X, pt.Y - textRect.Height / 2);
                stringFormat = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
            }

            g.DrawString(text, labelFont, brushShapeColor, pt.X, pt.Y, stringFormat);
            g.DrawRectangle(pen, textRect);

            // A connector runs from the anchor to the shifted text point. The selection marker
            // marks that shifted point, not the anchor.
            g.DrawLine(pen, arView[0], pt);
            if (isSelected == true)
            {
                var activePtRect = new Rectangle(pt, Size.Empty);
                activePtRect.Inflate(1, 1);
                g.DrawRectangle(pen, activePtRect);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Without rotation, activePointPosition chooses which part of the text box sits on the
        /// anchor, and unlisted values keep top-center. Rotated text is always anchored top-center,
        /// whatever the position.
        /// </summary>
        public static void DrawText(Graphics g, Point[] arView, Rectangle gridRect, Rectangle textRect, bool isSelected, Brush brushShapeColor,
            Pen pen, string text, Font labelFont, double angle, ActivePointPositionEnum activePointPosition)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            if (angle == 0)
            {
                var stringFormat = LabelFormatCenterNear;
                switch (activePointPosition)
                {
                    case ActivePointPositionEnum.TopCenter:     stringFormat = LabelFormatCenterNear; break;
                    case ActivePointPositionEnum.TopLeft:       stringFormat = LabelFormatNear; break;
                    case ActivePointPositionEnum.TopRight:      stringFormat = LabelFormatFarNear; break;

                    case ActivePointPositionEnum.CenterLeft:     stringFormat = LabelFormatNearCenter; break;
                    case ActivePointPositionEnum.Center:         stringFormat = LabelFormatCenter; break;
                    case ActivePointPositionEnum.CenterRight:    stringFormat = LabelFormatFarCenter; break;

                    case ActivePointPositionEnum.BottomLeft:     stringFormat = LabelFormatNearFar; break;
                    case ActivePointPositionEnum.BottomCenter:   stringFormat = LabelFormatCenterFar; break;
                    case ActivePointPositionEnum.BottomRight:    stringFormat = LabelFormatFar; break;
                }

                g.DrawString(text, labelFont, brushShapeColor, arView[0].X, arView[0].Y, stringFormat);

                if (isSelected == true)
                {
                    var rect = new Rectangle(arView[0], Size.Empty);
                    rect.Inflate(1, 1);
                    g.DrawRectangle(pen, rect);

                    g.DrawRectangle(pen, textRect);
                }
            }
            else
            {
                g.TranslateTransform(arView[0].X, arView[0].Y);
                g.RotateTransform(-(float)angle);
                g.DrawString(text, labelFont, brushShapeColor, 0, 0, LabelFormatCenterNear);

                if (isSelected == true)
                {
                    var rect = Rectangle.Empty;
                    rect.Inflate(1, 1);
                    g.DrawRectangle(pen, rect);
                    
                    // The outline is centered under the origin to match LabelFormatCenterNear.
                    // Example: width 80 puts it at (-40, 0).
                    textRect.Location = new Point(-textRect.Width / 2, 0);
                    g.DrawRectangle(pen, textRect);
                }

                g.ResetTransform();
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Copies the source region (offsetX, offsetY, width, height) of the bitmap, in pixels, to
        /// viewPt. The uint values are cast unchecked, so a value above int.MaxValue becomes
        /// negative.
        /// </summary>
        public static void DrawBitmap(Graphics g, Point viewPt, Rectangle gridRect, Bitmap bitmap, uint offsetX, uint offsetY, uint width, uint height)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);
            var bmpRect = new Rectangle((int)offsetX, (int)offsetY, (int)width, (int)height);
            g.DrawImage(bitmap, viewPt.X, viewPt.Y, bmpRect, GraphicsUnit.Pixel);
            g.Clip = oldRegion;
        }

        public static void DrawRectangle(Graphics g, Point[] arView, Rectangle gridRect, bool isSelected, Brush brushShapeColor,
            Pen penShapeColor, SolidBrush brushBackChartColor, Brush brushForeChartColor, Pen penSelection, string labelTxt, int lblXId, int lblYId, Font labelFont)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            // Normalizes the two corners so that either order gives the same box. Example: (100,
            // 50) and (40, 80) give (40, 50, 60, 30).
            Rectangle fillRect = new Rectangle(Math.Min(arView[0].X, arView[1].X), Math.Min(arView[0].Y, arView[1].Y),
                Math.Abs(arView[1].X - arView[0].X), Math.Abs(arView[1].Y - arView[0].Y));

            if (brushShapeColor != null)
            {
                g.FillRectangle(brushShapeColor, fillRect);
            }

            if (penShapeColor != null)
            {
                g.DrawRectangle(penShapeColor, fillRect);
            }

            if (isSelected == true)
            {
                // Handles are drawn at all four corners and at the center.
                DrawActivePointRectangle(g, brushBackChartColor, penSelection, arView[0].X, arView[0].Y);
                DrawActivePointRectangle(g, brushBackChartColor, penSelection, arView[0].X, arView[1].Y);
                DrawActivePointRectangle(g, brushBackChartColor, penSelection, arView[1].X, arView[0].Y);
                DrawActivePointRectangle(g, brushBackChartColor, penSelection, arView[1].X, arView[1].Y);
                DrawActivePointRectangle(g, brushBackChartColor, penSelection, arView[0].X + (arView[1].X - arView[0].X) / 2, arView[0].Y + (arView[1].Y - arView[0].Y) / 2);

                // lblXId and lblYId index arView separately, for x and for y. Example: 1 and 0
                // place the label at (arView[1].X, arView[0].Y).
                DrawActivePointLabel(g, arView, lblXId, lblYId, labelTxt, labelFont, brushBackChartColor, brushForeChartColor);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// A null brush skips the fill and a null pen skips the outline, so either part can be
        /// drawn alone.
        /// </summary>
        public static void DrawRectangleLabel(Graphics g, Rectangle rect, Rectangle gridRect, Brush brush, Pen pen)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            if (brush != null)
            {
                g.FillRectangle(brush, rect);
            }

            if (pen != null)
            {
                g.DrawRectangle(pen, rect);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Text is drawn only when the text, font and text brush are all present. It is centered in
        /// rect and can wrap within it, and the grid clip still applies.
        /// </summary>
        public static void DrawTextBlock(Graphics g, Rectangle rect, Rectangle gridRect, Brush brush, Pen pen, string text, Font font, Brush brushText)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            if (brush != null)
            {
                g.FillRectangle(brush, rect);
            }

            if (pen != null)
            {
                g.DrawRectangle(pen, rect);
            }

            if (!string.IsNullOrEmpty(text) && font != null && brushText != null)
            {
                g.DrawString(text, font, brushText, rect, LabelFormatCenter);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// arEllipse[0] and [1] are opposite corners of the box. The ellipse rotates by degree
        /// around the middle of its left edge, clockwise on screen with no sign flip. A zero width
        /// or height draws no ellipse. The handles come separately in arActivePt and are drawn
        /// after the reset, so they are in unrotated screen coordinates.
        /// </summary>
        public static void DrawEllipse(Graphics g, Point[] arEllipse, double degree, Rectangle gridRect, bool isSelected, Point[] arActivePt,
            Brush brushShapeColor, Pen penShapeColor, SolidBrush brushBackChartColor, Pen pen)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            int x = Math.Min(arEllipse[0].X, arEllipse[1].X);
            int y = Math.Min(arEllipse[0].Y, arEllipse[1].Y);
            int width = Math.Abs(arEllipse[1].X - arEllipse[0].X);
            int height = Math.Abs(arEllipse[1].Y - arEllipse[0].Y);

            // Example: corners (10, 20) and (110, 60) give x = 10, y = 20, width 100, height 40.
            // The origin moves to (10, 40), and the box (0, -20, 100, 40) has that pivot at the
            // middle of its left edge.
            g.TranslateTransform(x, y + height / 2);
            g.RotateTransform((float)degree);

            Rectangle fillRect = new Rectangle(0, -height / 2, width, height);
            if (fillRect.Width > 0 && fillRect.Height > 0)
            {
                if (brushShapeColor != null)
                {
                    g.FillEllipse(brushShapeColor, fillRect);
                }

                if (penShapeColor != null)
                {
                    g.DrawEllipse(penShapeColor, fillRect);
                }
            }

            g.ResetTransform();


            if (isSelected == true && arActivePt != null)
            {
                for (int i = 0; i < arActivePt.Length; i++)
                {
                    DrawActivePointRectangle(g, brushBackChartColor, pen, arActivePt[i].X, arActivePt[i].Y);
                }
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// The line runs from arView[0] to arView[2]. arView[1] is the second handle, and the
        /// middle handle is the integer midpoint of arView[0] and arView[1], not of the drawn end.
        /// The two flags let callers hide the second and middle handles.
        /// </summary>
        public static void DrawTrendline(Pen pen1, Pen pen2, Graphics g, Point[] arView, Rectangle gridRect, bool isSelected, SolidBrush brushBackChartColor,
            Brush brushForeChartColor, string labelTxt, int lblPtId, Font labelFont, bool isDrawSecondPointRectange = true, bool isDrawMiddlePointRectangle = true)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            g.DrawLine(pen1, arView[0].X, arView[0].Y, arView[2].X, arView[2].Y);

            if (isSelected == true)
            {
                DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[0].X, arView[0].Y);

                if (isDrawSecondPointRectange)
                {
                    DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[1].X, arView[1].Y);
                }
                if (isDrawMiddlePointRectangle)
                {
                    DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[0].X + (arView[1].X - arView[0].X) / 2,
                        arView[0].Y + (arView[1].Y - arView[0].Y) / 2);
                }

                DrawActivePointLabel(g, arView, lblPtId, lblPtId, labelTxt, labelFont, brushBackChartColor, brushForeChartColor);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Draws the same line as DrawTrendline, but when selected shows only the handle at
        /// arView[1] and puts the label there.
        /// </summary>
        public static void DrawTrendline2(Pen pen1, Pen pen2, Graphics g, Point[] arView, Rectangle gridRect, bool isSelected,
            SolidBrush brushBackChartColor, Brush brushForeChartColor, string labelTxt, Font labelFont)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            g.DrawLine(pen1, arView[0].X, arView[0].Y, arView[2].X, arView[2].Y);

            if (isSelected == true)
            {
                DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[1].X, arView[1].Y);

                DrawActivePointLabel(g, arView, 1, 1, labelTxt, labelFont, brushBackChartColor, brushForeChartColor);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Draws two connected segments, 0 to 1 and 1 to 2. The middle handle is the midpoint of
        /// the first segment only.
        /// </summary>
        public static void DrawExpansionTrendLines(Pen pen1, Pen pen2, Graphics g, Point[] arView, Rectangle gridRect, bool isSelected,
            SolidBrush brushBackChartColor, Brush brushForeChartColor, string labelTxt, int lblPtId, Font labelFont)
        {
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            g.DrawLine(pen1, arView[0].X, arView[0].Y, arView[1].X, arView[1].Y);
            g.DrawLine(pen1, arView[1].X, arView[1].Y, arView[2].X, arView[2].Y);

            if (isSelected == true)
            {
                DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[0].X, arView[0].Y);
                DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[1].X, arView[1].Y);
                DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[2].X, arView[2].Y);
                DrawActivePointRectangle(g, brushBackChartColor, pen2, arView[0].X + (arView[1].X - arView[0].X) / 2,
                    arView[0].Y + (arView[1].Y - arView[0].Y) / 2);

                DrawActivePointLabel(g, arView, lblPtId, lblPtId, labelTxt, labelFont, brushBackChartColor, brushForeChartColor);
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Function for draw Fan or Gann Ray
        /// </summary>
        /// <param name="pen">Pen for draw line</param>
        /// <param name="labelFont">Font label</param>
        /// <param name="brushForeChartColor">Color label</param>
        /// <param name="g">Graphics for draw</param>
        /// <param name="lstArView">List of points for lines</param>
        /// <param name="lstLabel">List of labels for lines</param>
        /// <param name="gridRect">Rect of gredView for clipping</param>
        public static void DrawRotatedTrendLinesWithLabel(Pen pen, Font labelFont, Brush brushForeChartColor, Graphics g, List<Point[]> lstArView,
            List<string> lstLabel, Rectangle gridRect, bool isRotateLabel = true, bool isUseFarStringFormat = false)
        {
            // An empty list returns before the clip is touched. lstLabel may be shorter than
            // lstArView, because each label index is checked below.
            if (lstArView.Count < 1)
            {
                return;
            }
            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            // Draw lines
            foreach (var arView in lstArView)
            {
                g.DrawLine(pen, arView[0].X, arView[0].Y, arView[2].X, arView[2].Y);
            }

            //Calculate angle of labels's it used for rotate labels
            var arViewFirst = lstArView[0];

            // The angle comes only from the first line and is shared by all labels. Atan keeps it
            // between -90 and 90 degrees, so lines pointing left give the same angle as their
            // mirror. Example: dx = 100 and dy = -100 give atan(-1) = -45 degrees.
            double angle;
            var dx = arViewFirst[2].X - arViewFirst[0].X;
            if (dx == 0)
            {
                // to avoid devision by zero
                angle = 0;
            }
            else
            {
                angle = Math.Atan((double)(arViewFirst[2].Y - arViewFirst[0].Y) / dx) * 180 / Math.PI;
            }

            // Select label rotate settings
            var lblStringFormat = isUseFarStringFormat == true ? LabelFormatFar : LabelFormatNearFar;

            //  Draw Labels
            for (int i = 0; i < lstArView.Count; i++)
            {
                if (i < lstLabel.Count && string.IsNullOrEmpty(lstLabel[i]) == false)
                {
                    if (isRotateLabel == true)
                    {
                        // Each label is anchored at element [1] of its point array, not at an end
                        // of the line.
                        g.TranslateTransform(lstArView[i][1].X, lstArView[i][1].Y);
                        g.RotateTransform((float)angle);
                        g.DrawString(lstLabel[i], labelFont, brushForeChartColor, 0, 0, LabelFormatNearFar);
                        g.ResetTransform();
                    }
                    else
                    {
                        g.DrawString(lstLabel[i], labelFont, brushForeChartColor, lstArView[i][1].X, lstArView[i][1].Y, lblStringFormat);
                    }
                }
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Draws lines from arView[0] to arView[2]. Each label is right- and bottom-aligned at the
        /// line's end, so the text ends at that point.
        /// </summary>
        public static void DrawTrendLinesWithLabelAtTheEnd(Pen pen, Font labelFont, Brush brushForeChartColor, Graphics g,
            List<Point[]> lstArView, List<string> lstLabel, Rectangle gridRect)
        {
            if (lstArView.Count < 1)
            {
                return;
            }

            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            //Draw lines
            foreach (var arView in lstArView)
            {
                g.DrawLine(pen, arView[0].X, arView[0].Y, arView[2].X, arView[2].Y);
            }

            // Draw labels
            for (int i = 0; i < lstArView.Count; i++)
            {
                if (i < lstLabel.Count && string.IsNullOrEmpty(lstLabel[i]) == false)
                {
                    // The label's x is capped at gridRect.Width. Example: an end at x = 900 with
                    // width 800 draws at 800.
                    g.DrawString(lstLabel[i], labelFont, brushForeChartColor, Math.Min(lstArView[i][2].X, gridRect.Width),
                        lstArView[i][2].Y, LabelFormatFar);
                }
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// The function draws vertical lines from a list and its corresponding labels
        /// </summary>
        /// <param name="pen">Pen for draw lines</param>
        /// <param name="labelFont">Font for drawing label</param>
        /// <param name="brushForeChartColor">Brush for drawing label</param>
        /// <param name="g">Graphics for drawing</param>
        /// <param name="lstArView">List of point arrays for trend lines</param>
        /// <param name="lstLabel">List of label texts for trend lines</param>
        /// <param name="gridRect">The contour of the label-bounding box</param>
        public static void DrawVerticalLinesWithLabel(Pen pen, Font labelFont, Brush brushForeChartColor, Graphics g,
            List<Point[]> lstArView, List<string> lstLabel, Rectangle gridRect)
        {
            // Draws full-height grid lines at each arView[0].X, ignoring y. Each label is anchored
            // at element [1], rotated 270 degrees, and reads from bottom to top.
            if (lstArView.Count < 1)
            {
                return;
            }

            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            // --- Draw vertical Lines
            foreach (var arView in lstArView)
            {
                g.DrawLine(pen, arView[0].X, gridRect.Top, arView[0].X, gridRect.Bottom);
            }

            // --- Draw and Rotate labels
            for (int i = 0; i < lstArView.Count; i++)
            {
                if (i < lstLabel.Count && string.IsNullOrEmpty(lstLabel[i]) == false)
                {
                    g.TranslateTransform(lstArView[i][1].X, lstArView[i][1].Y);
                    g.RotateTransform(270);
                    g.DrawString(lstLabel[i], labelFont, brushForeChartColor, 0, 0, LabelFormatNearFar);
                    g.ResetTransform();
                }
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Draws Arc Levels and text labels
        /// </summary>
        /// <param name="pen">Pen for drawing lines</param>
        /// <param name="labelFont">Label text font</param>
        /// <param name="brushForeChartColor">Label text color</param>
        /// <param name="g">Graphics element for drawing</param>
        /// <param name="lstArView">List of point arrays for drawing Arc Levels</param>
        /// <param name="lstLabel">List of text labels for Arc Levels</param>
        /// <param name="gridRect">The contour of the visible area of the label</param>
        public static void DrawArcLevelsWithLabel(Pen pen, Font labelFont, Brush brushForeChartColor, Graphics g,
            List<Point[]> lstArView, List<string> lstLabel, bool isEllips, Rectangle gridRect)
        {
            if (lstArView.Count < 1)
            {
                return;
            }

            var oldRegion = g.Clip;
            g.Clip = new Region(gridRect);

            //----  Draw lines
            Rectangle elipseRect;
            // The half to draw is chosen once from the first array and used for every arc. If the
            // first point is higher than the second (smaller Y), arcs sweep from 180 to 360
            // degrees, the upper half on a y-down screen; otherwise they sweep from 0 to 180, the
            // lower half. isEllips draws full ellipses instead.
            float startAngle = (lstArView[0][0].Y < lstArView[0][1].Y) ? 180 : 0;
            float sweepAngle = 180;
            foreach (var arView in lstArView)
            {
                elipseRect = new Rectangle(Math.Min(arView[0].X, arView[1].X), Math.Min(arView[0].Y, arView[1].Y), Math.Abs(arView[1].X - arView[0].X),
                    Math.Abs(arView[1].Y - arView[0].Y));
                if (isEllips == true)
                {
                    g.DrawEllipse(pen, elipseRect);
                }
                else
                {
                    g.DrawArc(pen, elipseRect, startAngle, sweepAngle);
                }
            }


            // --- Draw labels
            for (int i = 0; i < lstArView.Count; i++)
            {
                if (i < lstLabel.Count && string.IsNullOrEmpty(lstLabel[i]) == false)
                {
                    // Labels are centered horizontally with their bottom at arView[2].Y, so they
                    // sit just above that point, and x is capped at gridRect.Width.
                    g.DrawString(lstLabel[i], labelFont, brushForeChartColor, Math.Min(lstArView[i][2].X, gridRect.Width),
                        lstArView[i][2].Y, LabelFormatCenterFar);
                }
            }

            g.Clip = oldRegion;
        }

        /// <summary>
        /// Points with x or y at zero or below get no handle, so (0, 50) draws nothing. Otherwise
        /// the 4x4 square is centered, at (x - 2, y - 2).
        /// </summary>
        private static void DrawActivePointRectangle(Graphics g, SolidBrush brush, Pen pen, int x, int y)
        {
            if (x > 0 && y > 0)
            {
                var activePtRect = new Rectangle(x - _selRectShift, y - _selRectShift, _selRectShift * 2, _selRectShift * 2);

                var fillBrush = GetSelectedObjectFillRectBrush(pen, brush);

                g.FillRectangle(fillBrush, activePtRect);
                g.DrawRectangle(pen, activePtRect);
            }
        }

        /// <summary>
        /// Returns the label rectangle, or an empty one for empty text, so callers can stack a
        /// second label by its height. The label starts 10 pixels right of the anchor, has no width
        /// padding, and fills its background before drawing the text.
        /// </summary>
        private static RectangleF DrawActivePointLabel(Graphics g, Point[] arView, int xPtId, int yPtId, string labelTxt, Font labelFont,
            Brush brushBackChartColor, Brush brushForeChartColor, float shiftByY = 0)
        {
            var rectText = RectangleF.Empty;

            if (!string.IsNullOrEmpty(labelTxt))
            {
                rectText = PrepareLabelRect(g, labelFont, labelTxt, arView[xPtId].X, arView[yPtId].Y, correctWidth: false);
                rectText.X += 10;
                rectText.Y += shiftByY;
                g.FillRectangle(brushBackChartColor, rectText);
                g.DrawString(labelTxt, labelFont, brushForeChartColor, rectText.X, rectText.Y, LabelFormatNear);
            }

            return rectText;
        }

        /// <summary>
        /// Draws a line AlertLineLength pixels long ending at the grid's right edge, and a filled
        /// arrowhead whose tip is that end. The head reaches 4 pixels back and 8 pixels tall. The
        /// optional image goes at the fixed offset from the edge, and the clip is not changed.
        /// </summary>
        public static void DrawAlertLine(Pen pen, Brush brush, Graphics g, Point pt, Rectangle gridRect, Image img = null)
        {
            var ptStart = new Point(gridRect.Right - AlertLineLength, pt.Y);
            var ptEnd = new Point(gridRect.Right, pt.Y);

            g.DrawLine(pen, ptStart, ptEnd);

            var pt2 = new Point(ptEnd.X - _crossShift, ptEnd.Y - _crossShift);
            var pt3 = new Point(ptEnd.X - _crossShift, ptEnd.Y + _crossShift);

            var arPt = new[] { ptEnd, pt2, pt3 };

            g.FillPolygon(brush, arPt);

            if (img != null)
            {
                g.DrawImage(img, gridRect.Right + _imgXShift, pt.Y + _imgYShift);
            }
        }
    }
}
