/*
 * Draws and edits a channel of two parallel lines built from three stored points. Points 0 and 1
 * set the main line; point 2 anchors the second line, which gets the main line's X and Y deltas,
 * so both lines always share slope and length. Drawing fills the view point arrays that
 * hit-testing, SetActivePt and MoveLine read later. Edit state is snapshotted before a drag.
 * ActivePt values 0–1 mean a main endpoint, 2 a whole-shape shift, and 3 the second line alone.
 * Two virtual hooks let derived shapes add extra level lines that are drawn and hit-checked with
 * the channel.
 */
using ZalraVo.Terminal.WPFNevronChart.Chart;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using SolidBrush = System.Drawing.SolidBrush;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
   public class ShapeEquidistantChannel : ShapeTrendline
   {
      /// <summary>
      /// View-space points of the second line, written by Draw and read by hit-testing and
      /// MoveLine; null until the first draw or copy.
      /// </summary>
      protected Point[] _arViewSecondLine;
      /// <summary>
      /// Set by IsShapeUnderCursor so that SetActivePt can tell whether the second line, not the
      /// main line, was grabbed.
      /// </summary>
      private bool _isSecondLineUnderCursor;

      public override string ShapePropertiesKey => "shapeEquidistantChannelProperties";

      public ShapeEquidistantChannel()
      {
         // Three slots: two main line endpoints plus the anchor of the second line.
         _time = new DateTime[3];
         _value = new double[3];

         DefaultName = "Channel";
         Name = DefaultName;

         Color = System.Windows.Media.Colors.Blue;
         _isSecondLineUnderCursor = false;
      }

      public ShapeEquidistantChannel(ShapeBase shape)
         :this()
      {
          if (shape is ShapeEquidistantChannel ch)
         {
            Color = ch.Color;
            Width = ch.Width;
            Style = ch.Style;
            IsRaw = ch.IsRaw;
         }
      }

      /// <summary>
      /// While the first point is being placed, all three points are collapsed onto it and the
      /// second line is offset vertically so the channel is visible from the start.
      /// </summary>
      protected override bool ChangeOnePointOfLine(NChartControl chartControl, ChartCollection charts, Point pt, int xId, int yId)
      {
         if (WindowId >= charts.Count)
            return false;

         var res = false;

         if (IsFirstPointInitialized)
         {
            res = base.ChangeOnePointOfLine(chartControl, charts, pt, xId, yId);
         }
         else
         {
            res = base.ChangeOnePointOfLine(chartControl, charts, pt, xId, yId);

            if (res)
            {
               // All three times equal Time[0], so both lines start as points at the same X.
               Time[2] = Time[1] = Time[0];
               Value[1] = Value[0];

               var predefinedRangeY = charts[WindowId].AxisRangeY;

               // Offset is one fifth of the visible Y range. Example: range 100..200 gives 20;
               // Value[0] 150 puts Value[2] at 170, while Value[0] 190 would reach 210, not below
               // 200, so Value[2] becomes 170 instead.
               var rangeOffset = (predefinedRangeY.End - predefinedRangeY.Begin) / 5;

               if (Value[0] + rangeOffset < predefinedRangeY.End)
                  Value[2] = Value[0] + rangeOffset;
               else
                  Value[2] = Value[0] - rangeOffset;
            }
         }

         IsChanged = res;

         return res;
      }

      public override void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
      {
         // Snapping runs only during an edit in window 0 and not for a whole-shape shift (ActivePt
         // 2).
         if (_stateBeforeEdit != null && WindowId == 0 && _stateBeforeEdit.ActivePt != 2)
         {
             var ptIdToMove = _stateBeforeEdit.ActivePt;
            // A drag of the second line (ActivePt 3) snaps point 2, its anchor.
            if (ptIdToMove > 2)
               ptIdToMove = 2;
            MagnetPoint(magnetSens, chartControl, chart, dm, ptIdToMove, ptIdToMove);
         }
      }

      public override void MagnetLine(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
      {
         // Snaps all three stored points, and only in window 0.
         if (WindowId == 0)
         {
            MagnetPoint(magnetSens, chartControl, chart, dm, 0, 0);
            MagnetPoint(magnetSens, chartControl, chart, dm, 1, 1);
            MagnetPoint(magnetSens, chartControl, chart, dm, 2, 2);
         }
      }

      public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g,  BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
      {
         if (chart.WindowId != WindowId)
            return;

         // Stays false if drawing returns early, which keeps SetActivePt from starting an edit on
         // a shape that is not on screen.
         _isShapeDrawnLastTime = false;

         var arr2DD = new NVector2DD[3];
         var arr2DDSecond = new NVector2DD[3];

         for(var i = 0; i < 2; i ++)
         {
            var xCoord = dm.GetXCoordinateByTime(Time[i].Ticks, isCalcOutrange: true);
            arr2DD[i] = new NVector2DD(xCoord, _value[i]);
         }

         var coordXSecond = dm.GetXCoordinateByTime(Time[2].Ticks, isCalcOutrange: true);
         arr2DDSecond[0] = new NVector2DD(coordXSecond, _value[2]);
         // The second line copies the main line's deltas. Example: main (10,100)→(30,120) and
         // anchor (10,140) give a second line (10,140)→(30,160).
         arr2DDSecond[1] = new NVector2DD(coordXSecond + (arr2DD[1].X - arr2DD[0].X), _value[2] + (arr2DD[1].Y - arr2DD[0].Y));

         // Level coordinates are taken before AddRawPoint rewrites the line arrays, so the hooks
         // see the plain two-point lines.
         var lstArr2DDLevels = InitLevelsScaleCoords(chart, dm, arr2DD, arr2DDSecond);

         AddRawPoint(IsRaw, chart, dm, ref arr2DD);
         AddRawPointForSecondLine(IsRaw, chart, dm, ref arr2DDSecond);

         var lstArr2DD = new List<NVector2DD[]>(lstArr2DDLevels);

         lstArr2DD.Add(arr2DD);
         lstArr2DD.Add(arr2DDSecond);

         // Nothing is drawn unless at least one of the level, main or second lines meets the grid.
         if (!IsLineIntersectsGridRect(IsRaw, chart, dm, lstArr2DD))
            return;

         string labelMain = string.Empty;
         int indexLabelMain = 0;

         string labelSecond  = string.Empty;

         // The label follows the grabbed part: ActivePt 0 or 1 labels the main line at that
         // endpoint, 3 labels the second line, and 2 (whole shift) gets no label.
         if (IsEditing && _stateBeforeEdit != null)
         {
            if (_stateBeforeEdit.ActivePt < 2)
            {
               labelMain = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arr2DD[0].Y, arr2DD[1].Y);
               indexLabelMain = _stateBeforeEdit.ActivePt;
            }
            else if (_stateBeforeEdit.ActivePt == 3)
            {
               labelSecond = GetEditingLabel(dm, Time[0].Ticks, Time[2].Ticks, arr2DD[0].Y, arr2DDSecond[1].Y);
            }
         }

         // A solid main style reuses the main pen for the second line; otherwise the second line
         // gets its own pen with the default dash style. The text brush is only created when there
         // is a label to draw.
         using(var mainLinePen =
             new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255), (float)(int)Width){DashStyle = Style.ToSystemDrawingDashStyle()})
         using(var secondLinePen = Style == IndicatorLineStyles.Solid
             ? mainLinePen
             : new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255), (float)(int)Width))
         using (var backgroundBrush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
         using (var frontBrush = string.IsNullOrEmpty(labelMain) && string.IsNullOrEmpty(labelSecond) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255)))
         {
            // These view arrays are what hit-testing and MoveLine use until the next draw.
            CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);
            CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DDSecond, out _arViewSecondLine);

            ChartLabel.DrawTrendline(mainLinePen, secondLinePen, g, ArViewMain, gridRect, IsSelected, backgroundBrush, frontBrush, labelMain, indexLabelMain, chart.AxisLabelFont);
            ChartLabel.DrawTrendline2(mainLinePen, secondLinePen, g, _arViewSecondLine, gridRect, IsSelected, backgroundBrush, frontBrush, labelSecond, chart.AxisLabelFont);
         }

         // Level lines are painted after both channel lines.
         DrawFiboLevels(chartControl, chart, g, gridRect, lstArr2DDLevels);

         _isShapeDrawnLastTime = true;
      }

      /// <summary>
      /// Hook for derived shapes; returns one three-slot array per extra line, empty in this class.
      /// </summary>
      protected virtual List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD, NVector2DD[] arr2DDSecond)
      {
         return new List<NVector2DD[]>();
      }

      /// <summary>
      /// Hook for derived shapes to paint the lines from InitLevelsScaleCoords; does nothing here.
      /// </summary>
      protected virtual void DrawFiboLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels)
      {
      }

      public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
      {
         // The main line is tested first, so where both lines lie under the cursor the main line
         // wins.
         if (IsLineUnderCursor(arrPt, ArViewMain, chartControl, chart, dm))
         {
            _isSecondLineUnderCursor = false;
            return true;
         }

         if (IsLineUnderCursor(arrPt, _arViewSecondLine, chartControl, chart, dm, 2))
         {
            _isSecondLineUnderCursor = true;
            return true;
         }

         _isSecondLineUnderCursor = false;
         return false;
      }


      public override void SetActivePt(Point pt)
      {
         // Only a shape drawn on the last pass, with no edit already in progress, starts a new
         // edit snapshot.
         if (_isShapeDrawnLastTime && _stateBeforeEdit == null)
         {
            _stateBeforeEdit = new TrendLineStateBeforeEdit() { Time = Time, Value = Value, ArViewMainLine = ArViewMain, ArViewSecondLine = _arViewSecondLine };

            if (_isSecondLineUnderCursor)
            {
               // Marks a drag of the second line alone; MoveLine and Draw read value 3.
               _stateBeforeEdit.ActivePt = 3;
            }
            else
            {
               _stateBeforeEdit.SetActivePt(pt);
            }
         }
      }

      public override void CopyViewCoordinates(ShapeBase shape)
      {
         base.CopyViewCoordinates(shape);

         // Copies the second line's view points into a new array when the source is a channel that
         // has them; otherwise the current array is kept.
         if (shape is ShapeEquidistantChannel shapDist && shapDist._arViewSecondLine != null)
         {
            _arViewSecondLine = new Point[shapDist._arViewSecondLine.Length];

            for (var i = 0; i < shapDist._arViewSecondLine.Length; i++)
            {
               _arViewSecondLine[i] = new Point(shapDist._arViewSecondLine[i].X, shapDist._arViewSecondLine[i].Y);
            }
         }
      }

      public override void PrepareToMove()
      {
         _stateBeforeEdit = new TrendLineStateBeforeEdit() { Time = Time, Value = Value, ArViewMainLine = ArViewMain, ArViewSecondLine = _arViewSecondLine };
         _stateBeforeEdit.ActivePt = 2;//full shift - not drawing Y coord label
      }

      protected override bool MoveLine(NChartControl chartControl, ChartCollection charts, Point pt)
      {
         if(WindowId >= 0 && WindowId < charts.Count && ArViewMain != null && _stateBeforeEdit != null)
         {
            // A second-line drag moves only point 2 to the cursor and leaves the main line alone.
            if (_stateBeforeEdit.ActivePt == 3)
            {
               IsChanged = MoveSecondaryLine(chartControl, charts[WindowId], pt);

               return IsChanged;
            }

            var moveSize = MoveMainLine(chartControl, charts, pt);

            if(!moveSize.IsEmpty)
            {
               // Point 1 of the second line's view array holds its anchor, so moving it by the
               // main line's offset keeps the channel width. Example: offset (5,-3) moves a
               // pre-edit anchor at (100,200) to (105,197).
               var nextDisplacementPoint = Point.Add(_stateBeforeEdit.ArViewSecondLine[1], moveSize);

               IsChanged = true;

               // The returned value reflects only the second line update, while IsChanged is
               // already true from the main line move.
               return MoveSecondaryLine(chartControl, charts[WindowId], nextDisplacementPoint);
            }
         }

         return false;
      }

      private bool MoveSecondaryLine(NChartControl chartControl, BaseChart chart, Point pt)
      {
         var coords2D = CalcSubs.ConvertPtToScale2D(chartControl, chart, pt);

         // If no time maps to the X position, point 2 is left unchanged and false is returned.
         if (chart.DataMdl.GetTimeByPosOnXAxis(coords2D.X, out var newTime, isCalcOutrange: true))
         {
            Time[2] = newTime;
            // Rounded to the chart's Y label format, so stored values match what the axis shows.
            Value[2] = GetRoundedDouble(coords2D.Y, chart.YLabelFormat);

            return true;
         }

         return false;
      }

      /// <summary>
      /// Rewrites a two-point line into the three-slot layout that drawing expects. With raw off,
      /// the result is [p0, p0, p1].
      /// </summary>
      protected static void AddRawPointForSecondLine(bool isRaw, BaseChart chart, BaseDataModel dm, ref NVector2DD[] arr2DDSecond)
      {
         if (isRaw)
         {
            // With raw on, AddRawPoint runs on the line in both directions; slot 0 takes slot 2 of
            // the reversed run, and slots 1 and 2 take slots 0 and 2 of the forward run.
            var arrSwap = new NVector2DD[3];
            var arrCopy = new NVector2DD[3];

            for (var i = 0; i < 2; i++)
            {
               arrSwap[i] = new NVector2DD(arr2DDSecond[i].X, arr2DDSecond[i].Y);
               arrCopy[i] = new NVector2DD(arr2DDSecond[1 - i].X, arr2DDSecond[1 - i].Y);
            }

            AddRawPoint(isRaw, chart, dm, ref arrSwap);
            AddRawPoint(isRaw, chart, dm, ref arrCopy);

            arr2DDSecond[0] = arrCopy[2];
            arr2DDSecond[1] = arrSwap[0];
            arr2DDSecond[2] = arrSwap[2];
         }
         else
         {
            arr2DDSecond[2] = new NVector2DD(arr2DDSecond[1].X, arr2DDSecond[1].Y);
            arr2DDSecond[1] = new NVector2DD(arr2DDSecond[0].X, arr2DDSecond[0].Y);
         }
      }
   }
}
