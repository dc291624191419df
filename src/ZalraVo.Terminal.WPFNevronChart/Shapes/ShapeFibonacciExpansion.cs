/*
 * Draws a three-point Fibonacci expansion. Points 0 and 1 form the first leg, point 2 is the base,
 * and each level line is projected from that base by a multiple of the first leg's height. Init
 * handles all mouse input and sends it to InitPoints while the shape is being placed, to MovePoint
 * while one point is dragged, or to MoveLine once PrepareToMove has set the active point to 3.
 * Draw fills ArViewMain with the view positions of the three points plus the first leg's midpoint.
 * InitPoints, MovePoint, MoveLine and the hit test read those positions, so they work on the last
 * drawn frame. _isShapeDrawnLastTime is set only after the shape is painted, and it gates both hit
 * testing and SetActivePt.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Properties;
using ZalraVo.Terminal.Settings.Templates;
using CD = ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using Color = System.Windows.Media.Color;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using DashStyle = System.Drawing.Drawing2D.DashStyle;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeFibonacciExpansion : ShapeFibonacciRetracement
    {
        public override string ShapePropertiesKey
        {
            get { return "shapeFibonacciExpansionProperties"; }
        }

        public ShapeFibonacciExpansion()
        {
            // Three slots: indexes 0 and 1 are the first leg and index 2 is the base the levels
            // are projected from. The base constructor has already run and set two-slot arrays,
            // which these replace.
            _time = new DateTime[3];
            _value = new Double[3];
            Color = Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Dash;
            // Levels come from the expansion template, replacing the retracement levels the base
            // constructor loaded.
            LstFiboLevels = InitDefaultLevels();
            FiboLevelsColor = Colors.Yellow;
            FiboLevelWidth = IndicatorLineWidths.OnePixel;
            FiboLevelStyle = IndicatorLineStyles.Solid;
            DefaultName = "Fibonacci Expansion";
            Name = DefaultName;
            IsRaw = false;
        }

        public ShapeFibonacciExpansion(ShapeBase shape) : this()
        {
            ShapeFibonacciExpansion shapeFibonacciExpansion = shape as ShapeFibonacciExpansion;
            if (shapeFibonacciExpansion != null)
            {
                Color = shapeFibonacciExpansion.Color;
                Width = shapeFibonacciExpansion.Width;
                Style = shapeFibonacciExpansion.Style;
                // The level list is assigned by reference, so this shape and the source share one
                // list. Time and Value are not taken from the source.
                LstFiboLevels = shapeFibonacciExpansion.LstFiboLevels;
                FiboLevelsColor = shapeFibonacciExpansion.FiboLevelsColor;
                FiboLevelWidth = shapeFibonacciExpansion.FiboLevelWidth;
                FiboLevelStyle = shapeFibonacciExpansion.FiboLevelStyle;
                IsRaw = shapeFibonacciExpansion.IsRaw;
            }
        }

        private static List<FiboLevel> InitDefaultLevels()
        {
            return CD.FibonacciExpansionTemplate.GetDefaultFiboLevels().Select(l => new FiboLevel {Level = l.Item1, Description = l.Item2}).ToList();
        }

        public override Boolean Init(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            // pointId starts at 1: with no edit snapshot and point 0 already placed, the next
            // click places point 1. With no snapshot and no first point, the window under the
            // cursor becomes the shape's window and point 0 is placed.
            Int32 pointId = 1;
            if (_stateBeforeEdit == null)
            {
                if (!IsFirstPointInitialized)
                {
                    WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
                    pointId = 0;
                }
            }
            else
            {
                pointId = _stateBeforeEdit.ActivePt;
            }
            // Ids 0 to 2 address single points; 3, set by PrepareToMove, means the whole shape is
            // dragged.
            if (pointId < 3)
            {
                return IsEditing ? MovePoint(chartControl, charts, pt, pointId) : InitPoints(chartControl, charts, pt, pointId);
            }
            return MoveLine(chartControl, charts, pt);
        }

        private Boolean InitPoints(NChartControl chartControl, ChartCollection charts, Point pt, Int32 pointId)
        {
            if (pointId == 0)
                return ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId);
            if (pointId == 1 && ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId))
            {
                // ArViewMain holds view positions from the last Draw. Without it there is no drawn
                // point 0 to measure the leg from, and the method returns false.
                if (ArViewMain != null && ArViewMain.Length != 0)
                {
                    var valPt = new NVector2DD(charts.DataMdl.GetXCoordinateByTime(Time[1].Ticks, true, false), Value[1]);
                    var viewPtStart = CalcSubs.ConvertPtToView(chartControl, charts[WindowId], valPt);
                    // Point 2 is placed half the first leg's width past point 1 and halfway back
                    // toward point 0's height. For example, point 0 at (100,200) and point 1 at
                    // (200,100) in view pixels give (250,150). Integer division truncates odd
                    // halves.
                    var pointMove = new Point(viewPtStart.X + (viewPtStart.X - ArViewMain[0].X)/2, viewPtStart.Y + (ArViewMain[0].Y - viewPtStart.Y)/2);
                    if (ChangeOnePointOfLine(chartControl, charts, pointMove, 2, 2))
                    {
                        // The time found at point 0's x position with a shift argument of 1 is a
                        // lower bound: points 1 and 2 are moved up to it if they lie earlier.
                        var axis = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], ArViewMain[0]);
                        if (charts.DataMdl.GetShiftedTimeByPosOnXAxis(axis.X, out var dateTime, 1))
                        {
                            if (Time[1] < dateTime)
                            {
                                Time[1] = dateTime;
                            }
                            if (Time[2] < dateTime)
                            {
                                Time[2] = dateTime;
                            }
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        private Boolean MovePoint(NChartControl chartControl, ChartCollection charts, Point pt, Int32 pointId)
        {
            if (pointId == 0)
                return ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId);
            if (pointId == 1 || pointId == 2)
            {
                if (ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId))
                {
                    // ArViewMain[pointId - 1] is the previous point, so point 1 is bounded by
                    // point 0 and point 2 by point 1, through the same shifted-time lower bound.
                    var axis = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], ArViewMain[pointId - 1]);
                    if (charts.DataMdl.GetShiftedTimeByPosOnXAxis(axis.X, out var dateTime, 1))
                    {
                        if (Time[pointId] < dateTime)
                        {
                            Time[pointId] = dateTime;
                        }
                    }
                    // Point 2's value is kept on the far side of point 1 from the first leg. For a
                    // falling or flat leg it cannot be below Value[1]; for a rising leg it cannot
                    // be above it. For example, values 100, 80, 70 become 100, 80, 80. This check
                    // also runs when point 1 is moved.
                    if (Value[1] <= Value[0])
                    {
                        if (Value[2] < Value[1])
                        {
                            Value[2] = Value[1];
                        }
                    }
                    else if (Value[2] > Value[1])
                    {
                        Value[2] = Value[1];
                    }
                    return true;
                }
            }
            return false;
        }
        protected override Boolean MoveLine(NChartControl chartControl, ChartCollection charts, Point ptMove)
        {
            if (WindowId >= 0 && WindowId < charts.Count && ArViewMain != null && _stateBeforeEdit != null)
            {
                // The shift is the cursor's offset from the first leg's midpoint (index 3) as
                // drawn when the snapshot was taken. That midpoint therefore follows the cursor,
                // and all three points move by the same pixels.
                var shift = new Size(ptMove.X - _stateBeforeEdit.ArViewMainLine[3].X, ptMove.Y - _stateBeforeEdit.ArViewMainLine[3].Y);
                Point[] arViewStart = new Point[3];
                for (var n = 0; n < 3; n++)
                {
                    arViewStart[n] = Point.Add(_stateBeforeEdit.ArViewMainLine[n], shift);
                }
                CalcSubs.ConvertCoordsToScale2D(chartControl, charts[WindowId], arViewStart, out var scalePlusShift);
                // Each shifted point is turned back into a time and a value rounded to the
                // window's label format. A point whose x maps to no time returns false at once,
                // with the earlier points already written.
                for (var n = 0; n < scalePlusShift.Length; n++)
                {
                    if (charts.DataMdl.GetTimeByPosOnXAxis(scalePlusShift[n].X, out DateTime dateTimeValue, true, false))
                    {
                        Time[n] = dateTimeValue;
                        Value[n] = GetRoundedDouble(scalePlusShift[n].Y, charts[WindowId].YLabelFormat);
                    }
                    else
                        return false;
                }
                IsChanged = true;
                return true;
            }
            return false;
        }
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, Boolean isNewShape = false)
        {
            if (chart.WindowId == WindowId)
            {
                _isShapeDrawnLastTime = false;
                // Four slots: the three points plus, at index 3, the first leg's midpoint that
                // MoveLine drags by.
                var arr2DD = new NVector2DD[4];
                for (var i = 0; i < 3; i++)
                {
                    var xMain = dm.GetXCoordinateByTime(Time[i].Ticks, true, false);
                    arr2DD[i] = new NVector2DD(xMain, Value[i]);
                }
                if (Time.Length > 1)
                {
                    arr2DD[3].X = (arr2DD[0].X + arr2DD[1].X)/2;
                    arr2DD[3].Y = (arr2DD[0].Y + arr2DD[1].Y)/2;
                }
                var lstArr2DDLevels = InitLevelsScaleCoords(chart, dm, arr2DD);
                // The main points are added to the level lines so the legs and levels are tested
                // against the grid together.
                var arr2DDList = new List<NVector2DD[]>(lstArr2DDLevels);
                arr2DDList.Add(arr2DD);
                if (IsLineIntersectsGridRect(IsRaw, chart, dm, arr2DDList))
                {
                    var strEditingLbl = String.Empty;
                    var indEditingLbl = 0;
                    if (IsEditing && _stateBeforeEdit != null)
                    {
                        // Active point 0 or 1 labels the first leg and point 2 labels the second;
                        // 3, the whole-shape drag, gets no label.
                        switch (_stateBeforeEdit.ActivePt)
                        {
                            case 0:
                            case 1:
                                strEditingLbl = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arr2DD[0].Y, arr2DD[1].Y);
                                indEditingLbl = _stateBeforeEdit.ActivePt;
                                break;
                            case 2:
                                strEditingLbl = GetEditingLabel(dm, Time[1].Ticks, Time[2].Ticks, arr2DD[1].Y, arr2DD[2].Y);
                                indEditingLbl = _stateBeforeEdit.ActivePt;
                                break;
                        }
                    }
                    // ArViewMain is refreshed with view coordinates on every draw that passes the
                    // grid test.
                    CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);
                    using (var pen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = Style.ToSystemDrawingDashStyle(), Width = (Int32)Width })
                    using (var penStart = Style != IndicatorLineStyles.Solid
                        ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (Int32)Width }
                        : pen)
                    using (var brushForBackground = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                    using (Brush brush = String.IsNullOrEmpty(strEditingLbl) ? (Brush)null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255)))
                    {
                        ChartLabel.DrawExpansionTrendLines(pen, penStart, g, ArViewMain, gridRect, IsSelected, brushForBackground, brush, strEditingLbl, indEditingLbl, chart.AxisLabelFont);
                    }
                    DrawLevels(chartControl, chart, g, gridRect, lstArr2DDLevels);
                    _isShapeDrawnLastTime = true;
                }
            }
        }

        protected override List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
        {
            var resList = new List<NVector2DD[]>();
            // Each level is a horizontal line at point 2's value plus the first leg's height times
            // the level. For example, values 100, 120 and 110 with level 1.618 give 20*1.618+110 =
            // 142.36. Lines start at the leftmost of points 0 and 1 and run 12 times the first
            // leg's width. A leg of zero width gets a fixed 25 units instead, because
            // Double.Epsilon is the smallest positive double, so only an exact zero falls below
            // it.
            var additionalLength = Math.Abs(arr2DD[1].X - arr2DD[0].X);
            var distance = arr2DD[1].Y - arr2DD[0].Y;
            var startX = Math.Min(arr2DD[0].X, arr2DD[1].X);
            var finishX = additionalLength < Double.Epsilon ? startX + 25 : startX + additionalLength*12;
            foreach (var l in LstFiboLevels)
            {
                // The third slot is left for AddRawPoint, which gets the array by ref together
                // with IsRaw.
                var arr2DDLevels = new NVector2DD[3];
                var shiftY = distance*(Double)l.Level + arr2DD[2].Y;
                arr2DDLevels[0] = new NVector2DD(startX, shiftY);
                arr2DDLevels[1] = new NVector2DD(finishX, shiftY);
                AddRawPoint(IsRaw, chart, dm, ref arr2DDLevels);

                resList.Add(arr2DDLevels);
            }
            return resList;
        }

        public override Boolean IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            if (base.IsShapeUnderCursor(arrPt, chartControl, chart, dm))
                return true;

            // Point 2 is tested separately once the inherited test has found no match.
            return IsThirdPointUnderCursor(arrPt, chartControl, chart, dm);
        }

        private Boolean IsThirdPointUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // Point 2's last drawn position is tested against the rectangle spanned by the two
            // cursor points, widened by 2 pixels on every side. A shape that was not painted last
            // time never matches.
            if (!_isShapeDrawnLastTime || ArViewMain == null || ArViewMain.Length < 3)
                return false;

            var rect = Rectangle.FromLTRB(arrPt[0].X, arrPt[0].Y, arrPt[1].X, arrPt[1].Y);
            rect.Inflate(2, 2);
            return rect.Contains(ArViewMain[2]);
        }

        public override void SetActivePt(Point pt)
        {
            // A snapshot is taken only when the shape was painted and no edit is in progress, so a
            // later call during the same edit keeps the first snapshot.
            if (_isShapeDrawnLastTime && _stateBeforeEdit == null)
            {
                _stateBeforeEdit = new FibonacciExpansionStateBeforeEdit {Time = Time, Value = Value, ArViewMainLine = ArViewMain};
                _stateBeforeEdit.SetActivePt(pt);
            }
        }

        public override void PrepareToMove()
        {
            _stateBeforeEdit = new FibonacciExpansionStateBeforeEdit {Time = Time, Value = Value, ArViewMainLine = ArViewMain};
            // Active point 3 makes Init send every later move to MoveLine.
            _stateBeforeEdit.ActivePt = 3;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            // Only another expansion is copied from; other shapes are ignored.
            if (shape is ShapeFibonacciExpansion) base.CopyFrom(shape);
        }
    }
}
