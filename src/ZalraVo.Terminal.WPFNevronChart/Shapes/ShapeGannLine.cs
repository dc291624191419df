/*
 * Models a sloped line through two anchor points (time, price) whose slope is held as Scale, the
 * price change per candle counted in steps of 10^-Precision. Init dispatches each cursor event by
 * active point: placing the first or second point, dragging one endpoint, or moving the whole
 * line. Dragging an endpoint recomputes Scale from the two prices; Draw then does the reverse and
 * recomputes Value[1] from Value[0] and Scale. Both directions rely on the two times being at
 * least one candle apart, which the placement, drag and CorrectTimePoints steps enforce.
 * Subclasses can add extra lines through the InitLevelsScaleCoords and DrawLevels hooks.
 */
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeGannLine : ShapeTrendline
    {
        public static readonly double DefaultScale = 1;

        /// <summary>
        /// Limits that the Scale setter clamps to, so a near-vertical drag cannot give an unbounded
        /// slope.
        /// </summary>
        private static double MinScale = -10000;
        private static double MaxScale = 10000;

        /// <summary>
        /// Slope in price steps per candle; with Precision 2, a Scale of 50 means 0.50 of price per
        /// candle.
        /// </summary>
        protected double _scale;
        /// <summary>
        /// Set when the first point is placed and cleared once editing ends; while set, Draw adds
        /// dashed vertical guides at both anchors.
        /// </summary>
        protected bool _isFirstDrawing;


        public override string ShapePropertiesKey
        {
            get
            {
                return "shapeGannLineProperties";
            }
        }


        public double Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                // Out-of-range values are clamped, not rejected: 25000 is stored as 10000 and
                // -25000 as -10000.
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

                _scale = value;
            }
        }

        public override bool IsEditing
        {
            get
            {
                return base.IsEditing;
            }
            set
            {
                base.IsEditing = value;
                // Turning editing off ends the initial placement, so the dashed guides disappear
                // on the next draw.
                if (value == false)
                {
                    _isFirstDrawing = false;
                }
            }
        }


        public ShapeGannLine()
            : base()
        {
            // Two-element arrays, one slot per anchor; index 0 is the start point and index 1 the
            // end point.
            _time = new DateTime[] { new DateTime(), new DateTime() };
            _value = new double[] { 0, 0 };

            DefaultName = "Gann Line";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.Blue;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            _scale = DefaultScale;

            IsRaw = true;
        }
        /// <summary>
        /// Copies only appearance and Scale from another Gann line; the anchor times and prices
        /// keep their defaults.
        /// </summary>
        public ShapeGannLine(ShapeBase shape) : this()
        {
            ShapeGannLine shapeGannLine = shape as ShapeGannLine;

            if (shapeGannLine != null)
            {
                Color = shapeGannLine.Color;
                Width = shapeGannLine.Width;
                Style = shapeGannLine.Style;
                Scale = shapeGannLine.Scale;
            }
        }


        public override bool Init(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            // With no edit in progress and the first point already placed, the event sets the
            // second point.
            int pointId = 1;

            if (_stateBeforeEdit == null)
            {
                if (!IsFirstPointInitialized)
                {
                    WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
                    pointId = 0;
                    _isFirstDrawing = true;
                }
            }
            else
            {
                // During an edit, ActivePt picks what is dragged: 0 or 1 is an endpoint, and 2 or
                // more moves the whole line.
                pointId = _stateBeforeEdit.ActivePt;
            }

            if (pointId >= 2)
            {
                return MoveLine(chartControl, charts, pt);
            }

            if (IsEditing)
            {
                return MovePoint(chartControl, charts, pt, pointId);
            }

            return InitPoints(chartControl, charts, pt, pointId);
        }

        /// <summary>
        /// Places a new point; returns true only when the point changed and, for the second point,
        /// the line already has view coordinates.
        /// </summary>
        private bool InitPoints(NChartControl chartControl, ChartCollection charts, Point pt, int pointId)
        {
            switch (pointId)
            {
                case 0:
                    return ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId);

                case 1:
                    if (ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId))
                    {
                        if (ArViewMain != null && ArViewMain.Length > 0)
                        {
                            NVector2DD v = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], ArViewMain[0]);
                            DateTime time;

                            // The +1 shift gives the time one candle right of the first point, so
                            // the second time is pushed to at least that candle and the candle
                            // count never drops to zero.
                            if (charts.DataMdl.GetShiftedTimeByPosOnXAxis(v.X, out time, 1))
                            {
                                if (Time[1] < time)
                                {
                                    Time[1] = time;
                                }
                            }
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Drags one endpoint while keeping the two times at least one candle apart, then turns the
        /// new prices into a Scale.
        /// </summary>
        private bool MovePoint(NChartControl chartControl, ChartCollection charts, Point pt, int pointId)
        {
            bool isPtMoved = ChangeOnePointOfLine(chartControl, charts, pt, pointId, pointId);

            if (isPtMoved)
            {
                if (pointId == 0)
                {
                    NVector2DD v = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], ArViewMain[1]);
                    DateTime time;
                    // The -1 shift gives the candle just before point 1, so point 0 cannot reach
                    // or pass it.
                    if (charts.DataMdl.GetShiftedTimeByPosOnXAxis(v.X, out time, -1))
                    {
                        if (Time[0] > time)
                        {
                            Time[0] = time;
                        }
                    }
                }
                else if (pointId == 1)
                {
                    NVector2DD v = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], ArViewMain[0]);
                    DateTime time;
                    if (charts.DataMdl.GetShiftedTimeByPosOnXAxis(v.X, out time, 1))
                    {
                        if (Time[1] < time)
                        {
                            Time[1] = time;
                        }
                    }
                }

                // Draw recomputes Value[1] from Scale, so Scale must be updated here or the
                // dragged price would snap back on the next draw.
                DefineScaleByY2AndY1(charts.DataMdl);
            }

            return isPtMoved;
        }

        /// <summary>
        /// Inverse of DefineScaleByY2AndY1. Example: Precision 2, Value[0] 100.00, Scale 50, 3
        /// candles gives (150 + 10000) / 100 = 101.50.
        /// </summary>
        protected virtual void DefineY2ByY1AndScale(BaseDataModel dm, bool isReturnIfdXEmpty = false)
        {
            var countCandles = dm.GetDiffInCandlesBy2TimePoints(_time[0].Ticks, _time[1].Ticks);

            // A null count means the data model could not count candles between the two times;
            // Value[1] is left as it is.
            if (countCandles == null)
            {
                return;
            }

            // Draw passes true so that a zero candle span keeps the stored Value[1] and does not
            // collapse it onto Value[0].
            if (isReturnIfdXEmpty && countCandles == 0)
            {
                return;
            }

            double devisor = Math.Pow(10, dm.Precision);
            double d = (Scale * countCandles.Value + Value[0] * devisor) / devisor;

            Value[1] = Math.Round(d, dm.Precision);
        }
        /// <summary>
        /// Example: Precision 2, Value[0] 100.00, Value[1] 101.50, 3 candles gives 1.50 * 100 / 3 =
        /// 50. A null or zero span leaves Scale unchanged, which also avoids dividing by zero.
        /// </summary>
        private void DefineScaleByY2AndY1(BaseDataModel dm)
        {
            var countCandles = dm.GetDiffInCandlesBy2TimePoints(_time[0].Ticks, _time[1].Ticks);

            if (countCandles != null && countCandles != 0)
            {
                double devisor = Math.Pow(10, dm.Precision);
                double d = (Value[1] - Value[0]) * devisor / countCandles.Value;
                // Rounded to two decimals, and then clamped by the setter.
                Scale = Math.Round(d, 2);
            }
        }


        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (IsInitialized == false)
            {
                return;
            }

            if (chart.WindowId != WindowId)
            {
                return;
            }

            // Times are ordered and separated first, because the candle count used to derive
            // Value[1] depends on that order.
            CorrectTimePoints(dm);
            DefineY2ByY1AndScale(dm, true);
            _isShapeDrawnLastTime = false;

            // The loop fills the first two slots from the anchors; the array is then passed by
            // reference to AddRawPoint.
            NVector2DD[] arr2DD = new NVector2DD[3];

            for (int i = 0; i < 2; i++)
            {
                double d = dm.GetXCoordinateByTime(Time[i].Ticks, true, false);
                arr2DD[i] = new NVector2DD(d, Value[i]);
            }

            AddRawPoint(IsRaw, chart, dm, ref arr2DD);

            // Extra lines from subclasses; here the list is empty, so only the main line takes
            // part in the visibility test.
            var lstArr2DDLevels = InitLevelsScaleCoords(chart, dm, arr2DD);
            var lstAllCoords = new List<NVector2DD[]>(lstArr2DDLevels);
            lstAllCoords.Add(arr2DD);

            // Nothing is drawn, and _isShapeDrawnLastTime stays false, unless the main line or a
            // level crosses the grid.
            if (IsLineIntersectsGridRect(IsRaw, chart, dm, lstAllCoords))
            {
                string strText = string.Empty;
                int ptId = 0;
                // A label is shown only while an endpoint is dragged, not while the whole line is
                // moved.
                if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 2)
                {
                    strText = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arr2DD[0].Y, arr2DD[1].Y);
                    ptId = _stateBeforeEdit.ActivePt;
                }

                CalcSubs.ConvertCoordsToView(chartControl, chart, arr2DD, out ArViewMain);

                if (_isFirstDrawing)
                {
                    using (Pen pen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Dash, Width = 1 })
                    {
                        ChartLabel.DrawVerticalLine(pen, g, ArViewMain[0], gridRect);
                        ChartLabel.DrawVerticalLine(pen, g, ArViewMain[1], gridRect);
                    }
                }

                using (Pen penMain = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255))
                {
                    DashStyle = Style.ToSystemDrawingDashStyle(),
                    Width = (int)Width
                })
                {
                    // When the style is not solid, a solid pen of the same colour and width is
                    // built; otherwise the main pen is reused.
                    using (Pen penTmp = Style != IndicatorLineStyles.Solid ? new Pen(CalcSubs.ConvertToSystemDrawingColor(Color, 255)) { DashStyle = DashStyle.Solid, Width = (int)Width } : penMain)
                    {
                        using (SolidBrush brushBackChartColor = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                        {
                            using (Brush brushFore = string.IsNullOrEmpty(strText) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255)))
                            {
                                ChartLabel.DrawTrendline(penMain, penTmp, g, ArViewMain, gridRect, IsSelected, brushBackChartColor,
                                    brushFore, strText, ptId, chart.AxisLabelFont, true, true);

                                DrawLevels(chartControl, chart, g, gridRect, lstArr2DDLevels, penMain, penTmp, brushBackChartColor);
                            }
                        }
                    }
                }
                _isShapeDrawnLastTime = true;
            }
        }

        /// <summary>
        /// Hook for subclasses to return extra line coordinates derived from the two main points.
        /// </summary>
        protected virtual List<NVector2DD[]> InitLevelsScaleCoords(BaseChart chart, BaseDataModel dm, NVector2DD[] arr2DD)
        {
            return new List<NVector2DD[]>();
        }

        protected virtual void DrawLevels(NChartControl chartControl, BaseChart chart, Graphics g, Rectangle gridRect, List<NVector2DD[]> lstArr2DDLevels, Pen pen1, Pen pen2, SolidBrush brushBackChartColor)
        {
        }

        /// <summary>
        /// Swaps reversed times. If both times are equal, Time[1] moves one candle right; if that
        /// shift fails, the times stay equal.
        /// </summary>
        protected void CorrectTimePoints(BaseDataModel dm)
        {
            if (Time[1] < Time[0])
            {
                DateTime tmp = Time[0];
                Time[0] = Time[1];
                Time[1] = tmp;
            }
            else if (Time[1] == Time[0])
            {
                double d = dm.GetXCoordinateByTime(Time[0].Ticks, true, false);
                DateTime prevTime;

                if (dm.GetShiftedTimeByPosOnXAxis(d, out prevTime, 1))
                {
                    Time[1] = prevTime;
                }
            }
        }

        /// <summary>
        /// Copies nothing unless the source is also a Gann line; base state is copied first, then
        /// Scale.
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            ShapeGannLine shapeGannLine = shape as ShapeGannLine;

            if (shapeGannLine != null)
            {
                base.CopyFrom(shape);
                Scale = shapeGannLine.Scale;
            }
        }
    }
}
