/*
 * Draws an ellipse whose axis runs between two chart points and whose height is derived from
 * Scale. Draw converts the points to pixels, measures the axis length and angle, and builds an
 * unrotated bounding box and five handles. It rotates the handles about the first point and passes
 * the box and the angle to ChartLabel.DrawEllipse. Init routes each edit by handle index: the
 * endpoints move one point, the midpoint moves the whole shape, and the two side handles change
 * Scale through ChangeScale. GetActivePtId and ChangeScale read the handles and cached angle left
 * by the last Draw, so hit-testing and scaling depend on that draw.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Класс описывает объект типа "Эллипс"
    /// </summary>
    public class ShapeEllipse : ShapeRectangle, ICommonProperties, IVisibleByPeriod, IParametersEllipse, IParametersRectangle
    {
        #region Fields

        /// <summary>
        /// Scale measured relative to GetScaleInCandlePrice; the setter keeps it from being 0.
        /// </summary>
        private double _scale;
        /// <summary>
        /// Fallback used when a scale would be 0 or the visible price range is empty.
        /// </summary>
        public static readonly double DefaultScale = 0.001;

        /// <summary>
        /// Axis angle in degrees, null until first computed; it is reset to null whenever an
        /// endpoint or the whole shape moves.
        /// </summary>
        private double? _angle;
        /// <summary>
        /// Cached sine and cosine of _angle, recomputed only when the angle changes.
        /// </summary>
        private double _sinAngle;
        private double _cosAngle;

        /// <summary>
        /// Handles in view pixels from the last Draw: 0 is the first endpoint, 1 the second
        /// endpoint, 2 the axis midpoint, and 3 and 4 the points half a height on either side of
        /// the midpoint. Handles 1 to 4 are rotated about handle 0.
        /// </summary>
        private Point[] ArViewActivePt;

        #endregion Fields

        #region Properties

        public override string ShapePropertiesKey
        {
            get { return "shapeEllipseProperties"; }
        }

        #region Parameters

        /// <summary>
        /// Масштаб эллипса (соотношение ширины и высоты)
        /// </summary>
        public double Scale
        {
            get { return _scale; }
            // A zero scale would make GetScaleInView return 0 and turn the pixel height in Draw
            // into a division by zero, so 0 is replaced by DefaultScale.
            set { _scale = (value == 0) ? DefaultScale : value; }
        }


        #endregion Parameters

        #endregion Properties

        #region Constructors

        public ShapeEllipse() : base()
        {
            DefaultName = "Ellipse";
            Name = DefaultName;
            // No angle yet; the first Draw computes it from the view points.
            _angle = null;
        }

        /// <summary>
        /// Copies appearance and Scale only; the points are not copied.
        /// </summary>
        public ShapeEllipse(ShapeBase shape) : this()
        {
            ShapeEllipse shapeEllipse = shape as ShapeEllipse;
            if (shapeEllipse != null)
            {
                Color = shapeEllipse.Color;
                Width = shapeEllipse.Width;
                Style = shapeEllipse.Style;
                IsDrawAsBackground = shapeEllipse.IsDrawAsBackground;
                Scale = shapeEllipse.Scale;
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Инициализация
        /// </summary>
        public override bool Init(NChartControl chartControl, Model.ChartCollection charts, Point pt)
        {
            // The default handle 1 covers placing the second point of a new shape.
            var actPt = 1;
            if (_stateBeforeEdit == null)
            {
                // The first click picks the window, places point 0 and seeds Scale with the
                // chart's current candle-price ratio. That makes scaleInView equal to the grid's
                // width-to-height ratio until the view changes.
                if (!IsFirstPointInitialized)
                {
                    WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
                    actPt = 0;
                    Scale = GetScaleInCandlePrice(charts[WindowId]);
                }
            }
            else
                actPt = _stateBeforeEdit.ActivePt;

            // Old handles are dropped so that no hit test uses them before the next Draw.
            ArViewActivePt = null;
            // Moving either endpoint changes the axis, so the cached angle is cleared.
            if (actPt == 0 || actPt == 1)
            {
                _angle = null;
                return ChangeOnePointOfLine(chartControl, charts, pt, actPt, actPt);
            }
            else if (actPt == 2)
            {
                _angle = null;
                return MoveLine(chartControl, charts, pt);
            }
            else if (actPt == 3 || actPt == 4)
            {
                // Side handles 3 and 4 change only Scale, and the result is also stored in
                // IsChanged. Index -1 from a missed hit falls through to false.
                IsChanged = ChangeScale(chartControl, charts[WindowId], pt, actPt);
                return IsChanged;
            }
            return false;
        }

        /// <summary>
        /// Works in the ellipse's unrotated frame: the cursor is rotated back about the first
        /// endpoint by the axis angle, and its vertical distance from the axis becomes the new half
        /// height. Example: width 200 and scaleInView 2 give a half height of 50. A cursor 100
        /// pixels off the axis gives newHeight 100 and a factor of 200/100/2/2 = 0.5, so Scale
        /// halves and the half height becomes 100.
        /// </summary>
        private bool ChangeScale(NChartControl chartControl, Chart.BaseChart chart, Point pt, int pointId)
        {
            var width = GetWidthAndCalculateAngleByViewCoordinates();
            // A zero-length axis has no direction to scale against.
            if (width == 0) return false;
            var center = MakeEllipseHorizontal(width);
            var scaleInView = GetScaleInView(chart, chart.GridRect, width);
            var hInPix = width / scaleInView / 2.0;

            // The y of handle 3 before rotation.
            var oldHeight = center[0].Y + (int)hInPix;

            pt.Offset(-center[0].X, -center[0].Y);
            // Rotating by 360 minus the angle undoes the ellipse's tilt.
            var angle2 = CalcSubs.ConvertToRadians(360 - _angle ?? 0);
            var cosin2 = Math.Cos(angle2);
            var sinus2 = Math.Sin(angle2);
            pt = new Point((int)(pt.X * cosin2 - pt.Y * sinus2), (int)(pt.X * sinus2 + pt.Y * cosin2));
            pt.Offset(center[0]);

            // Since the int part of hInPix cancels out, this equals the distance of the unrotated
            // cursor from the axis row.
            var newHeight = Math.Abs((int)hInPix + (pt.Y - oldHeight));

            // A cursor on the axis gives 0 and leaves Scale unchanged, yet the call still reports
            // a change.
            if (newHeight != 0 && scaleInView != 0)
            {
                var newHInPrice = width / newHeight / 2 / scaleInView;
                Scale *= newHInPrice;
            }

            return true;
        }

        /// <summary>
        /// Returns the bars that fit on screen per price step of the visible range. Example: 100
        /// bars, a range of 2.0 and precision 2 give 100 / (2.0 × 100) = 0.5. An empty range
        /// returns DefaultScale.
        /// </summary>
        private double GetScaleInCandlePrice(Chart.BaseChart chart)
        {
            var barCountInScreen = ((Model.StockChartDataModel)chart.DataMdl).GetMaxBarCountInScreen(chart.ChartClientWidth());
            var realHeightTimesInPricePrecision = (chart.AxisRangeY.End - chart.AxisRangeY.Begin);
            if (realHeightTimesInPricePrecision != 0)
                return barCountInScreen / (realHeightTimesInPricePrecision * (Math.Pow(10, chart.DataMdl.Precision)));
            return DefaultScale;
        }

        public override void MagnetPoint(int magnetSens, NChartControl chartControl, Chart.BaseChart chart, Model.BaseDataModel dm)
        {
            // Snapping applies only while an endpoint is being edited, and only in window 0.
            if (_stateBeforeEdit != null && WindowId == 0 && _stateBeforeEdit.ActivePt < 2)
                MagnetPoint(magnetSens, chartControl, chart, dm, _stateBeforeEdit.ActivePt, _stateBeforeEdit.ActivePt);
        }

        #region Overlay & Drawing

        public override void Draw(NChartControl chartControl, Chart.BaseChart chart, Graphics g, Model.BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // Nothing is drawn until both axis points are placed.
            if (!IsSecondPointInitialized)
            {
                return;
            }
            if (chart.WindowId == WindowId)
            {
                _isShapeDrawnLastTime = false;
                NVector2DD[] ar = new NVector2DD[2];
                double x;
                for (int i = 0; i < 2; i++)
                {
                    x = dm.GetXCoordinateByTime(Time[i].Ticks, true);
                    ar[i] = new NVector2DD(x, Value[i]);
                }
                // View coordinates, handles and the drawn flag are refreshed only when the axis
                // crosses the grid; otherwise the previous handles remain and
                // _isShapeDrawnLastTime stays false.
                if (ShapeTrendline.IsLineIntersectsGridRect(false, chart, dm, new List<NVector2DD[]> { ar }))
                {
                    // перевод из internal координат в координаты main view
                    CalcSubs.ConvertCoordsToView(chartControl, chart, ar, out ArViewMain);
                    var width = GetWidthAndCalculateAngleByViewCoordinates();
                    var arViewMainHorizontal = MakeEllipseHorizontal(width);
                    var scaleInView = GetScaleInView(chart, gridRect, width);
                    // Half height in pixels. Example: width 200 on an 800x400 grid, with Scale
                    // equal to the candle-price scale, gives scaleInView 2 and a half height of
                    // 50.
                    var height = (width == 0 ? 0 : width / scaleInView / 2.0);

                    // main bounds : optional
                    ArViewActivePt = new Point[5];
                    ArViewActivePt[0] = new Point(arViewMainHorizontal[0].X, arViewMainHorizontal[0].Y);
                    ArViewActivePt[1] = new Point(arViewMainHorizontal[1].X, arViewMainHorizontal[1].Y);
                    ArViewActivePt[2] = new Point(ArViewActivePt[0].X + (ArViewActivePt[1].X - ArViewActivePt[0].X) / 2, ArViewActivePt[0].Y);
                    ArViewActivePt[3] = new Point(ArViewActivePt[2].X, arViewMainHorizontal[0].Y + (int)(height));
                    ArViewActivePt[4] = new Point(ArViewActivePt[2].X, arViewMainHorizontal[0].Y - (int)(height));

                    // Turns the two axis points into the top-left and bottom-right corners of the
                    // unrotated bounding box.
                    arViewMainHorizontal[0].Y -= (int)height;
                    arViewMainHorizontal[1].Y += (int)height;

                    // rotation
                    for (int i = 1; i < ArViewActivePt.Length; i++)
                    {
                        ArViewActivePt[i].Offset(-ArViewActivePt[0].X, -ArViewActivePt[0].Y);
                        ArViewActivePt[i] = new Point((int)(ArViewActivePt[i].X * _cosAngle - ArViewActivePt[i].Y * _sinAngle), (int)(ArViewActivePt[i].X * _sinAngle + ArViewActivePt[i].Y * _cosAngle));
                        ArViewActivePt[i].Offset(ArViewActivePt[0]);
                    }

                    // call ellipse drawing method
                    byte bUpr = (byte)(Color.A / 2);
                    using (Brush brushMain = IsDrawAsBackground ? new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, bUpr)) : null)
                    {
                        Pen pen = IsDrawAsBackground ? null : new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255));
                        if (!IsDrawAsBackground)
                        {
                            pen.DashStyle = IndicatorExtensions.ToSystemDrawingDashStyle(Style);
                            pen.Width = (int)Width;
                        }
                        {
                            // The handle brush and pen exist only while the shape is selected.
                            using (SolidBrush brushHandler = IsSelected ? new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)) : null)
                            {
                                Pen penHandler = IsSelected ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) : null;
                                if (IsSelected)
                                {
                                    penHandler.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                                    penHandler.Width = 1.0f;
                                }
                                Chart.ChartLabel.DrawEllipse(g, arViewMainHorizontal, _angle ?? 0, gridRect, IsSelected, ArViewActivePt, brushMain, pen, brushHandler, penHandler);
                                if (pen != null) pen.Dispose();
                                if (penHandler != null) penHandler.Dispose();
                            }
                        }
                    }
                    _isShapeDrawnLastTime = true;
                }
            }
        }

        private double GetScaleInView(Chart.BaseChart chart, System.Drawing.Rectangle gridRect, double width)
        {
            // Computes Scale × (grid width ÷ grid height) ÷ candle-price scale, which Draw uses as
            // axis length over full height in pixels. Returns 0 when the candle-price scale is 0.
            var relationXToY = (double)gridRect.Width / (double)gridRect.Height;
            var scaleInCandlePrice = GetScaleInCandlePrice(chart);
            if (scaleInCandlePrice != 0)
                return Scale * relationXToY / scaleInCandlePrice;
            else
                return 0;
        }


        private double GetWidthAndCalculateAngleByViewCoordinates()
        {
            // поиск width и angle среди ArViewMain
            double locAngle = 0;
            double locWidth = 0;
            // Without exactly two view points, the width and angle stay 0.
            if (ArViewMain != null && ArViewMain.Length == 2)
            {
                // The pixel length comes from Pythagoras and is truncated; the angle comes from
                // the arctangent of dy/dx, with 180 added when dx is negative to reach the left
                // half. Example: dx -3 and dy 4 give atan(-4/3) ≈ -53.13°, plus 180 = 126.87°,
                // with length 5.
                int X = ArViewMain[1].X - ArViewMain[0].X;
                int Y = ArViewMain[1].Y - ArViewMain[0].Y;
                locWidth = (int)Math.Sqrt(X * X + Y * Y);
                locAngle = CalcSubs.ConvertToDegrees(Math.Atan((double)Y / (double)X));
                if (X < 0) locAngle += 180;
            }

            // Sine and cosine are recomputed only when the angle differs from the cached one.
            if (!_angle.HasValue || _angle != locAngle)
            {
                _angle = locAngle;
                double angleInRadians = CalcSubs.ConvertToRadians(locAngle);
                _cosAngle = Math.Cos(angleInRadians);
                _sinAngle = Math.Sin(angleInRadians);
            }

            return locWidth;
        }

        private Point[] MakeEllipseHorizontal(double width)
        {
            // Returns point 0 and a point width pixels to its right on the same row, laying the
            // axis flat; both points are empty when view coordinates are missing.
            Point[] arViewMainHorizontal = new Point[2];
            if (ArViewMain == null || ArViewMain.Length < 2)
            {
                arViewMainHorizontal[0] = new Point();
                arViewMainHorizontal[1] = new Point();
            }
            else
            {
                arViewMainHorizontal[0] = new Point(ArViewMain[0].X, ArViewMain[0].Y);
                arViewMainHorizontal[1] = new Point(ArViewMain[0].X + (int)width, ArViewMain[0].Y);
            }
            return arViewMainHorizontal;
        }

        #endregion Overlay & Drawing

        #region EventHandlers

        /// <summary>
        /// Проверяет, находится ли shape под курсором
        /// </summary>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, Chart.BaseChart chart, Model.BaseDataModel dm)
        {
            // Uses the handles from the last successful Draw, so an undrawn shape cannot be hit;
            // only the third cursor point in arrPt is tested.
            if (!_isShapeDrawnLastTime)
                return false;
            return GetActivePtId(arrPt[2]) >= 0;
        }

        private int GetActivePtId(Point pt)
        {
            // Inflating an empty rectangle by 12 on each side gives a 24-by-24 pixel box around
            // the cursor.
            Rectangle rc = new Rectangle(pt, System.Drawing.Size.Empty);
            rc.Inflate(12, 12);
            if (ArViewActivePt != null)
            {
                for (int i = 0; i < ArViewActivePt.Length; i++)
                {
                    // The midpoint handle is checked last, so where it overlaps an endpoint or
                    // side handle, the other handle wins.
                    if (i == 2) continue;
                    if (rc.Contains(ArViewActivePt[i]))
                    {
                        return i;
                    }
                }

                if (rc.Contains(ArViewActivePt[2]))
                    return 2;
            }
            return -1;
        }

        public override void SetActivePt(Point pt)
        {
            // Captures the state once per edit; ActivePt is -1 when no handle is near, and Init
            // then returns false.
            if (_isShapeDrawnLastTime && _stateBeforeEdit == null)
            {
                _stateBeforeEdit = new RectangleStateBeforeEdit() { Time = Time, Value = Value, ArViewMainLine = ArViewMain };
                _stateBeforeEdit.ActivePt = GetActivePtId(pt);
            }
        }


        #endregion EventHandlers

        /// <summary>
        /// Копирует параметры shape-а из шаблона shapeDefault
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            // Copies only from another ellipse: the base parameters first, then Scale.
            ShapeEllipse shapeEllipse = shape as ShapeEllipse;
            if (shapeEllipse != null)
            {
                base.CopyFrom(shape);
                Scale = shapeEllipse.Scale;
            }
        }

        #endregion Methods

    }
}
