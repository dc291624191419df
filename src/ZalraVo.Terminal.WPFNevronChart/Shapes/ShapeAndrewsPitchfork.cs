/*
 * Draws and edits an Andrews pitchfork built from three stored time/value points on one chart
 * window. Draw turns the times into x coordinates and puts a median point halfway between points 1
 * and 2. It builds a main line from point 0 through that median, plus two lines from points 1 and
 * 2 that share the main line's offset. It also caches their view-pixel arrays. IsShapeUnderCursor
 * and SetActivePt read those cached arrays. MoveLine and ChangeOnePointOfLine write new times and
 * values back, so Draw must have completed a full pass before an edit can start.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public class ShapeAndrewsPitchfork : ShapeTriangle
    {
        /// <summary>
        /// Pixel-space endpoints of the lines from points 1 and 2, refreshed by each full draw and
        /// read by hit-testing and edit snapshots.
        /// </summary>
        protected System.Drawing.Point[] _arViewSecondLine;
        protected System.Drawing.Point[] _arViewThirdLine;
        /// <summary>
        /// Record which parallel line the last hit-test matched; the main line clears only the
        /// second-line flag.
        /// </summary>
        private bool _isSecondLineUnderCursor;
        private bool _isThirdLineUnderCursor;
        public override string ShapePropertiesKey
        {
            get
            {
                return @"shapeAndrewsPitchforkProperties";
            }
        }
        /// <summary>
        /// Three slots for the three anchors; a slot whose time is DateTime.MinValue counts as not
        /// yet placed.
        /// </summary>
        public ShapeAndrewsPitchfork()
        {
            _time = new System.DateTime[3];
            _value = new double[3];
            DefaultName = "Andrews Pitchfork";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.Blue;
            _isSecondLineUnderCursor = false;
            _isThirdLineUnderCursor = false;
            _initialisingPointId = -1;
        }
        /// <summary>
        /// Style is carried over only when the source is a ShapeEquidistantChannel; any other
        /// source keeps the defaults.
        /// </summary>
        public ShapeAndrewsPitchfork(ShapeBase shape)
            : this()
        {
            var se = shape as ShapeEquidistantChannel;
            if (se != null)
            {
                Color = se.Color;
                Width = se.Width;
                Style = se.Style;
            }
        }
        /// <summary>
        /// Two phases: while fewer than three anchors exist, only crosses are drawn at the placed
        /// points; with all three, the full pitchfork is drawn.
        /// </summary>
        public override void Draw(Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart chart, System.Drawing.Graphics g, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm, System.Drawing.Rectangle gridRect, bool isNewShape = false)
        {
            if (!IsFirstPointInitialized)
                return;
            if (chart.WindowId == WindowId)
            {
                // Stays false unless the full three-line branch below finishes, which blocks
                // SetActivePt from snapshotting stale view arrays.
                _isShapeDrawnLastTime = false;
                var ar = new Nevron.GraphicsCore.NVector2DD[4];
                var arrMainLine = new Nevron.GraphicsCore.NVector2DD[4];
                var arrSecondLine = new Nevron.GraphicsCore.NVector2DD[3];
                var arrThirdLine = new Nevron.GraphicsCore.NVector2DD[3];
                // The first unplaced slot cuts the count short, so anchors must be filled in
                // order.
                var count = Time.Length;
                for (var i = 0; i < Time.Length; i++)
                {
                    if (_time[i] == System.DateTime.MinValue)
                    {
                        count = i;
                        break;
                    }
                    var x = dm.GetXCoordinateByTime(Time[i].Ticks, true, false);
                    ar[i] = new Nevron.GraphicsCore.NVector2DD(x, Value[i]);
                }
                // The median point is the midpoint of anchors 1 and 2: for (4,14) and (4,6) it is
                // (4,10). Slot 3 of the main-line array keeps it so MoveLine can use its pixel
                // position as the drag handle.
                if (count == 3)
                {
                    ar[3].X = (ar[1].X + ar[2].X) / 2.0;
                    ar[3].Y = (ar[1].Y + ar[2].Y) / 2.0;
                    arrMainLine[3].X = ar[3].X;
                    arrMainLine[3].Y = ar[3].Y;
                }
                arrMainLine[0] = ar[0];
                arrMainLine[1] = ar[3];
                // The offset vector runs from anchor 0 to the median. With anchor 0 at (0,10) and
                // median (4,10) it is (4,0), so the second line runs (4,14)→(8,14) and the third
                // (4,6)→(8,6), both parallel to the main line.
                var difX = arrMainLine[1].X - arrMainLine[0].X;
                var difY = arrMainLine[1].Y - arrMainLine[0].Y;
                arrSecondLine[0] = ar[1];
                arrSecondLine[1] = new Nevron.GraphicsCore.NVector2DD(ar[1].X + difX, ar[1].Y + difY);
                arrThirdLine[0] = ar[2];
                arrThirdLine[1] = new Nevron.GraphicsCore.NVector2DD(ar[2].X + difX, ar[2].Y + difY);
                // Arrays are passed by ref, so AddRawPoint can replace them before the visibility
                // test and the view conversion use them.
                AddRawPoint(true, chart, dm, ref arrMainLine);
                AddRawPoint(true, chart, dm, ref arrSecondLine);
                AddRawPoint(true, chart, dm, ref arrThirdLine);
                var al = new System.Collections.Generic.List<Nevron.GraphicsCore.NVector2DD[]>();
                al.Add(arrMainLine);
                al.Add(arrSecondLine);
                al.Add(arrThirdLine);
                // Nothing is drawn, and _isShapeDrawnLastTime stays false, when no line reaches
                // the grid rectangle.
                if (IsLineIntersectsGridRect(IsRaw, chart, dm, al))
                {
                    // During placement, the raw anchor array is converted instead of the line
                    // arrays, so ArViewMain then holds anchor pixels, not line endpoints.
                    if (count < 3)
                    {
                        CalcSubs.ConvertCoordsToView(chartControl, chart, ar, out ArViewMain);
                        var penArrow = new System.Drawing.Pen(CalcSubs.ConvertToSystemDrawingColor(Color)) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid, Width = (int)Width }; // Draw active points
                        using (penArrow)
                        {
                            for (var i = 0; i < count; i++)
                                ZalraVo.Terminal.WPFNevronChart.Chart.ChartLabel.DrawCrossInPoint(g, ArViewMain[i], penArrow);
                        }
                    }
                    else
                    {
                        var labelText = string.Empty;
                        var labelText2 = string.Empty;
                        var labelText3 = string.Empty;
                        // Only the dragged anchor gets a label; ActivePt outside 0–2 (for example
                        // a whole-shape drag) leaves all three labels empty.
                        if (IsEditing && _stateBeforeEdit is AndrewsPitchforkStateBeforeEdit { ActivePt: >= 0 and < 3 } state)
                        {
                            // Horizontal centre of the label is the tick midpoint of anchors 1 and
                            // 2, the same point the median uses.
                            var centerX = System.Math.Abs((Time[2].Ticks + Time[1].Ticks) / 2);
                            switch (state.ActivePt)
                            {
                                case 0: labelText = GetEditingLabel(dm, Time[0].Ticks, centerX, ar[0].Y, ar[3].Y); break;
                                case 1: labelText2 = GetEditingLabel(dm, Time[1].Ticks, centerX, ar[0].Y, ar[3].Y); break;
                                case 2: labelText3 = GetEditingLabel(dm, Time[2].Ticks, centerX, ar[0].Y, ar[3].Y); break;
                            }
                        }
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arrMainLine, out ArViewMain);
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arrSecondLine, out _arViewSecondLine);
                        CalcSubs.ConvertCoordsToView(chartControl, chart, arrThirdLine, out _arViewThirdLine);
                        var pen = new System.Drawing.Pen(CalcSubs.ConvertToSystemDrawingColor(Color)) { DashStyle = IndicatorExtensions.ToSystemDrawingDashStyle(Style), Width = (int)Width }; // Main pen
                        using (pen)
                        {
                            // A solid-styled shape reuses the main pen for active points;
                            // otherwise a separate solid pen of the same colour and width is
                            // created.
                            var penSolid = Style == Model.IndicatorLineStyles.Solid ? pen : new System.Drawing.Pen(CalcSubs.ConvertToSystemDrawingColor(Color)) { DashStyle = System.Drawing.Drawing2D.DashStyle.Solid, Width = (int)Width }; // Pen for active point
                            using (penSolid)
                            {
                                // Label background uses the chart background colour. The
                                // foreground brush is created only when some label text exists, so
                                // fgBrush is null when nothing is being edited.
                                using (var brush = new System.Drawing.SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor)))
                                using (System.Drawing.Brush fgBrush = string.IsNullOrEmpty(labelText) && string.IsNullOrEmpty(labelText2) && string.IsNullOrEmpty(labelText3) ? null : new System.Drawing.SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor)))
                                {
                                    ZalraVo.Terminal.WPFNevronChart.Chart.ChartLabel.DrawTrendline(pen, penSolid, g, ArViewMain, gridRect, IsSelected, brush, fgBrush, labelText, 0, chart.AxisLabelFont, true); // Draw main line
                                    ZalraVo.Terminal.WPFNevronChart.Chart.ChartLabel.DrawTrendline(pen, penSolid, g, _arViewSecondLine, gridRect, IsSelected, brush, fgBrush, labelText2, 0, chart.AxisLabelFont); // Draw second line
                                    ZalraVo.Terminal.WPFNevronChart.Chart.ChartLabel.DrawTrendline(pen, penSolid, g, _arViewThirdLine, gridRect, IsSelected, brush, fgBrush, labelText3, 0, chart.AxisLabelFont); // Draw third line
                                }
                            }
                        }
                        _isShapeDrawnLastTime = true;
                    }
                }
            }
        }
        /// <summary>
        /// Tests the main line first, then the second and third, and returns on the first hit; the
        /// flags show which parallel line matched.
        /// </summary>
        public override bool IsShapeUnderCursor(System.Drawing.Point[] arrPt, Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Chart.BaseChart chart, ZalraVo.Terminal.WPFNevronChart.Model.BaseDataModel dm)
        {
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
            if (IsLineUnderCursor(arrPt, _arViewThirdLine, chartControl, chart, dm, 2))
            {
                _isThirdLineUnderCursor = true;
                return true;
            }
            _isSecondLineUnderCursor = false;
            _isThirdLineUnderCursor = false;
            return false;
        }
        /// <summary>
        /// Takes the pre-edit snapshot only once per edit, and only after a complete draw, so the
        /// cached view arrays describe the pitchfork as shown.
        /// </summary>
        public override void SetActivePt(System.Drawing.Point pt)
        {
            if (_isShapeDrawnLastTime && _stateBeforeEdit == null)
            {
                _stateBeforeEdit = new AndrewsPitchforkStateBeforeEdit
                {
                    Time = Time,
                    Value = Value,
                    ArViewMainLine = ArViewMain,
                    ArViewSecondLine = _arViewSecondLine,
                    ArViewThirdLine = _arViewThirdLine
                };
                _stateBeforeEdit.SetActivePt(pt);
            }
        }
        /// <summary>
        /// Moves a single anchor. It needs matching x and y indices and a valid window, and leaves
        /// the shape unchanged if the pixel's x does not map to a time.
        /// </summary>
        protected override bool ChangeOnePointOfLine(Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Model.ChartCollection charts, System.Drawing.Point pt, int xId, int yId)
        {
            if (WindowId >= 0 && WindowId < charts.Count && xId >= 0 && yId >= 0 && xId == yId)
            {
                var ptCoords = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], pt);
                System.DateTime time;
                if (charts.DataMdl.GetTimeByPosOnXAxis(ptCoords.X, out time))
                {
                    Time[xId] = time;
                    // The value is rounded to six decimal places before storing.
                    Value[yId] = GetRoundedDouble(ptCoords.Y, charts[WindowId].YLabelFormat);
                    IsChanged = true;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Shifts all three anchors by the cursor's offset from the snapshot's median pixel.
        /// Starting from snapshot positions rather than current ones keeps repeated move events
        /// from adding up.
        /// </summary>
        protected override bool MoveLine(Nevron.Chart.WinForm.NChartControl chartControl, ZalraVo.Terminal.WPFNevronChart.Model.ChartCollection charts, System.Drawing.Point pt)
        {
            if (WindowId >= 0 && WindowId < charts.Count && ArViewMain != null && _stateBeforeEdit is AndrewsPitchforkStateBeforeEdit state)
            {
                // For example, with the median at pixel (100,50) and the cursor at (110,45), diff
                // is (10,-5), and each snapshot anchor is moved by that amount.
                var diff = new System.Drawing.Size(pt.X - state.ArViewMainLine[3].X, pt.Y - state.ArViewMainLine[3].Y);
                var arr = new System.Drawing.Point[3];
                arr[0] = System.Drawing.Point.Add(state.ArViewMainLine[0], diff);
                arr[1] = System.Drawing.Point.Add(state.ArViewSecondLine[0], diff);
                arr[2] = System.Drawing.Point.Add(state.ArViewThirdLine[0], diff);
                CalcSubs.ConvertCoordsToScale2D(chartControl, charts[WindowId], arr, out Nevron.GraphicsCore.NVector2DD[] pts);
                {
                    System.DateTime date;
                    var dates = new System.DateTime[pts.Length];
                    for (var i = 0; i < pts.Length; i++)
                    {
                        // A failed time lookup returns false before any point is written.
                        if (charts.DataMdl.GetTimeByPosOnXAxis(pts[i].X, out date))
                        {
                            dates[i] = date;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    // Commit phase, reached only when every time lookup above succeeded.
                    for (var i = 0; i < pts.Length; i++)
                    {
                        Time[i] = dates[i];
                        Value[i] = GetRoundedDouble(pts[i].Y, charts[WindowId].YLabelFormat);
                    }
                }
                // Marks the shape as modified; the flag is cleared when IsEditing is set to false.
                IsChanged = true;
                return true;
            }
            return false;
        }
    }
}
