/*
 * Models a vertical line pinned to one point in time, drawn across one chart window or, when its
 * window id is 0, across every visible window with a time label. Init places it from a cursor
 * position, and the drawing and hit-test methods turn its Time back into an X coordinate on each
 * call, so the line stays at the same time when the view scrolls or zooms. The time is skipped
 * when it does not map to an X coordinate or falls outside the visible X range. When selected, a
 * dashed or dotted line is drawn with a solid pen of the same colour and width.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeVerticalLine : ShapeBase, ICommonProperties, IVisibleByPeriod, IParametersVerticalLine
    {
        public System.Windows.Media.Color Color { get; set; }

        public IndicatorLineWidths Width { get; set; }

        public IndicatorLineStyles Style { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// Key used by the properties UI to find the settings view for this shape.
        /// </summary>
        public override string ShapePropertiesKey => "shapeVerticalLineProperties";

        public ShapeVerticalLine()
        {
            DefaultName = "Vertical Line";
            Name = DefaultName;
            this.Color = System.Windows.Media.Colors.Red;
            this.Width = IndicatorLineWidths.OnePixel;
            this.Style = IndicatorLineStyles.Solid;
        }

        /// <summary>
        /// Copies only the style, not Time. The new line stays at the default time until Init or
        /// CopyFrom sets it.
        /// </summary>
        public ShapeVerticalLine(ShapeBase shape) : this()
        {
            if (shape is ShapeVerticalLine shapeCopy)
            {
                this.Color = shapeCopy.Color;
                this.Width = shapeCopy.Width;
                this.Style = shapeCopy.Style;
            }
        }

        private string GetLabelStr(BaseDataModel dm)
        {
            if (dm is StockChartDataModel sdm)
                return Time.ToString((int)sdm.Periodicity >= 60 ? TimeCommon.DateTimeOutputFormat2 : TimeCommon.DateTimeOutputFormat);

            return Time.ToString(TimeCommon.DateTimeOutputFormat);
        }

        public override bool Init(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            // Fails when the cursor is not over any chart, so the caller can refuse to place the
            // shape there.
            var id = charts.GetChartIdByCursorPos(chartControl, pt);
            if (id < 0)
                return false;

            var p = CalcSubs.ConvertPtToScale2D(chartControl, charts[id], pt);
            // Maps the cursor's X scale value to a time on the data model and fails when no time
            // matches that position.
            if (!charts.DataMdl.GetTimeByPosOnXAxis(p.X, out DateTime time, true, false))
                return false;

            WindowId = id;
            // IsChanged is raised only when the time really moves, so re-placing the line at the
            // same time is not marked as an edit.
            if (Time != time)
            {
                Time = time;
                IsChanged = true;
            }

            return true;
        }

        public override void DrawOverlay(NChartControl chartControl, ChartCollection charts, Graphics g, BaseDataModel dm)
        {
            // Collects each visible chart's grid rectangle and window id at the same index, so a
            // window id can later be turned into its rectangle.
            var chartRects = new Rectangle[charts.VisibleChartsCount];
            var windowItems = new int[charts.VisibleChartsCount];
            for (int i = 0; i < charts.VisibleChartsCount; i++)
            {
                var viewPort = charts.GetVisibleChartByIndex(i);
                chartRects[i] = CalcSubs.GetGridRectViewPort(chartControl, viewPort, false);
                windowItems[i] = viewPort.WindowId;
            }

            var mainPen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255));
            mainPen.DashStyle = Style.ToSystemDrawingDashStyle();
            mainPen.Width = (float)Width;
            using (mainPen)
            {
                // A non-solid line gets its own solid pen for the selected state. A solid line
                // reuses mainPen.
                var selPen = Style != IndicatorLineStyles.Solid ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (float)Width } : mainPen;
                using (selPen)
                {
                    double coord = dm.GetXCoordinateByTime(Time.Ticks, true, false);
                    if (double.IsNaN(coord) || coord < dm.AxisRangeX.Begin || coord > dm.AxisRangeX.End)
                        return;

                    // The X coordinate is shared by all windows, so one conversion against the
                    // first chart serves every rectangle.
                    CalcSubs.ConvertCoordsToView(chartControl, charts[0], new NVector2DD[] { new NVector2DD(coord, 0) }, out Point[] arViewPt);
                    using (var bkBrush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(charts.MainChart.BackChartColor, 255)))
                    {
                        // Window 0 draws across every visible chart, marking only the rectangle
                        // whose id matches as selected. The time label goes on the last rectangle,
                        // which holds the bottom X axis.
                        if (WindowId == 0)
                        {
                            for (int i = 0; i < chartRects.Length; i++)
                                ChartLabel.DrawVerticalLine(mainPen, selPen, g, arViewPt[0], chartRects[i], IsSelected && windowItems[i] == WindowId, bkBrush);

                            using (Brush labelBrush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, 255)))
                                ChartLabel.DrawVerticalLineLabel(g, arViewPt[0], GetLabelStr(dm), chartRects[chartRects.Length - 1], charts[0].AxisLabelFont, labelBrush, bkBrush);
                        }
                        else
                        {
                            // For other windows, the line is drawn only when its window is
                            // currently visible.
                            var indexInArrWindowId = Array.IndexOf(windowItems, WindowId);
                            if (WindowId > 0 && indexInArrWindowId >= 0)
                                ChartLabel.DrawVerticalLine(mainPen, selPen, g, arViewPt[0], chartRects[indexInArrWindowId], IsSelected, bkBrush);
                        }
                    }
                }
            }
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // Window-0 lines are drawn in every chart, and other lines only in their own window.
            if (chart.WindowId != this.WindowId && WindowId != 0)
                return;

            double coord = dm.GetXCoordinateByTime(Time.Ticks, true, false);
            if (double.IsNaN(coord) || coord < dm.AxisRangeX.Begin || coord > dm.AxisRangeX.End)
                return;

            CalcSubs.ConvertCoordsToView(chartControl, chart, new NVector2DD[] { new NVector2DD(coord, 0) }, out Point[] arViewPt);

            var mainPen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255));
            mainPen.DashStyle = Style.ToSystemDrawingDashStyle();
            mainPen.Width = (float)Width;
            using (mainPen)
            {
                var selPen = Style != IndicatorLineStyles.Solid ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (float)Width } : mainPen;
                using (selPen)
                {
                    using (var bkBrush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                    {
                        ChartLabel.DrawVerticalLine(mainPen, selPen, g, arViewPt[0], gridRect, IsSelected && chart.WindowId == WindowId, bkBrush);

                        // The time label is drawn only for window-0 lines, and only in a chart
                        // that shows its X axis.
                        if (WindowId == 0 && chart.XAxisVisibility)
                        {
                            using (Brush labelBrush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, 255)))
                                ChartLabel.DrawVerticalLineLabel(g, arViewPt[0], GetLabelStr(dm), gridRect, chart.AxisLabelFont, labelBrush, bkBrush);
                        }
                    }
                }
            }
        }

        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            double coord = dm.GetXCoordinateByTime(Time.Ticks, true, false);
            if (double.IsNaN(coord) || coord < dm.AxisRangeX.Begin || coord > dm.AxisRangeX.End)
                return false;

            CalcSubs.ConvertCoordsToView(chartControl, chart, new NVector2DD[] { new NVector2DD(coord, 0) }, out Point[] arViewPt);

            // Only the X extent of the cursor box is checked, since the line covers the full
            // height.
            return arrPt[0].X <= arViewPt[0].X && arViewPt[0].X <= arrPt[1].X;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            // Does nothing when the source is a different shape type, leaving even the base
            // properties as they were.
            if (shape is ShapeVerticalLine shapeCopy)
            {
                base.CopyFrom(shape);

                this.Color = shapeCopy.Color;
                this.Width = shapeCopy.Width;
                this.Style = shapeCopy.Style;
                // Unlike the copy constructor, this also copies Time, so the copy sits at the same
                // place on the chart.
                this.Time = shapeCopy.Time;
            }
        }
    }
}
