/*
 * Draws a cycle-lines shape: a two-point trendline plus vertical lines repeated across the grid at
 * the pixel spacing between the two points. Draw converts both points to view pixels. When the
 * segment crosses the grid, it draws the connecting line with handles, adding an editing label
 * while an endpoint is being moved. It then steps from the first point's x in the direction of the
 * second, one period at a time, up to the grid edge. The vertical lines use the shape's color,
 * dash style and width.
 */
using System;
using System.Collections.Generic;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using System.Drawing.Drawing2D;
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Класс описывает объект типа "Циклические линии"
    /// </summary>
    public class ShapeCycleLines : ShapeTrendline
    {
        #region Properties

        public override string ShapePropertiesKey
        {
            get { return "shapeCycleLinesProperties"; }
        }

        #endregion Properties

        #region Constructors

        public ShapeCycleLines() : base()
        {
            // Two time slots and two price slots hold the points that set the cycle start and the
            // period.
            _time = new DateTime[2];
            _value = new double[2];
            DefaultName = "Cycle Lines";
            Name = DefaultName;

            Color = System.Windows.Media.Colors.Yellow;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
        }

        /// <summary>
        /// Only the appearance and IsRaw are copied; the points keep their defaults.
        /// </summary>
        public ShapeCycleLines(ShapeBase shape) : this()
        {
            ShapeCycleLines shapeCycleLines = shape as ShapeCycleLines;
            if (shapeCycleLines != null)
            {
                Color = shapeCycleLines.Color;
                Width = shapeCycleLines.Width;
                Style = shapeCycleLines.Style;
                IsRaw = shapeCycleLines.IsRaw;
            }
        }

        #endregion Constructors

        #region Methods

        #region Overlay & Drawing

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, System.Drawing.Rectangle gridRect, bool isNewShape = false)
        {
            if (!IsInitialized)
            {
                return;
            }
            if (chart.WindowId == WindowId)
            {
                _isShapeDrawnLastTime = false;
                NVector2DD[] ar = new NVector2DD[3];
                double x;
                for (int i = 0; i < 2; i++)
                {
                    x = dm.GetXCoordinateByTime(Time[i].Ticks, true);
                    ar[i] = new NVector2DD(x, Value[i]);
                }
                // The third vector repeats the second point, so the converted view array holds
                // three entries for DrawTrendline.
                ar[2] = new NVector2DD(ar[1].X, ar[1].Y);
                // перевод из internal координат в координаты main view
                CalcSubs.ConvertCoordsToView(chartControl, chart, ar, out ArViewMain);

                if (IsLineIntersectsGridRect(IsRaw, chart, dm, new List<NVector2DD[]> { ar }))
                {
                    string label = string.Empty;
                    int pId = 0;
                    // An editing label is built only while endpoint 0 or 1 is being edited.
                    if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 2)
                    {
                        label = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, ar[0].Y, ar[1].Y);
                        pId = _stateBeforeEdit.ActivePt;
                    }

                    // Exterior pen
                    Pen exteriorPen = new Pen(System.Drawing.Color.Red);
                    exteriorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    exteriorPen.Width = 1.0f;

                    // With the Subzero style, the connecting line reuses the red dotted exterior
                    // pen instead of getting a pen of its own.
                    Pen interiorPen = Style != IndicatorLineStyles.Subzero ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) : exteriorPen;
                    if (Style != IndicatorLineStyles.Subzero)
                    {
                        interiorPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                        interiorPen.Width = (int)Width;
                    }
                    using (SolidBrush brush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                    {
                        Brush fontBrush = string.IsNullOrEmpty(label) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255));
                        ChartLabel.DrawTrendline(exteriorPen, interiorPen, g, ArViewMain, gridRect, IsSelected, brush, fontBrush, label, pId, chart.AxisLabelFont, isDrawSecondPointRectange: true, isDrawMiddlePointRectangle: true);
                        if (exteriorPen != null) exteriorPen.Dispose();
                        // The Subzero check stops the shared exterior pen from being disposed a
                        // second time.
                        if (Style != IndicatorLineStyles.Subzero) if (interiorPen != null) interiorPen.Dispose();
                        if (fontBrush != null) fontBrush.Dispose();
                    }
                    _isShapeDrawnLastTime = true;
                }
                // Equal x values would give a zero period and a loop that never ends, so vertical
                // lines are drawn only when the two points differ in x.
                if (ArViewMain[0].X != ArViewMain[1].X)
                {
                    // отрисовка вертикальных линий цикла
                    List<Point> arLines = new List<Point>();
                    // The period is the signed pixel distance from the first point to the second,
                    // and its sign picks the direction of repetition.
                    int subX = (ArViewMain[1].X - ArViewMain[0].X);
                    int curX = ArViewMain[0].X;
                    int aXcnt;
                    if (subX > 0)
                    {
                        // A rightward series that starts past the right edge has no lines to draw;
                        // this return skips only the vertical lines, because the trendline is
                        // already drawn.
                        if (curX >= gridRect.Width)
                            return;

                        if (curX <= 0)
                        {
                            // Jumps forward by whole periods to the first line right of 0.
                            // Example: curX -250 and subX 100 give aXcnt 3 and curX 50, then lines
                            // at 50, 150, 250 and so on below the grid width. A start at exactly 0
                            // also moves one period, to subX.
                            aXcnt = Math.Abs(curX) / subX + 1;
                            curX = curX + aXcnt * subX;
                        }
                        while (curX < (gridRect.Width)) { arLines.Add(new Point(curX, 0)); curX = curX + subX; }
                    }
                    else
                    {
                        if (curX <= 0)
                            return;
                        if (curX >= gridRect.Width)
                        {
                            // Mirror case for a leftward period. Example: curX 700, width 500 and
                            // subX -100 give aXcnt 3 and curX 400, then lines at 400, 300, 200 and
                            // 100.
                            aXcnt = Math.Abs(curX - gridRect.Width) / Math.Abs(subX) + 1;
                            curX = curX + aXcnt * subX;
                        }
                        while (curX > 0) { arLines.Add(new Point(curX, 0)); curX = curX + subX; }
                    }
                    // Interior pen
                    Pen interiorPen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255));
                    // Unlike the connecting line, the vertical lines take their dash style from
                    // Style.
                    interiorPen.DashStyle = IndicatorExtensions.ToSystemDrawingDashStyle(Style);
                    interiorPen.Width = (int)Width;
                    foreach (Point arItem in arLines)
                    {
                        ChartLabel.DrawVerticalLine(interiorPen, g, arItem, gridRect);
                    }
                    if (interiorPen != null) interiorPen.Dispose();
                }
            }
        }

        public override void CopyFrom(ShapeBase shape)
        {
            // Copies only from another ShapeCycleLines; other shapes are ignored.
            if (shape is ShapeCycleLines)
                base.CopyFrom(shape);
        }

        #endregion Overlay & Drawing
        #endregion Methods
    }
}
