/*
 * Adds Fibonacci level lines to the equidistant channel. Each level is the second line shifted by
 * its ratio times the offset from the main line start to the second line start, so ratio 0 lies on
 * the second line. The level list, in order, supplies both the line positions and their labels.
 * Level lines use their own color, width and style.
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
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using SolidBrush = System.Drawing.SolidBrush;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
   public class ShapeFibonacciChannel : ShapeEquidistantChannel, IFiboLevels
   {
      public List<FiboLevel> LstFiboLevels { get; set; }

      public Color FiboLevelsColor { get; set; }

      public IndicatorLineWidths FiboLevelWidth { get; set; }

      public IndicatorLineStyles FiboLevelStyle { get; set; }

      public override string ShapePropertiesKey => "shapeFibonacciChannelProperties";

      public ShapeFibonacciChannel()
      {
         // Default levels come from the channel template, so each new shape starts with the same
         // set.
         LstFiboLevels = InitDefaultLevels();
         FiboLevelsColor = System.Windows.Media.Colors.Yellow;
         FiboLevelWidth = IndicatorLineWidths.OnePixel;
         FiboLevelStyle = IndicatorLineStyles.Solid;

         DefaultName = "Fibo Channel";
         Name = DefaultName;

         IsRaw = false;
      }

      public ShapeFibonacciChannel(ShapeBase shape)
         : this()
      {
         if (shape is ShapeFibonacciChannel ch)
         {
            Color = ch.Color;
            Width = ch.Width;
            Style = ch.Style;
            IsRaw = ch.IsRaw;
            LstFiboLevels = ch.LstFiboLevels;
            FiboLevelsColor = ch.FiboLevelsColor;
            FiboLevelWidth = ch.FiboLevelWidth;
            FiboLevelStyle = ch.FiboLevelStyle;
         }
      }

      private static List<FiboLevel> InitDefaultLevels()
      {
         // Each template tuple gives the ratio in Item1 and the label in Item2.
         return FibonacciChannelTemplate.GetDefaultFiboLevels().Select(l =>
            new FiboLevel
            {
               Level = l.Item1,
               Description = l.Item2
            }).ToList();
      }

      protected override List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD, NVector2DD[] arr2DDSecond)
      {
         var result = new List<NVector2DD[]>();

         var arr2DDtransform = new NVector2DD[3];
         // Offset between the two line starts, taken before the lines are rewritten, so slots 0
         // and 1 are still the line endpoints.
         double coordXDiff = arr2DDSecond[0].X - arr2DD[0].X;
         double coordYDiff = arr2DDSecond[0].Y - arr2DD[0].Y;

         foreach (var level in LstFiboLevels)
         {
            arr2DDtransform = new NVector2DD[3];

            for (var i = 0; i < 2; i++)
            {
               // Example: main start (10,100) and second start (10,140) give an offset of (0,40);
               // level 0.5 shifts the second line by (0,20), farther from the main line, and a
               // negative level moves it back toward the main line.
               arr2DDtransform[i] = new NVector2DD(arr2DDSecond[i].X + coordXDiff * (double)level.Level, arr2DDSecond[i].Y + coordYDiff * (double)level.Level);
            }

            // Gives each level the same three-slot layout and raw handling as the second line.
            AddRawPointForSecondLine(IsRaw, chart, dm, ref arr2DDtransform);

            result.Add(arr2DDtransform);
         }

         return result;
      }

      protected override void DrawFiboLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels)
      {
         if (lstArr2DDLevels.Count < 1)
            return;

         var color = CalcSubs.ConvertToSystemDrawingColor(FiboLevelsColor, 255);

         using (var shapePen = new Pen(color){DashStyle = FiboLevelStyle.ToSystemDrawingDashStyle(), Width = (int)FiboLevelWidth})
         using (Brush labelBrush = new SolidBrush(color))
         {
            var lstArViewLevels = new List<Point[]>();
            // Labels are matched to lines by position, since both lists come from LstFiboLevels in
            // the same order.
            var lstFiboLabels = LstFiboLevels.Select(l => l.Description).ToList();

            foreach (var arr2DD in lstArr2DDLevels)
            {
               CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out var arView);
               lstArViewLevels.Add(arView);
            }

            ChartLabel.DrawRotatedTrendLinesWithLabel(shapePen, chart.AxisLabelFont, labelBrush, g, lstArViewLevels, lstFiboLabels, gridRect, isRotateLabel: true);
         }
      }

      public override void CopyFrom(ShapeBase shape)
      {
         // Nothing is copied, not even base properties, unless the source is also a Fibonacci
         // channel.
         if (shape is ShapeFibonacciChannel shFiboChan)
         {
            base.CopyFrom(shape);
            LstFiboLevels = shFiboChan.LstFiboLevels;
            FiboLevelsColor = shFiboChan.FiboLevelsColor;
            FiboLevelWidth = shFiboChan.FiboLevelWidth;
            FiboLevelStyle = shFiboChan.FiboLevelStyle;
         }
      }
   }
}
