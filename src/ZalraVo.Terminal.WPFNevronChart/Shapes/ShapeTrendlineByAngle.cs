/*
 * Draws a trendline defined by its first point, an angle in degrees and a length in screen pixels,
 * rather than by two free points. While the line is new or being edited, the angle and pixel
 * length are read back from the two view points. After CopyFrom changes the angle or first point,
 * or when IsDefinedInIndicator is set, the second point is rebuilt from the angle and length. When
 * the scale, grid or zoom changes, only the second value moves, so the drawn slope keeps the
 * angle. The last grid rectangle, scale range and zoom id are kept between Draw calls to detect
 * those changes.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Point = System.Drawing.Point;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeTrendlineByAngle : ShapeTrendline
    {
        public override string ShapePropertiesKey
        {
            get
            {
                return "shapeTrendlineByAngleProperties";
            }
        }

        /// <summary>
        /// Length of the line in view pixels, truncated to an integer. It is set from the view
        /// points while a line is new or edited, and used with Angle to rebuild the second point.
        /// </summary>
        public int LineLengthInPixel { get; set; }

        /// <summary>
        /// When true, the next Draw first measures LineLengthInPixel from the existing two points
        /// through RecalculateLength, which clears the flag, and then rebuilds the second point.
        /// </summary>
        public bool IsDefinedInIndicator { get; set; }

        /// <summary>
        /// Degrees counterclockwise from the positive X direction on screen, kept to one decimal in
        /// the range from 0 up to but not including 360.
        /// </summary>
        public double Angle
        {
            get { return _angle; }
            set
            {
                // Rounding comes before wrapping, so 725.04 becomes 5.0 and -30 becomes 330. The
                // remainder alone leaves negative input negative, hence the correction below it.
                _angle = Math.Round(value, 1);

                _angle %= 360d;
                if (_angle < 0)
                    _angle += 360;
            }
        }

        /// <summary>
        /// Axis-aligned angles, for which Draw skips the tangent-based Y adjustment.
        /// </summary>
        private bool IsSpecialAngle { get { return _angle == 0 || _angle == 90 || _angle == 180 || _angle == 270; } }

        /// <summary>
        /// Axis range, grid rectangle and zoom id from the previous Draw; a difference in any of
        /// them triggers the slope correction in Draw.
        /// </summary>
        private Rect _prevGrdRectInScale;
        private Rectangle _prevGridRect;
        private int _prevZoomId;


        /// <summary>
        /// Set by CopyFrom when the angle or first point differs, and cleared after Draw rebuilds
        /// the second point.
        /// </summary>
        private bool _isPropertiesChanged;

        private double _angle;


        public ShapeTrendlineByAngle() : base()
        {
            // DateTime.MinValue marks an unset point; both points start unset.
            _time = new DateTime[2] { DateTime.MinValue, DateTime.MinValue };
            _value = new double[2];
            DefaultName = "Trendline by Angle";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            IsRaw = true;
            _isPropertiesChanged = false;
            IsDefinedInIndicator = false;
        }

        /// <summary>
        /// Only color, width, style and raw mode are taken from another trendline; points and angle
        /// keep their defaults.
        /// </summary>
        public ShapeTrendlineByAngle(ShapeBase shape) : this()
        {
            ShapeTrendline shapeBase = shape as ShapeTrendline;
            if (shapeBase != null)
            {
                Color = shapeBase.Color;
                Width = shapeBase.Width;
                Style = shapeBase.Style;
                IsRaw = shapeBase.IsRaw;
            }
        }

        public override void CopyFrom(ShapeBase shape)
        {
            ShapeTrendlineByAngle shapeBase = shape as ShapeTrendlineByAngle;
            if (shapeBase != null)
            {
                // The comparison uses the rounded angle, so a difference below one decimal does
                // not count as a change.
                double angle = Math.Round(shapeBase.Angle, 1);
                if (Angle != angle || Time[0] != shapeBase.Time[0] || Value[0] != shapeBase.Value[0])
                {
                    _isPropertiesChanged = true;
                }
                base.CopyFrom(shape);

                // The change flag was raised while Angle, Time[0] and Value[0] still held their
                // old values; the angle itself is assigned after the base copy.
                Angle = angle;
            }
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (!IsInitialized)
                return;

            if (chart.WindowId == WindowId)
            {
                _isShapeDrawnLastTime = false;

                // Scale-space points from the stored times and values. ArViewMain then holds their
                // view positions, which every branch below reads.
                NVector2DD[] arr2DD = ConvertScaleToTempCoordinates(dm);

                CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);

                // Visible X range of the data model and Y range of the chart, compared with the
                // previous draw to detect scrolling or rescaling.
                Rect rctInScale = new Rect(new System.Windows.Point(dm.AxisRangeX.Begin, chart.AxisRangeY.Begin), new System.Windows.Point(dm.AxisRangeX.End, chart.AxisRangeY.End));

                if (isNewShape || IsEditing)
                {
                    // The angle is recomputed from the view points unless a stored horizontal
                    // angle (0 or 180) still has equal Y, or a stored vertical one (90 or 270)
                    // still has equal X. In those cases the axis-aligned angle stays as it is.
                    if ((Angle != 0 && Angle != 180 || ArViewMain[0].Y != ArViewMain[1].Y) &&
                        (Angle != 90 && Angle != 270 || ArViewMain[0].X != ArViewMain[1].X)
                        )
                    {
                        // E.g. start (100,200) and end (170,130): both deltas are 70 and Y falls
                        // on screen, so the angle is 45. The length is 98 pixels, the square root
                        // of 9800 (98.99) truncated.
                        Angle = CalculateAngleByViewCoords(ArViewMain[0].X, ArViewMain[0].Y, ArViewMain[1].X, ArViewMain[1].Y);

                        //ViewCoords start
                        double diffX = ArViewMain[1].X - ArViewMain[0].X;
                        double diffY = ArViewMain[1].Y - ArViewMain[0].Y;
                        LineLengthInPixel = (int)Math.Sqrt(diffX * diffX + diffY * diffY);
                    }
                }
                else if (_isPropertiesChanged || IsDefinedInIndicator)
                {
                    if (IsDefinedInIndicator)
                        RecalculateLength(chartControl, chart, arr2DD);

                    //arr2DD[1] Coordinates calculation start
                    if (Angle == 0)
                    {
                        Point p = new Point(ArViewMain[0].X + LineLengthInPixel, ArViewMain[0].Y);
                        NVector2DD p2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                        DateTime timeByX;
                        // The X position is converted back to a bar time; if that fails, Time[1]
                        // keeps its previous value.
                        if (chart.DataMdl.GetTimeByPosOnXAxis(p2D.X, out timeByX, true))
                            Time[1] = timeByX;
                        //Value[0] value is used because of the raw algorithm, because the Y coordinate would be automatically set to the closet real value
                        Value[1] = Value[0];
                    }
                    else if (Angle == 90)
                    {
                        // 90 degrees points up on screen, so the length is subtracted from Y.
                        Point p = new Point(ArViewMain[0].X, ArViewMain[0].Y - LineLengthInPixel);
                        NVector2DD p2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                        //Time[0] Date is used because of the raw algorithm, because the X point coordinates are set to the closest point on grid x axe.
                        Time[1] = Time[0];
                        Value[1] = p2D.Y;
                    }
                    else if (Angle == 180)
                    {
                        Point p = new Point(ArViewMain[0].X - LineLengthInPixel, ArViewMain[0].Y);
                        NVector2DD p2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                        DateTime timeByX;
                        if (chart.DataMdl.GetTimeByPosOnXAxis(p2D.X, out timeByX, true))
                            Time[1] = timeByX;
                        //Value[0] value is used because of the raw algorithm, because the Y coordinate would be automatically set to the closet real value
                        Value[1] = Value[0];
                    }
                    else if (Angle == 270)
                    {
                        // 270 degrees points down, so the length is added to Y.
                        Point p = new Point(ArViewMain[0].X, ArViewMain[0].Y + LineLengthInPixel);
                        NVector2DD p2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                        Time[1] = Time[0];
                        Value[1] = p2D.Y;
                    }
                    else
                    {
                        double angleInRadians = CalcSubs.ConvertToRadians(Angle);

                        //Calc X
                        double temp = LineLengthInPixel * Math.Cos(angleInRadians);
                        // E.g. angle 45 and length 100: cosine and sine both give 70.7, truncated
                        // to 70, so the end lies 70 pixels right of and 70 pixels above the start.
                        Point p = new Point(ArViewMain[0].X + (int)temp, ArViewMain[0].Y - (int)(Math.Sin(angleInRadians) * LineLengthInPixel));
                        NVector2DD p2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                        DateTime timeByX;
                        if (chart.DataMdl.GetTimeByPosOnXAxis(p2D.X, out timeByX, true))
                            Time[1] = timeByX;

                        // If the end snapped onto the start's bar, it is moved one bar away so the
                        // line keeps a nonzero X extent. It moves left for angles between 90 and
                        // 270 and right otherwise.
                        if (Time[1] == Time[0])
                        {
                            int barsCount = (Angle > 90 && Angle < 270) ? -1 : 1;
                            Time[1] = BarPerodOperations.DateAdd(((StockChartDataModel)dm).Periodicity, Time[1], barsCount);
                        }

                        // Snapping the time moved the end's X, so view coordinates are rebuilt
                        // before Y is derived.
                        arr2DD = ConvertScaleToTempCoordinates(dm);
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);

                        //Calc Y
                        temp = ArViewMain[1].X - ArViewMain[0].X;
                        // Y comes from the snapped X distance times the tangent, so the drawn
                        // slope matches the angle even though the length may not. E.g. angle 45
                        // with the end snapped 65 pixels to the right gives a rise of 65 pixels.
                        int diffY = (int)(Math.Tan(angleInRadians) * temp);
                        p = new Point(ArViewMain[1].X, ArViewMain[0].Y - diffY);

                        p2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                        Value[1] = p2D.Y;
                    }
                    //arr2DD[1] Coordinates calculation end
                    _isPropertiesChanged = false;
                }
                else
                {
                    // Only a change of scale range, grid or zoom moves the second value. The times
                    // stay fixed, and Value[1] is recomputed so the line keeps its on-screen
                    // angle.
                    if (!Rect.Equals(_prevGrdRectInScale, rctInScale) || !_prevGridRect.Equals(gridRect) || _prevZoomId != dm._zoomInfo.CurrentZoomId)
                    {
                        double angleInRadians = CalcSubs.ConvertToRadians(Angle);

                        double temp = ArViewMain[1].X - ArViewMain[0].X;

                        // At 0 and 180 the two values already match, and vertical lines at 90 and
                        // 270 have no slope to keep.
                        if (!IsSpecialAngle)
                        {
                            int diffY = (int)(Math.Tan(angleInRadians) * temp);
                            Point p = new Point(ArViewMain[1].X, ArViewMain[0].Y - diffY);

                            NVector2DD pt2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, p);
                            Value[1] = pt2D.Y;
                        }
                    }
                }

                // These are stored in every branch, so the next Draw compares against this one.
                _prevGridRect = gridRect;
                _prevGrdRectInScale = rctInScale;
                _prevZoomId = dm._zoomInfo.CurrentZoomId;

                // Rebuilt because the branches above may have changed Time[1] and Value[1]. The
                // array's third slot starts at its default and is passed by reference to
                // AddRawPoint.
                arr2DD = ConvertScaleToTempCoordinates(dm);

                AddRawPoint(IsRaw, chart, dm, ref arr2DD);

                // When the line lies entirely outside the grid, nothing is drawn and
                // _isShapeDrawnLastTime stays false.
                if (IsLineIntersectsGridRect(IsRaw, chart, dm, new List<NVector2DD[]> { arr2DD }))
                {
                    string label = string.Empty;
                    int idxEditingPt = 0;
                    // The measurement label is built only while one of the two end points (active
                    // index 0 or 1) is dragged.
                    if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 2)
                    {
                        label = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arr2DD[0].Y, arr2DD[1].Y);

                        idxEditingPt = _stateBeforeEdit.ActivePt;
                    }
                    CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);

                    Pen pen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = Style.ToSystemDrawingDashStyle(), Width = (int)Width };
                    using (Pen myPen = pen)
                    {
                        Pen penEditing;
                        // A non-solid line gets a separate solid pen for the editing marks; a
                        // solid line uses its own pen for both.
                        if (Style != IndicatorLineStyles.Solid)
                            penEditing = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (int)Width };
                        else
                            penEditing = myPen;

                        using (Pen myPenEditing = penEditing)
                        {
                            using (SolidBrush sb = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, System.Windows.Media.Colors.White.A)))
                            {
                                // A label brush is created only when there is a label to draw.
                                using (System.Drawing.Brush b = string.IsNullOrEmpty(label) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, System.Windows.Media.Colors.Black.A)))
                                {
                                    ChartLabel.DrawTrendline(myPen, myPenEditing, g, ArViewMain, gridRect, IsSelected, sb, b, label, idxEditingPt, chart.AxisLabelFont, isDrawSecondPointRectange: true, isDrawMiddlePointRectangle: true);

                                    // While the shape is first drawn, a dashed horizontal line
                                    // runs from the start point to the right edge of the grid as a
                                    // zero-degree reference.
                                    if (isNewShape)
                                    {
                                        DrawAdditionalLine(g, ArViewMain[0], gridRect);
                                    }
                                }
                            }
                        }
                    }
                    _isShapeDrawnLastTime = true;
                }
            }
        }

        /// <summary>
        /// Measures LineLengthInPixel as the view distance between the current two points. It falls
        /// back to 100 pixels when the points share X, the angle is vertical, or any step throws.
        /// The flag is cleared at the end, so this runs once per setting.
        /// </summary>
        private void RecalculateLength(NChartControl chartControl, BaseChart chart, NVector2DD[] arr2DD)
        {
            try
            {
                if (arr2DD[0].X == arr2DD[1].X || Angle == 90 || Angle == 270)
                {
                    LineLengthInPixel = 100;
                }
                else
                {
                    Point[] arr;
                    CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out arr);
                    //ViewCoords start
                    double diffX = arr[1].X - arr[0].X;
                    double diffY = arr[1].Y - arr[0].Y;
                    LineLengthInPixel = (int)Math.Sqrt(diffX * diffX + diffY * diffY);
                }
            }
            catch
            {
                LineLengthInPixel = 100;
            }
            IsDefinedInIndicator = false;
        }

        /// <summary>
        /// Converts Time and Value into scale coordinates, with X taken from the data model's time
        /// axis. The array has three slots, but only the first two are filled here.
        /// </summary>
        private NVector2DD[] ConvertScaleToTempCoordinates(BaseDataModel dm)
        {
            NVector2DD[] arr2DD = new NVector2DD[3];
            double x;

            for (int i = 0; i < 2; i++)
            {
                x = dm.GetXCoordinateByTime(Time[i].Ticks, true);
                arr2DD[i] = new NVector2DD(x, Value[i]);
            }
            return arr2DD;
        }

        /// <summary>
        /// Returns the screen angle from the first point to the second, in degrees. It takes the
        /// arctangent of the absolute slope, then places it in a quadrant, with view Y growing
        /// downward. From (0,0): (10,-10) gives 45, (-10,-10) gives 135, (-10,10) gives 225 and
        /// (10,10) gives 315. With equal X and different Y, the infinite ratio gives 90, or 270
        /// when the second point is lower.
        /// </summary>
        private static double CalculateAngleByViewCoords(int x0, int y0, int x1, int y1)
        {
            double diffX = Math.Abs(x1 - x0);
            double angleInRadians = Math.Atan(Math.Abs(y1 - y0) / diffX);
            double angle = CalcSubs.ConvertToDegrees(angleInRadians);

            if (x1 > x0)
            {
                if (y1 > y0)
                    angle = 360 - angle;
            }
            else
            {
                if (y1 > y0)
                    angle += 180;
                else
                    angle = 180 - angle;
            }

            return angle;
        }


        /// <summary>
        /// Appends the angle to the base label after a slash and a degree sign, e.g. ending in
        /// "/45˚".
        /// </summary>
        protected override string GetEditingLabel(BaseDataModel dm, double x1, double x2, double y1, double y2)
        {
            string labelByBase = base.GetEditingLabel(dm, x1, x2, y1, y2);
            return string.Format("{0}/{1}˚", labelByBase, Angle);
        }

        private void DrawAdditionalLine(Graphics g, Point pt, Rectangle gridRect)
        {
            // The reference line is always dashed and one pixel wide, regardless of the shape's
            // own style and width.
            using (Pen myPen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Dash, Width = 1 })
            {
                ChartLabel.DrawHorizontalRawToRightSide(myPen, g, pt, gridRect);
            }
        }
    }
}
