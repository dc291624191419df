/*
 * Draws a two-point Fibonacci retracement: a trendline between two time/value points, plus one
 * horizontal line per level placed between the two values by the level's ratio and labelled with
 * its price. Draw builds scale coordinates, asks the virtual InitLevelsScaleCoords for the level
 * lines and tests all lines against the grid together. It then paints the trendline and calls the
 * virtual DrawLevels; the fan and expansion shapes derived from this class replace those two
 * steps. Point editing and moving come from ShapeTrendline, and this class adds the level list
 * with its color, width and dash style.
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
    public class ShapeFibonacciRetracement : ShapeTrendline, IFiboLevels
    {
        /// <summary>
        /// Each entry's Level is a ratio of the leg's height and its Description is the label text.
        /// List order decides the order in which lines and labels are built and matched by index.
        /// </summary>
        public List<FiboLevel> LstFiboLevels { get; set; }
        public Color FiboLevelsColor { get; set; }
        public IndicatorLineWidths FiboLevelWidth { get; set; }
        public IndicatorLineStyles FiboLevelStyle { get; set; }

        public override string ShapePropertiesKey
        {
            get { return "shapeFibonacciRetracementProperties"; }
        }

        public ShapeFibonacciRetracement()
        {
            _time = new DateTime[2];
            _value = new Double[2];
            Color = Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Dash;
            LstFiboLevels = InitDefaultLevels();
            FiboLevelsColor = Colors.Yellow;
            FiboLevelWidth = IndicatorLineWidths.OnePixel;
            FiboLevelStyle = IndicatorLineStyles.Solid;
            DefaultName = "Fibonacci Retracement";
            Name = DefaultName;
            IsRaw = false;
        }

        public ShapeFibonacciRetracement(ShapeBase shape) : this()
        {

            // The pattern also matches derived fans and expansions. The level list is taken by
            // reference, so both shapes share one list.
            if (shape is ShapeFibonacciRetracement retracement)
            {
                Color = retracement.Color;
                Width = retracement.Width;
                Style = retracement.Style;
                LstFiboLevels = retracement.LstFiboLevels;
                FiboLevelsColor = retracement.FiboLevelsColor;
                FiboLevelWidth = retracement.FiboLevelWidth;
                FiboLevelStyle = retracement.FiboLevelStyle;
                IsRaw = retracement.IsRaw;
            }
        }

        private static List<FiboLevel> InitDefaultLevels()
        {
            return CD.FibonacciRetracementTemplate.GetDefaultFiboLevels().Select(l => new FiboLevel { Level = l.Item1, Description = l.Item2 }).ToList();
        }

        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, Boolean isNewShape = false)
        {
            if (chart.WindowId != WindowId) return;

            _isShapeDrawnLastTime = false;
            var arr2DD = new NVector2DD[3];
            for (var i = 0; i < 2; i++)
            {
                var xMain = dm.GetXCoordinateByTime(Time[i].Ticks, true, false);
                arr2DD[i] = new NVector2DD(xMain, Value[i]);
            }
            // The third slot repeats point 1, so level code here and in the fan can read the leg's
            // end from index 2.
            arr2DD[2] = new NVector2DD(arr2DD[1].X, arr2DD[1].Y);
            var lstArr2DDLevels = InitLevelsScaleCoords(chart, dm, arr2DD);
            // If the combined visibility test fails, nothing is drawn and _isShapeDrawnLastTime
            // stays false.
            var arr2DDList = new List<NVector2DD[]>(lstArr2DDLevels) { arr2DD };
            if (IsLineIntersectsGridRect(IsRaw, chart, dm, arr2DDList))
            {
                var strEditingLbl = String.Empty;
                var indEditingLbl = 0;
                // An editing label is shown only while point 0 or 1 is being edited.
                if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 2)
                {
                    strEditingLbl = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arr2DD[0].Y, arr2DD[1].Y);
                    indEditingLbl = _stateBeforeEdit.ActivePt;
                }
                // ArViewMain is refreshed here and read later by hit testing and editing.
                CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);
                using (var pen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = Style.ToSystemDrawingDashStyle(), Width = (Int32)Width })
                using (var penStart = Style != IndicatorLineStyles.Solid
                    ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (Int32)Width }
                    : pen)
                using (var brushForBackground = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                using (Brush brush = String.IsNullOrEmpty(strEditingLbl) ? (Brush)null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255)))
                {
                    ChartLabel.DrawTrendline(pen, penStart, g, ArViewMain, gridRect, IsSelected, brushForBackground, brush, strEditingLbl, indEditingLbl, chart.AxisLabelFont, true, true);
                }
                DrawLevels(chartControl, chart, g, gridRect, lstArr2DDLevels);
                _isShapeDrawnLastTime = true;
            }
        }

        protected virtual void DrawLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels)
        {
            // An empty level list draws nothing.
            if (lstArr2DDLevels.Count < 1)
            {
                return;
            }
                
            var penColor = CalcSubs.ConvertToSystemDrawingColor(FiboLevelsColor, 255);
            var levelLabelColor = CalcSubs.ConvertToSystemDrawingColor(FiboLevelsColor, 255);
            using (var pen = new Pen(penColor) { DashStyle = FiboLevelStyle.ToSystemDrawingDashStyle(), Width = (Int32)FiboLevelWidth })
            using (Brush brush = new SolidBrush(levelLabelColor))
            {
                var lstArViewLevels = new List<Point[]>();
                // Descriptions are copied into a new list, so writing prices into labels leaves
                // LstFiboLevels unchanged. Line i is paired with description i, and the Count
                // check keeps a line without a matching label from indexing past the list.
                var lstLevels = LstFiboLevels.Select(l => l.Description).ToList();
                {
                    for (int i = 0; i < lstArr2DDLevels.Count; i++)
                    {
                        {
                            CalcSubs.ConvertCoordsToView(chartControl, chart, lstArr2DDLevels[i], out Point[] arViewLevel);
                            lstArViewLevels.Add(arViewLevel);
                        }
                        if(i< lstLevels.Count)
                        {
                            // The price is the level line's value formatted with the chart's Y
                            // label format.
                            lstLevels[i] = FiboLevel.ReplaceToPrice(lstLevels[i], lstArr2DDLevels[i][0].Y.ToString(chart.YLabelFormat));
                        }
                    }
                        
                }
                ChartLabel.DrawTrendLinesWithLabelAtTheEnd(pen, chart.AxisLabelFont, brush, g, lstArViewLevels, lstLevels, gridRect);
            }
        }

        protected virtual List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
        {
            var resList = new List<NVector2DD[]>();
            var additionalLength = Math.Abs(arr2DD[2].X - arr2DD[0].X);
            // Each level is a horizontal line at point 1's value minus the level times the leg
            // height (point 1 minus point 0). For example, values 100 and 200 give 200 at level 0,
            // 150 at 0.5 and 100 at 1. Lines start at the leftmost point and run ten times the
            // leg's width. A zero-width leg gets 25 units instead, since only an exact zero is
            // below Double.Epsilon.
            var distance = arr2DD[2].Y - arr2DD[0].Y;
            var startX = Math.Min(arr2DD[0].X, arr2DD[2].X);
            var finishX = additionalLength < Double.Epsilon ? startX + 25 : startX + additionalLength*10;
            foreach (var l in LstFiboLevels)
            {
                var arr2DDLevels = new NVector2DD[3];
                var arr2DDY = arr2DD[2].Y - (distance * (Double) l.Level);
                arr2DDLevels[0] = new NVector2DD(startX, arr2DDY);
                arr2DDLevels[1] = new NVector2DD(finishX, arr2DDY);
                // The third slot is left for AddRawPoint, which gets the array by ref with IsRaw.
                AddRawPoint(IsRaw, chart, dm, ref arr2DDLevels);

                resList.Add(arr2DDLevels);
            }
            return resList;
        }

        public override void CopyFrom(ShapeBase shape)
        {
            // Any shape of this type or a derived one is copied: trendline data first, then the
            // level list (shared by reference) and the level color, width and style.
            if (shape is ShapeFibonacciRetracement fiboRetracement)
            {
                base.CopyFrom(shape);
                LstFiboLevels = fiboRetracement.LstFiboLevels;
                FiboLevelsColor = fiboRetracement.FiboLevelsColor;
                FiboLevelWidth = fiboRetracement.FiboLevelWidth;
                FiboLevelStyle = fiboRetracement.FiboLevelStyle;
            }
        }
    }
}
