/*
 * Draws Fibonacci arcs from a two-point trend line. InitLevelsScaleCoords turns each entry of
 * LstFiboLevels into three chart-space points around point 1. DrawLevels converts those points to
 * view coordinates and passes them, with the level descriptions, to ChartLabel, which draws arcs
 * or full ellipses depending on IsEllipse. Scale stretches the X distance against the Y distance
 * when the trend line length is computed, and the X radius is then divided by it again.
 */
using ZalraVo.Terminal.WPFNevronChart.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Brush = System.Drawing.Brush;
using Color = System.Windows.Media.Color;
using Math = System.Math;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using SolidBrush = System.Drawing.SolidBrush;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
   /// <summary>
   /// Arcs or ellipses centred on the trend line's second point; each level's radius is the trend
   /// line's length multiplied by the level.
   /// </summary>
   public class ShapeFibonacciArcs : ShapeFibonacciRetracement
   {
      /// <summary>
      /// Scale is clamped to ±10000, because it is used both as a multiplier and as a divisor in
      /// level sizing.
      /// </summary>
      private const double MinScale = -10000;
      private const double MaxScale = 10000;
      /// <summary>
      /// Backing field for Scale; the setter keeps it in range and non-zero, but derived classes
      /// can assign it directly.
      /// </summary>
      protected double _scale;

      public override string ShapePropertiesKey => "shapeFibonacciArcsProperties";

      /// <summary>
      /// Passed to DrawArcLevelsWithLabel to choose between arcs and ellipses; copied by the copy
      /// constructor and CopyFrom.
      /// </summary>
      public bool IsEllipse { get; set; }

      public double Scale
      {
         get => _scale;
         set
         {
            if (value < MinScale)
            {
               _scale = MinScale;
               return;
            }

            if (value > MaxScale)
            {
               _scale = MaxScale;
               return;
            }

            // Values outside the range are clamped, so 20000 stores 10000 and -20000 stores
            // -10000.
            _scale = value == 0 ? 1 : value;
         }
      }

      public ShapeFibonacciArcs()
      {
         // Only two points, unlike the channel's three: point 0 is the trend start and point 1 is
         // the arc centre.
         _time = new DateTime[2];
         _value = new double[2];

         Color = System.Windows.Media.Colors.Red;
         Width = IndicatorLineWidths.OnePixel;
         Style = IndicatorLineStyles.Dash;

         LstFiboLevels = InitDefaultLevels();
         FiboLevelsColor = System.Windows.Media.Colors.Yellow;
         FiboLevelWidth = IndicatorLineWidths.OnePixel;
         FiboLevelStyle = IndicatorLineStyles.Solid;

         DefaultName = "Fibonacci Arcs";
         Name = DefaultName;

         IsRaw = false;
         IsEllipse = false;
         // Scale 1 leaves the X distance unchanged in the length formula.
         Scale = 1;
      }

      public ShapeFibonacciArcs(ShapeBase shape)
         : this()
      {
         if (shape is ShapeFibonacciArcs shapeFiboFib)
         {
            Color = shapeFiboFib.Color;
            Width = shapeFiboFib.Width;
            Style = shapeFiboFib.Style;
            // Assigned by reference, so both shapes share and edit one level list.
            LstFiboLevels = shapeFiboFib.LstFiboLevels;
            FiboLevelsColor = shapeFiboFib.FiboLevelsColor;
            FiboLevelWidth = shapeFiboFib.FiboLevelWidth;
            FiboLevelStyle = shapeFiboFib.FiboLevelStyle;
            IsRaw = shapeFiboFib.IsRaw;
            IsEllipse = shapeFiboFib.IsEllipse;
            Scale = shapeFiboFib.Scale;
         }
      }

      /// <summary>
      /// Each template tuple becomes a level: Item1 is the level value and Item2 its description.
      /// </summary>
      private static List<FiboLevel> InitDefaultLevels()
      {
         return FibonacciArcsTemplate.GetDefaultFiboLevels().Select(l =>
            new FiboLevel
            {
               Level = l.Item1,
               Description = l.Item2
            }).ToList();
      }

      protected override void DrawLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels)
      {
         // With no levels, nothing is drawn and no pen or brush is created.
         if (lstArr2DDLevels.Count < 1)
            return;

         var color = CalcSubs.ConvertToSystemDrawingColor(FiboLevelsColor, 255);

         // The width enum is cast to int, so the pen width is a whole number of pixels.
         using (var shapePen = new Pen(color){DashStyle = FiboLevelStyle.ToSystemDrawingDashStyle(), Width = (int)FiboLevelWidth})
         using (System.Drawing.Brush labelBrush = new SolidBrush(color))
         {
            var lstArViewLevels = new List<Point[]>();
            // Labels pair with level arrays by index, because both follow LstFiboLevels order.
            var lstFiboLabels = LstFiboLevels.Select(l => l.Description).ToList();

            foreach (var arr2DD in lstArr2DDLevels)
            {
               CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out var arView);
               lstArViewLevels.Add(arView);
            }

            ChartLabel.DrawArcLevelsWithLabel(shapePen, chart.AxisLabelFont, labelBrush, g, lstArViewLevels, lstFiboLabels, IsEllipse, gridRect);
         }
      }

      protected override List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
      {
         var result = new List<NVector2DD[]>();

         var arr2DDtransform = new NVector2DD[3];

         // Converts distances to units of candles and price steps, e.g. precision 2 with a Y
         // difference of 0.5 gives 50.
         var pow = Math.Pow(10, chart.DataMdl.Precision);
         // Requires the chart's data model to be a StockChartDataModel; any other model fails this
         // cast.
         var candleStep = ((StockChartDataModel)chart.DataMdl).XValueStep;
         var coordXDiff = Math.Abs(arr2DD[1].X - arr2DD[0].X) / candleStep;
         var coordYDiff = Math.Abs(arr2DD[1].Y - arr2DD[0].Y) * pow;

         // With X scaled by Scale, e.g. 3 candles and 4 price steps at Scale 1 give length 5.
         var length = Math.Sqrt(coordXDiff * coordXDiff * Scale * Scale + coordYDiff * coordYDiff);

         // Scale is never 0 here, because the setter replaces 0 with 1.
         var normLength = length / Scale;

         foreach (var level in LstFiboLevels)
         {
            arr2DDtransform = new NVector2DD[3];

            // The X half-width is length / Scale candle steps times the level, and the Y
            // half-height is length price steps times the level. For example, length 5, Scale 1
            // and level 0.5 give 2.5 steps on each axis.
            var normXDiff = normLength * candleStep * (double)level.Level;
            var normYDiff = length / pow * (double)level.Level;

            // The bounding points are mirrored depending on trend direction; index 2 is the point
            // straight above or below the centre at the level's radius.
            if (arr2DD[1].Y > arr2DD[0].Y)
            {
               arr2DDtransform[0] = new NVector2DD(arr2DD[1].X - normXDiff, arr2DD[1].Y - normYDiff);
               arr2DDtransform[1] = new NVector2DD(arr2DD[1].X + normXDiff, arr2DD[1].Y + normYDiff);
               arr2DDtransform[2] = new NVector2DD(arr2DD[1].X, arr2DD[1].Y - normYDiff);
            }
            else
            {
               arr2DDtransform[0] = new NVector2DD(arr2DD[1].X + normXDiff, arr2DD[1].Y + normYDiff);
               arr2DDtransform[1] = new NVector2DD(arr2DD[1].X - normXDiff, arr2DD[1].Y - normYDiff);
               arr2DDtransform[2] = new NVector2DD(arr2DD[1].X, arr2DD[1].Y + normYDiff);
            }

            // One array per level, in the same order as LstFiboLevels, so DrawLevels can match
            // labels by index.
            result.Add(arr2DDtransform);
         }

         return result;
      }

      public override void CopyFrom(ShapeBase shape)
      {
         // Copies nothing unless the source is also an arcs shape.
         if (shape is ShapeFibonacciArcs shFibArcs)
         {
            // The base copy runs first, then the arcs-only settings are copied.
            base.CopyFrom(shape);

            IsEllipse = shFibArcs.IsEllipse;
            Scale = shFibArcs.Scale;
         }
      }
   }
}
