/*
 * Draws a fan of nine lines from the first anchor, each ending at the second anchor's time. Each
 * end price comes from one ratio in _levels times Scale times the candle distance.
 * DefineY2ByY1AndScale fills _levelValues from the anchor price and moves the second anchor onto
 * the 1.0 ratio line. InitLevelsScaleCoords then turns each level value into a line, and
 * DrawLevels draws those lines without labels.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;
using Pen = System.Drawing.Pen;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeGannFan : ShapeGannLine
    {
        /// <summary>
        /// _levels and _levelValues are paired by index, so both hold nine entries. Index 4 is the
        /// 1.0 ratio that sets Value[1].
        /// </summary>
        private static double[] _levels = { 0.125, 0.25, 0.333, 0.5, 1.0, 2.0, 3.0, 4.0, 8.0 };
        private double[] _levelValues;

        public override string ShapePropertiesKey => "shapeGannFanProperties";

        public ShapeGannFan()
        {
            _time = new DateTime[2];
            _value = new double[2];
            _levelValues = new double[9];
            DefaultName = "Gann Fan";
            Name = DefaultName;
            Color = Colors.Blue;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            _scale = DefaultScale;
            IsRaw = true;
        }

        public ShapeGannFan(ShapeBase shape) : this()
        {
            if (shape is ShapeGannFan s)
            {
                Color = s.Color;
                Width = s.Width;
                Style = s.Style;
                Scale = s.Scale;
            }
        }

        protected override void DefineY2ByY1AndScale(BaseDataModel dm, bool isReturnIfdXEmpty = false)
        {
            int? dX = dm.GetDiffInCandlesBy2TimePoints(_time[0].Ticks, _time[1].Ticks);

            // Null means no candle distance was found. The level values then keep whatever they
            // last held.
            if (dX == null)
                return;

            if (isReturnIfdXEmpty && dX == 0)
                return;

            // Scale times candle count is counted in price steps of 10^-Precision. Example:
            // Precision 2, Scale 1, 10 candles and ratio 0.5 give y2 = (5 + Value[0]*100)/100,
            // which is Value[0] + 0.05.
            double order = Math.Pow(10, dm.Precision);
            double y2;

            for (int i = 0; i < _levels.Length; i++)
            {
                y2 = ((_levels[i] * Scale * (double)dX.Value) + (Value[0] * order)) / order;
                _levelValues[i] = Math.Round(y2, dm.Precision);
            }

            Value[1] = Math.Round(_levelValues[4], dm.Precision);
        }

        protected override List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
        {
            var lstArr2DDLevels = new List<NVector2DD[]>();
            NVector2DD[] arrLevels;

            foreach (double v in _levelValues)
            {
                arrLevels = new NVector2DD[3];
                // Every fan line starts at the first anchor and ends at the second anchor's X, so
                // only Y differs. The third point is left for AddRawPoint.
                arrLevels[0] = new NVector2DD(arr2DD[0].X, arr2DD[0].Y);
                arrLevels[1] = new NVector2DD(arr2DD[1].X, v);

                AddRawPoint(IsRaw, chart, dm, ref arrLevels);

                lstArr2DDLevels.Add(arrLevels);
            }

            return lstArr2DDLevels;
        }

        protected override void DrawLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels, Pen pen1, Pen pen2, SolidBrush brushBackChartColor)
        {
            Point[] arViewLevel;

            foreach (NVector2DD[] arr2DDLevel in lstArr2DDLevels)
            {
                CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DDLevel, out arViewLevel);
                // Fan lines are drawn unselected and without label text.
                ChartLabel.DrawTrendline(pen1, pen2, g, arViewLevel, gridRect, false, brushBackChartColor, null, string.Empty, 0, chart.AxisLabelFont);
            }
        }

        public override void CopyFrom(ShapeBase shape)
        {
            if (shape is ShapeGannFan)
                base.CopyFrom(shape);
        }
    }
}
