/*
 * Text label fixed to the chart grid by pixel offsets rather than by a time and value, so it stays
 * in place when the chart scrolls or rescales. X and Y are distances measured inward from the grid
 * corner chosen by Anchor. Init turns the cursor position into these offsets, clamped to the grid.
 * Every Draw turns them back into view pixels, shifted by the measured text size according to
 * ActivePointPosition, and rebuilds TextRect. Hit testing and the visibility check are inherited
 * from ShapeText.
 */
using System;
using System.Drawing;
using System.Windows.Media;
using Nevron.Chart.WinForm;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Label with permanent coordinates what not changed with chart transformation
    /// </summary>
    public class ShapeTextLabel : ShapeText, ICommonProperties, IVisibleByPeriod, IParametersLabel, IParametersText, IParametersRectangle
    {
        /// <summary>
        /// Becomes true once a window has been picked, either by Init or by CopyFrom. After that,
        /// later Init calls only move the label.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Pixel offsets from the Anchor corner of the grid. Init clamps them to 0..grid width and
        /// 0..grid height.
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }

        public LabelAnchorEnum Anchor { get; set; }

        public override string ShapePropertiesKey => "shapeTextLabelProperties";

        /// <summary>
        /// Create Label
        /// </summary>
        public ShapeTextLabel()
        {
            DefaultName = "Label";
            Name = DefaultName;
            Text = "Label";
            X = Y = 0;
            Anchor = LabelAnchorEnum.TopLeft;
            isInitialized = false;
        }

        /// <summary>
        /// Create Label with parameters of specified shape
        /// </summary>
        /// <param name="shape">Source shape for copy parameters</param>
        public ShapeTextLabel(ShapeBase shape)
            : this()
        {
            // X and Y are not copied here, so such a copy sits at offset 0,0 until Init or
            // CopyFrom sets them.
            ShapeTextLabel shapeText = shape as ShapeTextLabel;
            if (shapeText != null)
            {
                Color = shapeText.Color;
                Width = shapeText.Width;
                Style = shapeText.Style;
                FontFamilyName = shapeText.FontFamilyName;
                Text = shapeText.Text;
                FontSize = shapeText.FontSize;
                Angle = shapeText.Angle;
                Anchor = shapeText.Anchor;
                ActivePointPosition = shapeText.ActivePointPosition;
            }
        }

        /// <summary>
        /// Shape initialization. 
        /// </summary>
        /// <param name="chartControl">The chart control object.</param>
        /// <param name="charts">List of charts.</param>
        /// <param name="pt">Initialized point in view coordinates for first point of shape.</param>
        /// <returns>Returns <b>true</b> if the shape is successfully initialized, otherwise <b>false</b></returns>
        public override bool Init(NChartControl chartControl, ChartCollection charts, System.Drawing.Point pt)
        {
            // The window is taken from the cursor on the first call, or when WindowId is -1, and
            // kept on later calls.
            if (!isInitialized || WindowId == -1)
            {
                WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
                isInitialized = true;
            }
            // Fails when the chosen window index does not name a chart in the collection, and
            // leaves X and Y unchanged.
            if (WindowId >= 0 && WindowId < charts.Count)
            {
                Rectangle gridRect = charts[WindowId].GridRect;
                var ptLabelCoords = ConvertCursorPtToLblCoord(pt, gridRect, Anchor);
                X = ptLabelCoords.X;
                Y = ptLabelCoords.Y;
                IsChanged = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert cursor pt to coords of label
        /// </summary>
        /// <param name="ptCursor">The cursor pt indicate to cursor, relative chart windows grid coordinates</param>
        /// <param name="gridRect">The rectangle of active grid of chart window</param>
        /// <param name="anchor">The anchor</param>
        internal static Point ConvertCursorPtToLblCoord(Point ptCursor, Rectangle gridRect, LabelAnchorEnum anchor)
        {
            // Makes the cursor relative to the grid's top-left corner before flipping the axes for
            // the chosen anchor.
            Point ptLabel = ptCursor;
            ptLabel.Offset(-gridRect.X, -gridRect.Y);

            switch (anchor)
            {
                case LabelAnchorEnum.TopRight:
                    // Measured from the right edge instead. Example: with a grid 500 wide, a
                    // grid-relative x of 420 becomes X = 80.
                    ptLabel.X = gridRect.Width - ptLabel.X;
                    break;
                case LabelAnchorEnum.BottomLeft:
                    ptLabel.Y = gridRect.Height - ptLabel.Y;
                    break;
                case LabelAnchorEnum.BottomRight:
                    ptLabel.X = gridRect.Width - ptLabel.X;
                    ptLabel.Y = gridRect.Height - ptLabel.Y;
                    break;
            }

            // Clamping keeps a cursor outside the grid at the nearest edge. Example: 30 pixels
            // left of a TopLeft grid gives X = 0.
            ptLabel.X = PlaceCoordinateInRange(ptLabel.X, 0, gridRect.Width);
            ptLabel.Y = PlaceCoordinateInRange(ptLabel.Y, 0, gridRect.Height);

            return ptLabel;
        }

        /// <summary>
        /// Convert values of label coordinates to cursor pt
        /// </summary>
        private static Point ConvertLblCoordToCursorPt(Point ptLabel, Rectangle gridRect, LabelAnchorEnum anchor,
                                                        ActivePointPositionEnum activePoint, Size size)
        {
            // Reverses ConvertCursorPtToLblCoord and shifts by the text size, so that the point
            // named by ActivePointPosition lands on the label position. The result is the text box
            // corner on the Anchor's side, which GetTextRectangle expands from. Example: TopRight
            // anchor, grid 500 wide at the origin, X=80, active point TopLeft, width 40 gives x =
            // 500-80+40 = 460. The box then spans 420..460, so its left edge sits on the label
            // point.
            var ptCursor = ptLabel;
            switch (anchor)
            {
                // For a top-left anchor the returned point is the box's top-left corner, so the
                // shifts pull it left and up from the label point.
                case LabelAnchorEnum.TopLeft:
                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.TopCenter:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.BottomCenter:
                            // Integer division, so for an odd width the half shift rounds down.
                            ptCursor.X -= size.Width / 2;
                            break;
                        case ActivePointPositionEnum.TopRight:
                        case ActivePointPositionEnum.CenterRight:
                        case ActivePointPositionEnum.BottomRight:
                            ptCursor.X -= size.Width;
                            break;
                    }

                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.CenterLeft:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.CenterRight:
                            ptCursor.Y -= size.Height / 2;
                            break;
                        case ActivePointPositionEnum.BottomLeft:
                        case ActivePointPositionEnum.BottomCenter:
                        case ActivePointPositionEnum.BottomRight:
                            ptCursor.Y -= size.Height;
                            break;
                    }
                    break;

                case LabelAnchorEnum.TopRight:
                    // For right-side anchors X counts leftward from the right edge; the returned
                    // point is the box's right edge, so the shifts push it right.
                    ptCursor.X = gridRect.Width - ptCursor.X;
                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.TopCenter:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.BottomCenter:
                            ptCursor.X += size.Width / 2;
                            break;
                        case ActivePointPositionEnum.TopLeft:
                        case ActivePointPositionEnum.CenterLeft:
                        case ActivePointPositionEnum.BottomLeft:
                            ptCursor.X += size.Width;
                            break;
                    }

                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.CenterLeft:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.CenterRight:
                            ptCursor.Y -= size.Height / 2;
                            break;
                        case ActivePointPositionEnum.BottomLeft:
                        case ActivePointPositionEnum.BottomCenter:
                        case ActivePointPositionEnum.BottomRight:
                            ptCursor.Y -= size.Height;
                            break;
                    }
                    break;

                case LabelAnchorEnum.BottomLeft:
                    // For bottom anchors Y counts upward from the bottom edge; the returned point
                    // is the box's bottom edge, so the shifts push it down.
                    ptCursor.Y = gridRect.Height - ptCursor.Y;
                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.TopCenter:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.BottomCenter:
                            ptCursor.X -= size.Width / 2;
                            break;
                        case ActivePointPositionEnum.TopRight:
                        case ActivePointPositionEnum.CenterRight:
                        case ActivePointPositionEnum.BottomRight:
                            ptCursor.X -= size.Width;
                            break;
                    }

                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.CenterLeft:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.CenterRight:
                            ptCursor.Y += size.Height / 2;
                            break;
                        case ActivePointPositionEnum.TopLeft:
                        case ActivePointPositionEnum.TopCenter:
                        case ActivePointPositionEnum.TopRight:
                            ptCursor.Y += size.Height;
                            break;
                    }
                    break;

                case LabelAnchorEnum.BottomRight:
                    ptCursor.X = gridRect.Width - ptCursor.X;
                    ptCursor.Y = gridRect.Height - ptCursor.Y;
                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.TopCenter:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.BottomCenter:
                            ptCursor.X += size.Width / 2;
                            break;
                        case ActivePointPositionEnum.TopLeft:
                        case ActivePointPositionEnum.CenterLeft:
                        case ActivePointPositionEnum.BottomLeft:
                            ptCursor.X += size.Width;
                            break;
                    }

                    switch (activePoint)
                    {
                        case ActivePointPositionEnum.CenterLeft:
                        case ActivePointPositionEnum.Center:
                        case ActivePointPositionEnum.CenterRight:
                            ptCursor.Y += size.Height / 2;
                            break;
                        case ActivePointPositionEnum.TopLeft:
                        case ActivePointPositionEnum.TopCenter:
                        case ActivePointPositionEnum.TopRight:
                            ptCursor.Y += size.Height;
                            break;
                    }
                    break;
            }
            // Converts back from grid-relative to view coordinates.
            ptCursor.Offset(gridRect.X, gridRect.Y);
            return ptCursor;
        }

        /// <summary>
        /// Limit coordinate in range
        /// </summary>
        private static int PlaceCoordinateInRange(int coordinate, int min, int max)
        {
            // Both bounds are inclusive, so a point exactly on the right or bottom edge is kept.
            if (coordinate < min)
                coordinate = min;
            else if (coordinate > max)
                coordinate = max;
            return coordinate;
        }

        /// <summary>
        /// Draw shape.
        /// </summary>
        /// <param name="chartControl">The chart control what contains shape</param>
        /// <param name="chart">The chart what contains shape</param>
        /// <param name="g">Graphics.</param>
        /// <param name="dm">Data model</param>
        /// <param name="gridRect">The rectangle of active grid of chart window</param>
        /// <param name="isNewShape">Is new shape.</param>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (chart.WindowId != WindowId)
                return;
            _isShapeDrawnLastTime = false;

            using (Font font = new Font(FontFamilyName, FontSize))
            {
                Size textSize = ChartLabel.GetTextSize(g, Text, font);
                // The view point is rebuilt from X and Y on every Draw. The text size is measured
                // first because the offset depends on it.
                ArViewMain = new Point[] { ConvertLblCoordToCursorPt(new Point(X, Y), gridRect, Anchor, ActivePointPosition, textSize) };
                // This resolves to the override below, which places the box by Anchor rather than
                // centring it.
                TextRect = GetTextRectangle(g, font, textSize);
                if (!IsGridRectIntersectsWithTextRect(gridRect))
                    return;
                using (System.Drawing.Brush brush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, 255)))
                using (System.Drawing.Pen framePen = (IsSelected) ? new System.Drawing.Pen(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255), 1) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid } : null)
                    ChartLabel.DrawLabel(g, ArViewMain, gridRect, TextRect, IsSelected, brush, framePen, Text, font, Angle, (int)Anchor);
                _isShapeDrawnLastTime = true;
            }            
        }

        protected override Rectangle GetTextRectangle(Graphics g, Font font, Size size)
        {
            Rectangle textRect;
            // The box is placed so that its corner on the Anchor's side is ArViewMain[0].
            switch (Anchor)
            {
                case LabelAnchorEnum.TopRight:
                    textRect = new Rectangle(new Point(ArViewMain[0].X - size.Width, ArViewMain[0].Y), size);
                    break;

                case LabelAnchorEnum.BottomLeft:
                    textRect = new Rectangle(new Point(ArViewMain[0].X, ArViewMain[0].Y - size.Height), size);
                    break;

                case LabelAnchorEnum.BottomRight:
                    textRect = new Rectangle(new Point(ArViewMain[0].X - size.Width, ArViewMain[0].Y - size.Height), size);
                    break;

                default:
                    textRect = new Rectangle(ArViewMain[0], size);
                    break;
            }
            // Example: a size of 40x12 becomes 44x14, with 2 pixels of padding at each side and 1
            // above and below.
            textRect.Inflate(2, 1);
            return textRect;
        }

        /// <summary>
        /// Copy parameters from specified shape.
        /// </summary>
        /// <param name="shape">Source shape for copy parameters.</param>
        public override void CopyFrom(ShapeBase shape)
        {
            var shapeLabel = shape as ShapeTextLabel;
            if (shapeLabel != null)
            {
                // The base copy covers text, font, angle and style; the label adds its offsets and
                // anchor.
                base.CopyFrom(shape);
                X = shapeLabel.X;
                Y = shapeLabel.Y;
                Anchor = shapeLabel.Anchor;
                ActivePointPosition = shapeLabel.ActivePointPosition;
                // Marks the window as already chosen, so a later Init does not take it from the
                // cursor again.
                isInitialized = true;
            }
        }
    }
}
