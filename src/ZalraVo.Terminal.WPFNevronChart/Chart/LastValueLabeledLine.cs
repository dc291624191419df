/*
 * Draws a horizontal line at the last value. The line runs from X position From to the grid's
 * right edge when IsOnline, with a price label on the axis at that edge and optional text at the
 * line's start. Nothing is drawn when the line is hidden, when the value is NaN, or when it falls
 * outside the Y axis range or the grid.
 */
using System;
using System.Drawing;
using Nevron.Chart.WinForm;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.API;
using System.Globalization;

namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class LastValueLabeledLine : DynamicLabeledLine, ILastValueLabeledLine, ICloneable, IDisposable, IToolTipUpdatable
    {
        public double From { get; set; }

        public bool IsOnline { get; set; }

        public LastValueLabeledLine(double value, string text) : base(PositionLineType.Horizontal, value, text, 0, false)
        {
            From = 0;
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm)
        {
            if (!IsShow) return;

            var gr = chart.GridRect;

            // Checking the axis range first skips the conversion for values off the chart; the
            // pixel check below still guards the grid edges.
            if (Double.IsNaN(Value) || Value < dm.AxisRangeY.Begin || Value > dm.AxisRangeY.End) return;

            Point[] arViewPortPts;
            CalcSubs.ConvertCoordsToView(chartControl, chart, new[] { new Nevron.GraphicsCore.NVector2DD(From, Value) }, out arViewPortPts);

            if (arViewPortPts[0].Y < gr.Top || arViewPortPts[0].Y > gr.Bottom) return;

            var linePt = new Point(arViewPortPts[0].X, arViewPortPts[0].Y);
            var lastPt = new Point(gr.Right, arViewPortPts[0].Y);

            // Skipped when From maps at or beyond the right edge, where there is no length to
            // draw.
            if (arViewPortPts[0].X < gr.Right && IsOnline)
                using (var pen = new Pen(LineColor) { DashStyle = LineStyle })
                    g.DrawLine(pen, linePt, lastPt);

            if (AxisLabel != null)
                AxisLabel.DrawHorizontalLineLabel(g, lastPt, Value.ToString(TextFormat, CultureInfo.InvariantCulture), gr);

            if (!string.IsNullOrEmpty(_text))
                using (var br = new SolidBrush(TextColor))
                    g.DrawString(_text, _textFont, br, linePt);
        }
    }
}
