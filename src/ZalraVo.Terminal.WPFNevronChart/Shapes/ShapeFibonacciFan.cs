/*
 * Draws a Fibonacci fan: rays run from the first point to the second point's time, one per level,
 * and each ends at a height set by that level's share of the first-to-second value span. The fan
 * reuses the two-point Draw of ShapeFibonacciRetracement and changes only where level lines go and
 * how they and their labels are painted. IsRaw defaults to true, and level points are built with
 * the raw flag set whatever IsRaw holds.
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
    public class ShapeFibonacciFan : ShapeFibonacciRetracement
    {
        public override string ShapePropertiesKey
        {
            get { return "shapeFibonacciFanProperties"; }
        }

        public ShapeFibonacciFan()
        {
            // Two points, as in the retracement. The defaults differ only in the fan template
            // levels, the name and IsRaw being true.
            _time = new DateTime[2];
            _value = new Double[2];
            Color = Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Dash;
            LstFiboLevels = InitDefaultLevels();
            FiboLevelsColor = Colors.Yellow;
            FiboLevelWidth = IndicatorLineWidths.OnePixel;
            FiboLevelStyle = IndicatorLineStyles.Solid;
            DefaultName = "Fibonacci Fan";
            Name = DefaultName;
            IsRaw = true;
        }

        public ShapeFibonacciFan(ShapeBase shape) : this()
        {
            ShapeFibonacciFan shapeFibonacciFan = shape as ShapeFibonacciFan;
            if (shapeFibonacciFan != null)
            {
                Color = shapeFibonacciFan.Color;
                Width = shapeFibonacciFan.Width;
                Style = shapeFibonacciFan.Style;
                // The level list is taken by reference, so both fans share one list.
                LstFiboLevels = shapeFibonacciFan.LstFiboLevels;
                FiboLevelsColor = shapeFibonacciFan.FiboLevelsColor;
                FiboLevelWidth = shapeFibonacciFan.FiboLevelWidth;
                FiboLevelStyle = shapeFibonacciFan.FiboLevelStyle;
                IsRaw = shapeFibonacciFan.IsRaw;
            }
        }

        private static List<FiboLevel> InitDefaultLevels()
        {
            return CD.FibonacciFanTemplate.GetDefaultFiboLevels().Select(l => new FiboLevel { Level = l.Item1, Description = l.Item2 }).ToList();
        }

        protected override void DrawLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels)
        {
            if (lstArr2DDLevels.Count < 1)
            {
                return;
            }
                
            var penColor = CalcSubs.ConvertToSystemDrawingColor(FiboLevelsColor, 255);
            var levelLabelColor = CalcSubs.ConvertToSystemDrawingColor(FiboLevelsColor, 255);
            using (var pen = new Pen(penColor) { DashStyle = FiboLevelStyle.ToSystemDrawingDashStyle(), Width = (Int32)FiboLevelWidth })
            using (Brush brush = new SolidBrush(levelLabelColor))
            {
                List<Point[]> lstArViewLevels = new List<Point[]>();
                // Labels are the plain descriptions; unlike the retracement, no price is written
                // into them.
                List<String> lstLevels = LstFiboLevels.Select(l => l.Description).ToList();
                foreach (var arr2DD in lstArr2DDLevels)
                {
                    CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out Point[] arViewLevel);
                    lstArViewLevels.Add(arViewLevel);
                }
                // isBackwardLines is true when the first level's ray, in scale coordinates, rises
                // to the right or falls to the left, meaning both differences have the same sign.
                // A ray that is flat on either axis gives false.
                Boolean isBackwardLines = (lstArr2DDLevels[0][1].X - lstArr2DDLevels[0][0].X > 0 && lstArr2DDLevels[0][1].Y - lstArr2DDLevels[0][0].Y > 0) 
                    || (lstArr2DDLevels[0][1].X - lstArr2DDLevels[0][0].X < 0 && lstArr2DDLevels[0][1].Y - lstArr2DDLevels[0][0].Y < 0);
                ChartLabel.DrawRotatedTrendLinesWithLabel(pen, chart.AxisLabelFont, brush, g, lstArViewLevels, lstLevels, gridRect, false, isBackwardLines);
            }
        }

        protected override List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
        {
            var resList = new List<NVector2DD[]>();

            double arr2DDXEnd = arr2DD[1].X;
            double arr2DDYEnd = arr2DD[1].Y;
            double arr2DDXStart = arr2DD[0].X;
            double arr2DDYStart = arr2DD[0].Y;

            var distance = arr2DDYEnd - arr2DDYStart;
            foreach (var l in LstFiboLevels)
            {
                var arr2DDLevels = new NVector2DD[3];
                arr2DDLevels[0] = new NVector2DD(arr2DDXStart, arr2DDYStart);
                // Each ray starts at point 0 and ends at point 1's time, at arr2DD[2]'s value
                // minus the level times the leg height. The inherited Draw copies point 1 into
                // arr2DD[2], so level 0 ends on point 1 and level 1 ends at point 0's height. For
                // example, values 100 and 200 with level 0.382 end at 200 - 38.2 = 161.8.
                arr2DDLevels[1] = new NVector2DD(arr2DDXEnd, arr2DD[2].Y - (distance * (Double)l.Level));
                
                // The raw flag passed here is true regardless of IsRaw.
                AddRawPoint(true, chart, dm, ref arr2DDLevels);

                resList.Add(arr2DDLevels);
            }
            return resList;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            // Only another fan is copied from; other shapes are ignored.
            if (shape is ShapeFibonacciFan) base.CopyFrom(shape);
        }
    }
}
