/*
 * Builds and draws a triangle from up to three points placed one at a time, filled
 * half-transparent by default or outlined with the shape's pen. A fourth view point at the
 * vertices' centroid serves as the drag handle. PrepareToMove sets the active point to 3, so Init
 * shifts all vertices through MoveLine, while active points 0 to 2 move a single vertex. Draw also
 * handles a partly placed triangle by counting the leading points whose time is set.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeTriangle : ShapeTrendline, ICommonProperties, IVisibleByPeriod, IParametersRectangle, IShapeProperties
    {
        public override string ShapePropertiesKey
        {
            get
            {
                return "shapeTriangleProperties";
            }
        }

        public bool IsDrawAsBackground { get; set; }

        /// <summary>
        /// The third point counts as placed once its time differs from DateTime.MinValue.
        /// </summary>
        public bool IsThirdPointInitialized { get { return _time[2] != DateTime.MinValue; } }

        /// <summary>
        /// Index of the vertex placed by the latest InitNext call; -1 before placement starts.
        /// </summary>
        protected int _initialisingPointId;


        public ShapeTriangle() : base()
        {
            // Three unset points. MinValue marks a point as unset, and Draw stops counting at the
            // first such point.
            _time = new DateTime[3] { DateTime.MinValue, DateTime.MinValue, DateTime.MinValue };
            _value = new double[3];
            DefaultName = "Triangle";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.Blue;
            IsDrawAsBackground = true;
            _initialisingPointId = -1;
        }

        /// <summary>
        /// Style and background mode are taken only from another triangle; any other shape leaves
        /// the defaults.
        /// </summary>
        public ShapeTriangle(ShapeBase shape) : this()
        {
            ShapeTriangle shapeBase = shape as ShapeTriangle;
            if (shapeBase != null)
            {
                Color = shapeBase.Color;
                Width = shapeBase.Width;
                Style = shapeBase.Style;

                IsDrawAsBackground = shapeBase.IsDrawAsBackground;
            }
        }

        /// <summary>
        /// Acts only during an edit. Active point 3 is the centroid handle and moves the whole
        /// triangle; any other value moves just that vertex. Without edit state nothing changes and
        /// false is returned.
        /// </summary>
        public override bool Init(NChartControl chartControl, ChartCollection charts, System.Drawing.Point pt)
        {
            if (_stateBeforeEdit != null)
            {
                int idEditingPt = _stateBeforeEdit.ActivePt;
                if (idEditingPt == 3)
                    return MoveLine(chartControl, charts, pt);
                else
                    return ChangeOnePointOfLine(chartControl, charts, pt, idEditingPt, idEditingPt);
            }
            return false;
        }

        /// <summary>
        /// Each call places the next vertex at the cursor, and the first call also picks the chart
        /// window under the cursor. The index then runs 0, 1, 2, and once it passes 3 the call
        /// returns false.
        /// </summary>
        public bool InitNext(NChartControl chartControl, ChartCollection charts, System.Drawing.Point pt)
        {
            if (_initialisingPointId < 0)
            {
                WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
            }
            _initialisingPointId++;

            if (_initialisingPointId < 0 || _initialisingPointId > 3)
                return false;

            return ChangeOnePointOfLine(chartControl, charts, pt, _initialisingPointId, _initialisingPointId);
        }

        /// <summary>
        /// Shifts every vertex by the cursor's offset from the centroid handle recorded when the
        /// edit began. E.g. handle (100,50) and cursor (110,40) give an offset of (10,-10), moving
        /// a vertex from (80,60) to (90,50).
        /// </summary>
        protected override bool MoveLine(NChartControl chartControl, ChartCollection charts, System.Drawing.Point pt)
        {
            if (WindowId >= 0 && WindowId < charts.Count && ArViewMain != null && _stateBeforeEdit != null)
            {
                Size diff = new Size(pt.X - _stateBeforeEdit.ArViewMainLine[3].X, pt.Y - _stateBeforeEdit.ArViewMainLine[3].Y);

                Point[] arr = new Point[3];

                for (int i = 0; i < 3; i++)
                {
                    arr[i] = Point.Add(_stateBeforeEdit.ArViewMainLine[i], diff);
                }

                NVector2DD[] arr2D;

                // Back in scale space, times snap through the data model and values are rounded to
                // the chart's Y label format. If any vertex falls off the time axis, false is
                // returned and IsChanged is not set.
                CalcSubs.ConvertCoordsToScale2D(chartControl, charts[WindowId], arr, out arr2D);
                DateTime timeByX;
                for (int i = 0; i < arr2D.Length; i++)
                {
                    if (charts.DataMdl.GetTimeByPosOnXAxis(arr2D[i].X, out timeByX, true))
                    {
                        Time[i] = timeByX;
                        Value[i] = GetRoundedDouble(arr2D[i].Y, charts[WindowId].YLabelFormat);
                    }
                    else
                        return false;
                }

                IsChanged = true;
                return true;
            }
            return false;
        }

        public override void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // The magnet applies only to vertices (active point below 3) and only in window 0.
            if (_stateBeforeEdit != null && WindowId == 0 && _stateBeforeEdit.ActivePt < 3)
            {
                MagnetPoint(magnetSens, chartControl, chart, dm, _stateBeforeEdit.ActivePt, _stateBeforeEdit.ActivePt);
            }
        }

        /// <summary>
        /// Left empty, so the base trendline's line magnet has no effect on triangles.
        /// </summary>
        public override void MagnetLine(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (!IsFirstPointInitialized)
                return;

            if (chart.WindowId == WindowId)
            {
                _isShapeDrawnLastTime = false;

                // Four slots: the three vertices, plus the centroid in slot 3.
                NVector2DD[] arr2DD = (new NVector2DD[4]);
                double x;
                // E.g. with the third time unset, the loop stops at i = 2 and two points are
                // counted.
                int cntInitializedPt = Time.Length;
                double sumX = 0;
                double sumY = 0;
                for (int i = 0; i < Time.Length; i++)
                {
                    if (_time[i] == DateTime.MinValue)
                    {
                        cntInitializedPt = i;
                        break;
                    }
                    x = dm.GetXCoordinateByTime(Time[i].Ticks, true);
                    arr2DD[i] = new NVector2DD(x, Value[i]);
                    sumX += arr2DD[i].X;
                    sumY += arr2DD[i].Y;
                }

                // The centroid is set only for a complete triangle, e.g. X values 10, 20 and 30
                // give 20.
                if (cntInitializedPt == 3)
                {
                    arr2DD[3].X = sumX / 3;
                    arr2DD[3].Y = sumY / 3;
                }

                // The bounding box of the placed points, as its minimum and maximum corners, is
                // passed as a two-point line to the visibility test.
                NVector2DD[] gridRectCoords = new NVector2DD[2];
                gridRectCoords[0].X = gridRectCoords[1].X = arr2DD[0].X;
                gridRectCoords[0].Y = gridRectCoords[1].Y = arr2DD[0].Y;
                for (int i = 1; i < cntInitializedPt; i++)
                {
                    gridRectCoords[0].X = Math.Min(gridRectCoords[0].X, arr2DD[i].X);
                    gridRectCoords[0].Y = Math.Min(gridRectCoords[0].Y, arr2DD[i].Y);

                    gridRectCoords[1].X = Math.Max(gridRectCoords[1].X, arr2DD[i].X);
                    gridRectCoords[1].Y = Math.Max(gridRectCoords[1].Y, arr2DD[i].Y);
                }
                
                if (IsLineIntersectsGridRect(false, chart, dm, new List<NVector2DD[]> { gridRectCoords }))
                {                    
                    string[] otherPtsLabels = null;
                    int idxEditingPt = 0;
                    // While a vertex is dragged, each of the other two vertices gets a label
                    // measured from the dragged one, in vertex order.
                    if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 3)
                    {
                        idxEditingPt = _stateBeforeEdit.ActivePt;
                        otherPtsLabels = new string[2];
                        int idxLable = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            if (i != _stateBeforeEdit.ActivePt)
                            {
                                otherPtsLabels[idxLable++] = GetEditingLabel(dm, Time[_stateBeforeEdit.ActivePt].Ticks, Time[i].Ticks, arr2DD[_stateBeforeEdit.ActivePt].Y, arr2DD[i].Y);
                            }
                        }
                    }

                    CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);

                    // The fill uses half the color's alpha, e.g. 255 becomes 127.
                    byte transparentForBackground = (byte)(Color.A / 2);
                    Pen pen;
                    // In background mode there is no outline pen, and the fill brush exists only
                    // once all three points are placed. Otherwise the outline uses the shape's
                    // style and width.
                    if (IsDrawAsBackground)
                        pen = null;
                    else
                        pen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = Style.ToSystemDrawingDashStyle(), Width = (int)Width };
                    using (Pen myPen = pen)
                    {
                        using (System.Drawing.Brush myBrush = cntInitializedPt == 3 && IsDrawAsBackground ? new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, transparentForBackground)) : null)
                        {
                            using (SolidBrush sb = IsSelected ? new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)) : null)
                            {
                                Pen penEditing;
                                // A thin solid editing pen is used while the triangle is still
                                // being placed or is selected; otherwise there is none.
                                if (cntInitializedPt < 3 || IsSelected)
                                {
                                    penEditing = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = 1 };
                                }
                                else
                                    penEditing = null;
                                using (Pen myPenEditing = penEditing)
                                {
                                    using (System.Drawing.Brush b = otherPtsLabels == null ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, System.Windows.Media.Colors.Black.A)))
                                    {
                                        ChartLabel.DrawTriangle(g, ArViewMain, cntInitializedPt, gridRect, IsSelected, myPen, myBrush, sb, b, myPenEditing, otherPtsLabels, idxEditingPt, chart.AxisLabelFont);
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
        /// Hit test against the rectangle spanned by arrPt[0] and arrPt[1], grown by 2 pixels on
        /// each side. Only the view points from the last draw are tested, centroid included, not
        /// the edges.
        /// </summary>
        public override bool IsShapeUnderCursor(System.Drawing.Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            if (!_isShapeDrawnLastTime || ArViewMain == null)
                return false;

            Rectangle gridRect = Rectangle.FromLTRB(arrPt[0].X, arrPt[0].Y, arrPt[1].X, arrPt[1].Y);
            gridRect.Inflate(2, 2);

            for (int i = 0; i < ArViewMain.Length; i++)
            {
                if (gridRect.Contains(ArViewMain[i]))
                    return true;
            }
            return false;
        }

        public override void SetActivePt(System.Drawing.Point pt)
        {
            // An edit starts from the last drawn state only if none is already running. The state
            // object picks the active point from the cursor.
            if (_isShapeDrawnLastTime && _stateBeforeEdit == null)
            {
                _stateBeforeEdit = new TriangleStateBeforeEdit()
                {
                    Time = Time,
                    Value = Value,
                    ArViewMainLine = ArViewMain
                };
                _stateBeforeEdit.SetActivePt(pt);
            }
        }

        /// <summary>
        /// Sets the active point to the centroid handle, so the following Init calls go to
        /// MoveLine. Unlike SetActivePt, this replaces any running edit state.
        /// </summary>
        public override void PrepareToMove()
        {
            _stateBeforeEdit = new TriangleStateBeforeEdit()
            {
                Time = Time,
                Value = Value,
                ArViewMainLine = ArViewMain
            };
            _stateBeforeEdit.ActivePt = 3;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            // Copies only from another triangle: the base copy runs first, then the background
            // flag.
            ShapeTriangle shapeBase = shape as ShapeTriangle;
            if (shapeBase != null)
            {
                base.CopyFrom(shape);
                IsDrawAsBackground = shapeBase.IsDrawAsBackground;
            }
        }
    }
}
