/*
 * Draws a set of vertical lines at multiples of the horizontal span between the anchor points, one
 * line per entry in LstFiboLevels, each labelled with that entry's description. It keeps the
 * anchoring and drawing flow of ShapeFibonacciRetracement and overrides two steps.
 * InitLevelsScaleCoords turns the anchors into chart-scale coordinates for each level, and
 * DrawLevels converts them to view pixels and draws them. Both walk LstFiboLevels in the same
 * order, so the n-th line gets the n-th description.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeFibonacciTimeZones : ShapeFibonacciRetracement
    {
        public override string ShapePropertiesKey => "shapeFibonacciTimeZonesProperties";

        /// <summary>
        /// Defaults come from FibonacciTimeZonesTemplate for the levels. IsRaw is false here,
        /// unlike the two Gann shapes.
        /// </summary>
        public ShapeFibonacciTimeZones()
        {
            _time = new DateTime[2];
            _value = new double[2];
            Color = Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Dash;
            LstFiboLevels = InitDefaultLevels();
            FiboLevelsColor = Colors.Yellow;
            FiboLevelWidth = IndicatorLineWidths.OnePixel;
            FiboLevelStyle = IndicatorLineStyles.Solid;
            DefaultName = "Fibonacci Time Zones";
            Name = DefaultName;
            IsRaw = false;
        }

        /// <summary>
        /// Copies only styling and levels, and only from another ShapeFibonacciTimeZones. Any other
        /// shape leaves the defaults from the parameterless constructor. Anchor times and values
        /// are not copied here.
        /// </summary>
        public ShapeFibonacciTimeZones(ShapeBase shape) : this()
        {
            if (shape is ShapeFibonacciTimeZones s)
            {
                Color = s.Color;
                Width = s.Width;
                Style = s.Style;
                LstFiboLevels = s.LstFiboLevels;
                FiboLevelsColor = s.FiboLevelsColor;
                FiboLevelWidth = s.FiboLevelWidth;
                FiboLevelStyle = s.FiboLevelStyle;
                IsRaw = s.IsRaw;
            }
        }

        private static List<FiboLevel> InitDefaultLevels()
        {
            return FibonacciTimeZonesTemplate.GetDefaultFiboLevels().Select(l => new FiboLevel() { Level = l.Item1, Description = l.Item2 }).ToList();
        }

        protected override void DrawLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels)
        {
            // With no levels nothing is drawn, and no pen or brush is created.
            if (lstArr2DDLevels.Count < 1)
                return;

            System.Drawing.Color drawingColor = FiboLevelsColor.ConvertToSystemDrawingColor(255);

            using (Pen pen = new Pen(drawingColor) { DashStyle = IndicatorExtensions.ToSystemDrawingDashStyle(FiboLevelStyle), Width = (int)FiboLevelWidth })
            using (Brush brush = new SolidBrush(drawingColor))
            {
                var lstArViewLevels = new List<Point[]>();

                List<string> lstLevelDescription = LstFiboLevels.Select(l => l.Description).ToList();

                foreach (NVector2DD[] arr2DDLevel in lstArr2DDLevels)
                {
                    CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DDLevel, out Point[] arViewLevel);
                    lstArViewLevels.Add(arViewLevel);
                }

                ChartLabel.DrawVerticalLinesWithLabel(pen, chart.AxisLabelFont, brush, g, lstArViewLevels, lstLevelDescription, gridRect);
            }
        }

        protected override List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
        {
            var lstArr2DDLevels = new List<NVector2DD[]>();
            // The span is measured to the third point, arr2DD[2], not the second. Example: X0 =
            // 100 and X2 = 110 give 10, so level 2 lands at X = 120 and level 0 on the first
            // anchor.
            double lineLength = arr2DD[2].X - arr2DD[0].X;
            NVector2DD[] arrLevels;
            double x;

            foreach (FiboLevel l in LstFiboLevels)
            {
                arrLevels = new NVector2DD[3];
                x = arr2DD[0].X + ((double)l.Level * lineLength);
                arrLevels[0] = new NVector2DD(x, arr2DD[0].Y);
                arrLevels[1] = new NVector2DD(x, arr2DD[2].Y);
                // Each level is a vertical segment from the first anchor's Y to the third point's
                // Y. The third entry repeats the end point.
                arrLevels[2] = new NVector2DD(arrLevels[1].X, arrLevels[1].Y);

                lstArr2DDLevels.Add(arrLevels);
            }

            return lstArr2DDLevels;
        }

        /// <summary>
        /// Other shape types are ignored, so this shape stays unchanged.
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            if (shape is ShapeFibonacciTimeZones)
                base.CopyFrom(shape);
        }
    }
}
