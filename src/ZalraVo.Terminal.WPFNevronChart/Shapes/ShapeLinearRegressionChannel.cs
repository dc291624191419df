/*
 * Draws a linear regression channel: a central regression line with an upper and a lower border at
 * an equal vertical distance, computed from the data between two edge times in one chart window.
 * ChangeOnePointOfLine and MoveLine turn the cursor into edge times and then call Recalculate.
 * Recalculate fills _value and _diffByY from the data in that time range, and Draw turns them into
 * the three lines. While the shape is first being placed, _isFirstDrawing makes Draw add dotted
 * vertical lines at both edges. Leaving the editing state turns those lines off.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Chart;


namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Class which describes linear regression chanel.
    /// </summary>
    public class ShapeLinearRegressionChannel : ShapeTrendline, ICommonProperties, IVisibleByPeriod
    {
        /// <summary>
        /// Vertical distance from the regression line to each border, set by Recalculate; Draw adds
        /// it to _value for the upper border and subtracts it for the lower border.
        /// </summary>
        protected double _diffByY;
        /// <summary>
        /// For showing vertical lines - labels of edges of regression channel.
        /// </summary>
        private bool _isFirstDrawing;
        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Key for storing properties in local storage.
        /// </summary>
        public override string ShapePropertiesKey { get { return "shapeLinearRegressionChannelProperties"; } }
        /// <summary>
        /// If shape in editing state - set "FirstDrawing" to false on exit of editing state.
        /// </summary>
        public override bool IsEditing
        {
            get { return base.IsEditing; }
            set
            {
                // The base state is updated first; a false value then also ends the first-drawing
                // phase, so the dotted edge lines disappear once editing stops.
                base.IsEditing = value;
                if (!value)
                    _isFirstDrawing = false;
            }
        }
        //--------------------------------------------------------------------------------------------
        /// <summary>
        /// Create channel with params by default.
        /// </summary>
        public ShapeLinearRegressionChannel()
        {
            DefaultName = "Regression Channel";
            Name = DefaultName;
            // New channels start with IsRaw false; this value is later passed to AddRawPoint and
            // IsLineIntersectsGridRect in Draw.
            IsRaw = false;
        }
        /// <summary>
        /// Init shape with data from another shape.
        /// </summary>
        /// <param name="shape"></param>
        public ShapeLinearRegressionChannel(ShapeBase shape) : this()
        {
            var sh = shape as ShapeLinearRegressionChannel;
            // Only a source of the same type passes its style; any other shape leaves the defaults
            // set by the parameterless constructor, and edge times are never copied.
            if (sh != null)
            {
                    Color = sh.Color;
                    Width = sh.Width;
                    Style = sh.Style;
                    IsRaw = sh.IsRaw;
            }
        }
        /// <summary>
        /// Change position of clicked point of default trendline by cursor position.
        /// </summary>
        /// <returns></returns>
        protected override bool ChangeOnePointOfLine(NChartControl chartControl, ChartCollection charts, Point pt, int xId, int yId)
        {
            // A WindowId outside the chart collection, or a cursor X that maps to no time, returns
            // false and leaves the shape unchanged.
            if (WindowId >= 0 && WindowId < charts.Count)
            {
                var positionInScaleCoord = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], pt);
                DateTime timeX;
                if (charts.DataMdl.GetTimeByPosOnXAxis(positionInScaleCoord.X, out timeX, false, true))
                {
                    if (!IsFirstPointInitialized)
                    {
                        // On the first click both edges share one time, and the dotted edge lines
                        // are switched on for Draw.
                        _time[0] = _time[1] = timeX;
                        _isFirstDrawing = true;
                    }
                    else
                    {
                        // Returning early when the time has not changed skips the recalculation
                        // and leaves IsChanged untouched.
                        if (_time[xId] == timeX)
                            return true;
                        _time[xId] = timeX;
                        // The edges are kept in order by pulling the other edge along: with edges
                        // at 10:00 and 11:00, dragging edge 0 to 12:00 sets both to 12:00.
                        if (xId == 0 && _time[0] > _time[1])
                            _time[1] = _time[0];
                        if (xId == 1 && _time[0] > _time[1])
                            _time[0] = _time[1];
                        // Only the edge times are set here; the line values come from the
                        // regression over the data, so the cursor's Y position has no effect.
                        Recalculate(charts.DataMdl);
                    }
                    IsChanged = true;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Arrange time modification: set time from lowest to highest.
        /// </summary>
        public void ArrangeTimeFromMinToMax()
        {
            // Swaps the two edge times when the start is later than the end, so Time[0] is never
            // after Time[1] after this call.
            if (Time[0] > Time[1])
            {
                var minTime = Time[1];
                Time[1] = Time[0];
                Time[0] = minTime;
            }
        }
        /// <summary>
        /// Move shape by cursor position.
        /// </summary>
        /// <returns></returns>
        protected override bool MoveLine(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            // Needs both the drawn line from the last Draw and the state saved when editing began;
            // without either, nothing moves.
            if (WindowId >= 0 && WindowId < charts.Count && ArViewMain != null && _stateBeforeEdit != null)
            {
                // Calculating shift of line from line was clicked.
                var shift = GetMiddlePtByArrayView(_stateBeforeEdit.ArViewMainLine);
                var shift2 = pt;
                // Offset from the saved reference point to the cursor. For example, a reference
                // point at (200, 50) and a cursor at (250, 80) give (50, 30), moving saved ends at
                // X 100 and 300 to 150 and 350.
                Size deltaToMove = new Size(shift2.X - shift.X, shift2.Y - shift.Y);

                // Adding shift to old value of edges of channel.
                var pts = new Point[2];
                pts[0] = Point.Add(_stateBeforeEdit.ArViewMainLine[0], deltaToMove);
                pts[1] = Point.Add(_stateBeforeEdit.ArViewMainLine[1], deltaToMove);

                NVector2DD[] arCoordOfPointsInViewCoord;
                // The moved ends are turned back into scale coordinates; only their X values are
                // used below, to look up the new edge times.
                CalcSubs.ConvertCoordsToScale2D(chartControl, charts[WindowId], pts, out arCoordOfPointsInViewCoord);

                // Set new  values of time edges of LinearRegressionChannel.
                DateTime t;
                // Each end is looked up in turn; if one lookup fails, the method returns false at
                // that point without recalculating.
                for (int i = 0; i < arCoordOfPointsInViewCoord.Length; ++i)
                    if (charts.DataMdl.GetTimeByPosOnXAxis(arCoordOfPointsInViewCoord[i].X, out t, false, true))
                        Time[i] = t;
                    else
                        return false;

                // Y values are recomputed from the data in the new time range rather than taken
                // from the moved points, so a vertical drag does not raise or lower the channel.
                Recalculate(charts.DataMdl);
                IsChanged = true;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Magnet edge of channel to data.
        /// </summary>
        /// <param name="chart"></param>
        public override void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
        }
        /// <summary>
        /// Magnet current line to data.
        /// </summary>
        public override void MagnetLine(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
        }
        /// <summary>
        /// Calculate value in (Y coordinates for shape).
        /// </summary>
        public override void Recalculate(BaseDataModel dm)
        {
            // Uses the data in this window between the two edge times to produce the line's values
            // at both edges and the border distance.
            CalcSubs.GetLinearRegressionChannelParameters(dm.GetDataRangeInTimeInterval(_time[0], _time[1], WindowId), out _value[0], out _value[1], out _diffByY);
        }

        /// <summary>
        /// Draw shape on chart.
        /// </summary>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (chart.WindowId != WindowId)
                return;

            // Cleared before any early exit below, so the flag is true only when the channel was
            // actually drawn in this pass.
            _isShapeDrawnLastTime = false;

            // Coordinates of shape and channel:
            var arrayPtCoordInScale = new NVector2DD[3];
            // Only the first two slots are filled in the loop; each array is then passed by ref to
            // AddRawPoint, which may change it.
            var arrayPtCoordInScaleUpBorder = new NVector2DD[3];
            var arrayPtCoordInScaleDownBorder = new NVector2DD[3];

            double xCoord;
            for (int i = 0; i < 2; i++)
            {
                xCoord = dm.GetXCoordinateByTime(Time[i].Ticks, true);
                // Converting to coordinate system with Y axis directing up (NVector have such type of coordinate system)
                arrayPtCoordInScale[i] = new NVector2DD(xCoord, _value[i]);
                // For example, values of 100 and 110 with _diffByY 5 give an upper border at 105
                // and 115 and a lower border at 95 and 105.
                arrayPtCoordInScaleUpBorder[i] = new NVector2DD(xCoord, _value[i] + _diffByY);
                arrayPtCoordInScaleDownBorder[i] = new NVector2DD(xCoord, _value[i] - _diffByY);
            }
            AddRawPoint(IsRaw, chart, dm, ref arrayPtCoordInScale);
            AddRawPoint(IsRaw, chart, dm, ref arrayPtCoordInScaleUpBorder);
            AddRawPoint(IsRaw, chart, dm, ref arrayPtCoordInScaleDownBorder);
            // The channel counts as visible when the test over all three lines passes, even if the
            // central line alone is outside the grid.
            bool isShapeInRange = IsLineIntersectsGridRect(IsRaw, chart, dm, new List<NVector2DD[]> {arrayPtCoordInScale, arrayPtCoordInScaleUpBorder, arrayPtCoordInScaleDownBorder});
            if (isShapeInRange)
            {
                var strEditingLabel = string.Empty;
                int digitId = 0;
                // An editing label is shown only when an active point with an index below 2 is
                // held; digitId passes that index to the label drawing.
                if (IsEditing && _stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 2)
                {
                    strEditingLabel = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arrayPtCoordInScale[0].Y, arrayPtCoordInScale[1].Y);
                    digitId = _stateBeforeEdit.ActivePt;
                }
                using (var penLine = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color)))
                {
                    penLine.DashStyle = Style.ToSystemDrawingDashStyle();
                    penLine.Width = (int)Width;
                    Pen penSelectedLine;
                    // Dashed or dotted styles get a second, solid pen for the selected look; for a
                    // solid style the same pen serves both uses.
                    if (Style != IndicatorLineStyles.Solid)
                    {
                        penSelectedLine = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color));
                        penSelectedLine.DashStyle = DashStyle.Solid;
                        penSelectedLine.Width = (int)Width;
                    }
                    else
                        penSelectedLine = penLine;

                    using (var pen = penSelectedLine)
                    {
                        // Converting coordinates of lines in view coordinates
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arrayPtCoordInScale, out ArViewMain);

                        Point[] arPtInViewMiddle;
                        // Despite its name, arPtInViewMiddle holds the upper border's view points.
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arrayPtCoordInScaleUpBorder, out arPtInViewMiddle);

                        Point[] arPtInViewDown;
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arrayPtCoordInScaleDownBorder, out arPtInViewDown);

                        // Drawing vertical labels if shape is new.
                        if (_isFirstDrawing)
                        {
                            // The edge markers are always dotted and one pixel wide, whatever the
                            // channel's own width and style.
                            var penVerticalLine = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color));
                            penVerticalLine.DashStyle = DashStyle.Dot;
                            penVerticalLine.Width = 1;
                            using (var penVertLine = penVerticalLine)
                            {
                                ChartLabel.DrawVerticalLine(penVertLine, g, ArViewMain[0], gridRect);
                                ChartLabel.DrawVerticalLine(penVertLine, g, ArViewMain[1], gridRect);
                            }
                        }
                        // Drawing line and labels of shape.
                        using (var brush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor)))
                        {
                            // The front brush is created only when there is a label text;
                            // otherwise null is passed.
                            using (var brushFront = string.IsNullOrEmpty(strEditingLabel) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor)))
                            {
                                ChartLabel.DrawTrendline(penLine, pen, g, ArViewMain, gridRect, IsSelected, brush, brushFront, strEditingLabel, digitId, chart.AxisLabelFont, true, true);

                                // The borders are drawn as never selected and without a label, so
                                // only the central line shows selection and editing text.
                                ChartLabel.DrawTrendline(penLine, pen, g, arPtInViewMiddle, gridRect, false, brush, brushFront, string.Empty, digitId, chart.AxisLabelFont, true, true);

                                ChartLabel.DrawTrendline(penLine, pen, g, arPtInViewDown, gridRect, false, brush, brushFront, string.Empty, digitId, chart.AxisLabelFont, true, true);
                            }
                        }
                    }
                }
                
                _isShapeDrawnLastTime = true;
            }
        }
    }
}
