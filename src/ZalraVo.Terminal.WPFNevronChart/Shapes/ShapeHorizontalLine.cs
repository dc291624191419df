/*
 * Draws a horizontal line at one price in a single chart window, with the price as a label. Init
 * picks the window under the cursor and stores the cursor's price, rounded to that chart's label
 * format. Draw and IsShapeUnderCursor both skip the line when the price lies outside the chart's
 * Y-axis range. Hit testing compares only the vertical pixel position, because the line spans the
 * full grid width.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeHorizontalLine : ShapeBase, ICommonProperties, IVisibleByPeriod, IParametersHorizontalLine
    {
        public System.Windows.Media.Color Color { get; set; }
        public IndicatorLineWidths Width { get; set; }
        public IndicatorLineStyles Style { get; set; }

        /// <summary>
        /// Price of the line in chart Y units; set by Init or copied by CopyFrom.
        /// </summary>
        public double Value { get; set; }

        public override string ShapePropertiesKey
        {
            get
            {
                return "shapeHorizontalLineProperties";
            }
        }


        public ShapeHorizontalLine() : base()
        {
            DefaultName = "Horizontal Line";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
        }
        public ShapeHorizontalLine(ShapeBase shape) : this()
        {
            ShapeHorizontalLine shapeHorizontalLine = shape as ShapeHorizontalLine;

            if (shapeHorizontalLine != null)
            {
                Color = shapeHorizontalLine.Color;
                Width = shapeHorizontalLine.Width;
                Style = shapeHorizontalLine.Style;
            }
        }


        /// <summary>
        /// Returns false without changing anything when the cursor is over no chart; otherwise the
        /// shape moves to the chart under the cursor.
        /// </summary>
        public override bool Init(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            int id = charts.GetChartIdByCursorPos(chartControl, pt);

            if (id >= 0)
            {
                NVector2DD v = CalcSubs.ConvertPtToScale2D(chartControl, charts[id], pt);

                WindowId = id;
                // Formatting with YLabelFormat and parsing back rounds the price to what the label
                // shows, for example 101.2345 with an F2 format becomes 101.23.
                double newValue = double.Parse(v.Y.ToString(charts[WindowId].YLabelFormat, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // IsChanged is raised only when the rounded price actually differs, so moving
                // within one label step does not mark the shape changed.
                if (Value != newValue)
                {
                    Value = newValue;
                    IsChanged = true;
                }
                return true;
            }

            return false;
        }

        public override void DrawOverlay(NChartControl chartControl, ChartCollection charts, Graphics g, BaseDataModel dm)
        {
            // Guards the index, because WindowId can point past the current chart collection.
            if (WindowId < charts.Count)
                Draw(chartControl, charts[WindowId], g, dm, CalcSubs.GetGridRectViewPort(chartControl, charts[WindowId], false));
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // Prices outside the visible Y range are skipped before any pens are made.
            if (Value < chart.AxisRangeY.Begin || Value > chart.AxisRangeY.End)
            {
                return;
            }

            if (chart.WindowId == WindowId)
            {
                using (Pen penBackChart = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = Style.ToSystemDrawingDashStyle(), Width = (int)Width })
                {
                    // A separate solid pen exists only when a dashed or dotted line is selected;
                    // otherwise the main pen is reused.
                    using (Pen penTmp = (Style != IndicatorLineStyles.Solid && IsSelected) ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (int)Width } : penBackChart)
                    {
                        // The X value is arbitrary; only the converted Y is used to place the
                        // line.
                        NVector2DD[] arr2DD = new NVector2DD[] { new NVector2DD(0, Value) };
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out Point[] arViewMain);

                        using (SolidBrush brushBackChartColor = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                        {
                            ChartLabel.DrawHorizontalLine(penBackChart, penTmp, g, arViewMain[0], gridRect, IsSelected, brushBackChartColor);

                            using (Brush brush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, 255)))
                            {
                                ChartLabel.DrawHorizontalLineLabel(g, arViewMain[0], Value.ToString(chart.YLabelFormat, CultureInfo.InvariantCulture),
                                    gridRect, chart.AxisLabelFont, brush, brushBackChartColor);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// arrPt[0] and arrPt[1] are taken as the top and bottom of a cursor band; a hit means the
        /// line's pixel Y falls inside that band, and X is ignored.
        /// </summary>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            if (Value < chart.AxisRangeY.Begin || Value > chart.AxisRangeY.End)
            {
                return false;
            }

            Point pt = CalcSubs.ConvertPtToView(chartControl, chart, new NVector2DD(0, Value));

            if (arrPt[0].Y <= pt.Y && pt.Y <= arrPt[1].Y)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies style and price only from another horizontal line; any other shape type is
        /// ignored.
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            ShapeHorizontalLine shapeHorizontalLine = shape as ShapeHorizontalLine;

            if (shapeHorizontalLine != null)
            {
                base.CopyFrom(shape);
                Color = shapeHorizontalLine.Color;
                Width = shapeHorizontalLine.Width;
                Style = shapeHorizontalLine.Style;
                Value = shapeHorizontalLine.Value;
            }
        }
    }
}
