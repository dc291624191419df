/*
 * Draws a grid around a main trendline between two anchors. It has counter lines with the mirrored
 * slope, repeated at vertical offsets of twice the main line's height, and lines parallel to the
 * main one, repeated at horizontal offsets of twice its width on both sides. Draw fixes the
 * anchors, then calls InitLevelsViewCoords, which works in view pixels and stores the main line's
 * pixels in ArViewMain for Draw to reuse. Every grid line is an infinite line clipped to gridRect
 * by IsStraightLineIntersectsRect. Parallel lines start where they meet the first counter line.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeGannGrid : ShapeGannLine
    {
        public override string ShapePropertiesKey => "shapeGannGridProperties";

        public ShapeGannGrid()
        {
            _time = new DateTime[2];
            _value = new double[2];
            DefaultName = "Gann Grid";
            Name = DefaultName;
            Color = Colors.Blue;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            _scale = DefaultScale;
            IsRaw = true;
        }

        public ShapeGannGrid(ShapeBase shape) : this()
        {
            if (shape is ShapeGannGrid s)
            {
                Color = s.Color;
                Width = s.Width;
                Style = s.Style;
                Scale = s.Scale;
            }
        }

        /// <summary>
        /// Returns three-point pixel arrays with the end point repeated, with the first counter
        /// line at index 0. An empty list means no grid. It overwrites ArViewMain, which Draw reads
        /// afterwards.
        /// </summary>
        private List<Point[]> InitLevelsViewCoords(NChartControl chartControl, BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD, Rectangle gridRect)
        {
            var lstArViewLevelsGrid = new List<Point[]>();

            CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);

            int dX = ArViewMain[1].X - ArViewMain[0].X;
            int dY = ArViewMain[1].Y - ArViewMain[0].Y;

            // A main line spanning under 7 pixels vertically or under 4 horizontally gets no grid
            // at all.
            if (Math.Abs(ArViewMain[1].Y - ArViewMain[0].Y) < 7 || Math.Abs(ArViewMain[1].X - ArViewMain[0].X) < 4)
                return new List<Point[]>();

            int i = 0;
            bool isCurrLineIntsGrRect;
            bool isFirstLineIntsGrRect = false;

            #region Первая прямая

            // Counter lines have slope -dY/dX. For i = 0 the line runs from (x0, y0 + 2dY) to (x1,
            // y0 + dY), so it passes through the main line's second point. Each next i shifts it
            // by 2dY.
            do
            {
                Point pt1 = new Point(ArViewMain[0].X, ArViewMain[0].Y + (2 * (i + 1) * dY));
                Point pt2 = new Point(ArViewMain[1].X, ArViewMain[1].Y + (2 * i * dY));

                // Only the part inside gridRect is kept, stored as (cross1, cross2, cross2).
                if (IsStraightLineIntersectsRect(pt1, pt2, gridRect, out Point pt1Cross, out Point pt2Cross))
                {
                    Point[] arrPtsAdd = new Point[3];
                    arrPtsAdd[0] = pt1Cross;
                    arrPtsAdd[1] = arrPtsAdd[2] = pt2Cross;
                    lstArViewLevelsGrid.Add(arrPtsAdd);

                    isCurrLineIntsGrRect = true;
                    isFirstLineIntsGrRect = true;
                }
                else
                {
                    isCurrLineIntsGrRect = false;
                }

                // The loop continues while no line has hit the grid yet, for up to 30 tries, and
                // after that as long as each next line still hits. 100 tries is the hard limit.
                ++i;
            }
            while (((isFirstLineIntsGrRect == false && i < 30) || isCurrLineIntsGrRect) && i < 100);

            // The parallel lines below take their start points from lstArViewLevelsGrid[0], so
            // they cannot be placed without a first counter line.
            if (lstArViewLevelsGrid.Count < 1)
                return new List<Point[]>();

            i = 0;
            isFirstLineIntsGrRect = false;
            int x3;
            int y3;

            #region Левые прямые

            do
            {
                // Parallel lines are the main line moved by 2(i + 1)dX pixels along X. The end
                // point kept is the clip point with the larger X.
                Point pt1 = new Point(ArViewMain[0].X + (2 * (i + 1) * dX), ArViewMain[0].Y);
                Point pt2 = new Point(ArViewMain[1].X + (2 * (i + 1) * dX), ArViewMain[1].Y);

                if (IsStraightLineIntersectsRect(pt1, pt2, gridRect, out Point pt1Cross, out Point pt2Cross))
                {
                    Point[] arrPtsAdd = new Point[3];

                    if (pt2Cross.X > pt1Cross.X)
                        arrPtsAdd[1] = arrPtsAdd[2] = pt2Cross;
                    else
                        arrPtsAdd[1] = arrPtsAdd[2] = pt1Cross;

                    // This is where the parallel meets the first counter line, found by solving
                    // both line equations. The line shifted by 2(i + 1)dX crosses it (i + 2)
                    // widths from x0, so for i = 0 the start is x0 + 2dX.
                    x3 = ArViewMain[0].X + ((i + 2) * dX);

                    // This fails only if the first counter line is vertical in pixels. The line is
                    // then dropped and counts as a miss for the loop.
                    if (GetY3ByX3InLine(lstArViewLevelsGrid[0][0], lstArViewLevelsGrid[0][1], x3, out y3))
                    {
                        arrPtsAdd[0] = new Point(x3, y3);
                        lstArViewLevelsGrid.Add(arrPtsAdd);

                        isCurrLineIntsGrRect = true;
                        isFirstLineIntsGrRect = true;
                    }
                    else
                    {
                        isCurrLineIntsGrRect = false;
                    }
                }
                else
                {
                    isCurrLineIntsGrRect = false;
                }

                // Same stopping rule as the counter lines, but with 15 tries before the first hit
                // and 50 tries in all.
                ++i;
            }
            while (((isFirstLineIntsGrRect == false && i < 15) || isCurrLineIntsGrRect) && i < 50);

            #endregion

            #region Правые прямые

            i = 0;
            isFirstLineIntsGrRect = false;

            do
            {
                // Mirrors the loop above, with shifts of -2(i + 1)dX.
                Point pt1 = new Point(ArViewMain[0].X - (2 * (i + 1) * dX), ArViewMain[0].Y);
                Point pt2 = new Point(ArViewMain[1].X - (2 * (i + 1) * dX), ArViewMain[1].Y);

                if (IsStraightLineIntersectsRect(pt1, pt2, gridRect, out Point pt1Cross, out Point pt2Cross))
                {
                    Point[] arrPtsAdd = new Point[3];

                    if (pt2Cross.X > pt1Cross.X)
                        arrPtsAdd[1] = arrPtsAdd[2] = pt2Cross;
                    else
                        arrPtsAdd[1] = arrPtsAdd[2] = pt1Cross;

                    // Solving as before gives -i widths from x0. So for i = 0 the line shifted by
                    // -2dX meets the counter line at x0 itself, and for i = 1 at x0 - dX.
                    x3 = ArViewMain[0].X - (i * dX);

                    if (GetY3ByX3InLine(lstArViewLevelsGrid[0][0], lstArViewLevelsGrid[0][1], x3, out y3))
                    {
                        arrPtsAdd[0] = new Point(x3, y3);
                        lstArViewLevelsGrid.Add(arrPtsAdd);

                        isCurrLineIntsGrRect = true;
                        isFirstLineIntsGrRect = true;
                    }
                    else
                    {
                        isCurrLineIntsGrRect = false;
                    }
                }
                else
                {
                    isCurrLineIntsGrRect = false;
                }

                ++i;
            }
            while (((isFirstLineIntsGrRect == false && i < 15) || isCurrLineIntsGrRect) && i < 50);

            #endregion

            #endregion

            return lstArViewLevelsGrid;
        }

        #region Static

        /// <summary>
        /// Tests the infinite line through pt1 and pt2 against the edges of r, in the order
        /// (X,Y)-(X+W,Y), (X+W,Y)-(X+W,Y+H), (X+W,Y+H)-(X,Y+H), (X,Y+H)-(X,Y). It returns true at
        /// the second hit, with the hits in order in ptCross1 and ptCross2. A line through a corner
        /// can hit both edges that meet there, giving two equal points.
        /// </summary>
        private static bool IsStraightLineIntersectsRect(Point pt1, Point pt2, Rectangle r, out Point ptCross1, out Point ptCross2)
        {
            Point ptCross = default;
            ptCross1 = default;
            ptCross2 = default;

            var isCurrLineIntsLine = false;

            for (int i = 0; i < 4; i++)
            {
                bool isCurrLineIntsLine2 = false;

                switch (i)
                {
                    #region Нижняя граница прямоугольника

                    case 0:
                        isCurrLineIntsLine2 = IsStraightLineIntersectsLineSegment(pt1, pt2,
                            new Point(r.X, r.Y),
                            new Point(r.X + r.Width, r.Y), out ptCross);

                        break;

                    #endregion

                    #region Правая граница прямоугольника

                    case 1:
                        isCurrLineIntsLine2 = IsStraightLineIntersectsLineSegment(pt1, pt2,
                            new Point(r.X + r.Width, r.Y),
                            new Point(r.X + r.Width, r.Y + r.Height), out ptCross);

                        break;

                    #endregion

                    #region Верхняя граница прямоугольника

                    case 2:
                        isCurrLineIntsLine2 = IsStraightLineIntersectsLineSegment(pt1, pt2,
                            new Point(r.X + r.Width, r.Y + r.Height),
                            new Point(r.X, r.Y + r.Height), out ptCross);

                        break;

                    #endregion

                    #region Левая граница прямоугольника

                    case 3:
                        isCurrLineIntsLine2 = IsStraightLineIntersectsLineSegment(pt1, pt2,
                            new Point(r.X, r.Y + r.Height),
                            new Point(r.X, r.Y), out ptCross);

                        break;

                        #endregion
                }

                if (isCurrLineIntsLine2)
                {
                    if (isCurrLineIntsLine == false)
                    {
                        isCurrLineIntsLine = true;
                        ptCross1 = ptCross;
                    }
                    else
                    {
                        ptCross2 = ptCross;
                        return true;
                    }
                }
            }

            // Zero or one edge hit means the line misses r or only touches it once.
            return false;
        }

        private static bool IsStraightLineIntersectsLineSegment(Point pt1, Point pt2, Point pt3, Point pt4, out Point ptCross)
        {
            ptCross = default;

            // quot1/quot2 is the parameter t along pt1 to pt2 in the usual two-line intersection.
            // t is not bounded, so pt1 to pt2 acts as an infinite line and only pt3 to pt4 is a
            // segment.
            float quot1 = (pt1.Y - pt3.Y) * (pt4.X - pt3.X) - (pt1.X - pt3.X) * (pt4.Y - pt3.Y);
            float quot2 = (pt2.X - pt1.X) * (pt4.Y - pt3.Y) - (pt2.Y - pt1.Y) * (pt4.X - pt3.X);

            // quot2 is zero when the lines are parallel, or when either pair of points coincides,
            // so there is no single crossing.
            if (quot2 == 0)
                return false;

            float ua_t = quot1 / quot2;

            // The crossing is rounded to whole pixels before the range test, so a point just
            // outside the segment can round onto it.
            ptCross.X = (int)Math.Round(pt1.X + (ua_t * (pt2.X - pt1.X)));
            ptCross.Y = (int)Math.Round(pt1.Y + (ua_t * (pt2.Y - pt1.Y)));

            // A bounding-box test. For the axis-aligned rectangle edges it matches a test on the
            // segment itself.
            int minX = Math.Min(pt3.X, pt4.X);
            int maxX = Math.Max(pt3.X, pt4.X);
            int minY = Math.Min(pt3.Y, pt4.Y);
            int maxY = Math.Max(pt3.Y, pt4.Y);

            return minX <= ptCross.X && ptCross.X <= maxX && minY <= ptCross.Y && ptCross.Y <= maxY;
        }

        /// <summary>
        /// Gives y at x3 on the line through pt1 and pt2, using integer division that truncates
        /// toward zero. Example: pt1 (0,0), pt2 (3,10) and x3 = 1 give 10/3 = 3.
        /// </summary>
        private static bool GetY3ByX3InLine(Point pt1, Point pt2, int x3, out int y3)
        {
            y3 = 0;

            int dx = pt2.X - pt1.X;

            if (dx == 0)
                return false;

            int dy = pt2.Y - pt1.Y;

            y3 = pt1.Y + ((x3 - pt1.X) * dy / dx);

            return true;
        }

        #endregion

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect,
            bool isNewShape = false)
        {
            if (IsInitialized == false)
                return;

            if (chart.WindowId != WindowId)
               return;

            // The order matters: time points and the second price are settled first.
            // InitLevelsViewCoords then fills ArViewMain, which the first-drawing verticals and
            // the main trendline read.
            CorrectTimePoints(dm);
            DefineY2ByY1AndScale(dm, true);

            // Stays false on every early return below and is set true only after all lines are
            // drawn.
            _isShapeDrawnLastTime = false;

            var arr2DD = new NVector2DD[3];
            double x;

            for (int i = 0; i < 2; i++)
            {
                x = dm.GetXCoordinateByTime(Time[i].Ticks);
                arr2DD[i] = new NVector2DD(x, Value[i]);
            }

            // The main line's third point is added by AddRawPoint before conversion to pixels.
            AddRawPoint(true, chart, dm, ref arr2DD);

            List<Point[]> lstArViewLevelsGrid = InitLevelsViewCoords(chartControl, chart, dm, arr2DD, gridRect);

            // Drawing is skipped only if the main line misses the grid and no grid line was built
            // either.
            if (IsLineIntersectsGridRect(IsRaw, chart, dm, new List<NVector2DD[]> { arr2DD }) == false && lstArViewLevelsGrid.Count < 1)
                return;

            string description = string.Empty;
            int levelInd = 0;

            #region Подсчет описания

            // A label is produced only while editing with active point 0 or 1, and levelInd passes
            // that point.
            if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt <= 1)
            {
                description = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arr2DD[0].Y, arr2DD[1].Y);
                levelInd = _stateBeforeEdit.ActivePt;
            }

            #endregion

            // On the first drawing, dashed verticals mark both anchor X positions.
            if (_isFirstDrawing)
            {
                Pen penFirstPrj = new Pen(Color.ConvertToSystemDrawingColor(255)) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash, Width = 1 };
                ChartLabel.DrawVerticalLine(penFirstPrj, g, ArViewMain[0], gridRect);
                ChartLabel.DrawVerticalLine(penFirstPrj, g, ArViewMain[1], gridRect);
                penFirstPrj.Dispose();
            }

            Pen pen = new Pen(Color.ConvertToSystemDrawingColor(255)) { DashStyle = Style.ToSystemDrawingDashStyle(), Width = (int)Width };
            // pen2 is pen itself for the solid style, which is why pen2 is disposed only when the
            // style is not solid.
            Pen pen2 = Style == IndicatorLineStyles.Solid ? pen : new Pen(Color.ConvertToSystemDrawingColor(255)) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid, Width = (int)Width };

            SolidBrush brushBackChartColor = new SolidBrush(chart.BackChartColor.ConvertToSystemDrawingColor(255));
            // No brush is created when there is no label text.
            Brush brush = string.IsNullOrEmpty(description) ? null : new SolidBrush(chart.ForeColor.ConvertToSystemDrawingColor(255));

            ChartLabel.DrawTrendline(pen, pen2, g, ArViewMain, gridRect, IsSelected, brushBackChartColor, brush, description, levelInd, chart.AxisLabelFont);

            // Grid lines are drawn unselected and without labels.
            foreach (Point[] arViewLevelLine in lstArViewLevelsGrid)
                ChartLabel.DrawTrendline(pen, pen2, g, arViewLevelLine, gridRect, false, brushBackChartColor, null, string.Empty, 0, chart.AxisLabelFont);

            pen.Dispose();

            if (Style != IndicatorLineStyles.Solid)
                pen2.Dispose();

            brushBackChartColor.Dispose();
            brush?.Dispose();

            _isShapeDrawnLastTime = true;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            if (shape is ShapeGannGrid)
                base.CopyFrom(shape);
        }
    }
}
