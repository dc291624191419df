using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;


namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
	public class ShapeTrendline : ShapeBase, ICommonProperties, IVisibleByPeriod, IParametersTrendLine, IParametersRectangle
	{
		#region Properties

        protected DateTime[] _time; 
        public DateTime[] Time { get { return _time; } set { _time = value; } }
        protected double[] _value;
        public double[] Value { get { return _value; } set { _value = value; } }
        public bool IsRaw { get; set; }
        protected TrendLineStateBeforeEdit _stateBeforeEdit;
        public System.Windows.Media.Color Color { get; set; }
        public IndicatorLineWidths Width { get; set; }
        public IndicatorLineStyles Style { get; set; }
        public bool IsFirstPointInitialized { get {
                return _time != null && _time.Length >= 1 && _time[0] != DateTime.MinValue;
            } }
		/// <summary>
		/// This assumes _time has at least two elements, which the constructor guarantees.
		/// </summary>
		public bool IsSecondPointInitialized { get { return _time[1] != DateTime.MinValue; } }
        public override bool IsInitialized { get { return IsSecondPointInitialized; } }
        protected bool _isShapeDrawnLastTime;

        protected Point[] ArViewMain;

		public override string ShapePropertiesKey { get { return "shapeTrendlineProperties"; } }

		public override bool IsEditing
		{
			get { return base.IsEditing; }
			set
			{
				base.IsEditing = value;
				if (!value)
				{
					// Ending an edit discards the snapshot, so the next Init or SetActivePt starts
					// a fresh one.
					_stateBeforeEdit = null;
				}
			}
		}
		#endregion

		#region Constructors

		public ShapeTrendline() : base()
        {
            _time = new DateTime[2];
            _value = new double[2];
            DefaultName = "Trendline";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.Red;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            IsRaw = true;
        }

        public ShapeTrendline(ShapeBase shape) : this()
        {
            if (shape is ShapeTrendline shapeTrendline)
            {
                Color = shapeTrendline.Color;
                Width = shapeTrendline.Width;
                Style = shapeTrendline.Style;
                IsRaw = shapeTrendline.IsRaw;
            }
        }
		#endregion

		#region Methods

		#region Init

		public override bool Init(NChartControl chartControl, ChartCollection charts, Point pt)
		{
			int pId = 1;
			if (_stateBeforeEdit == null)
			{
				if(!IsFirstPointInitialized)
				{
					// мы первый раз создаем линию
					// запоминаем WindowId
					WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
					// On first placement, point 0 is set. Later clicks without an edit state set
					// point 1, and ActivePt 2 from an edit state moves the whole line.
					pId = 0;
				}
			}
			else
			{
				// мы вытащили линию для редактирования
				// заново инициализируем линию в той точке, которая редактируется (нижняя или верхняя)
				// даже, если мы потеряли линию из поля зрения, сразу же она к нам вернется и изменится так же, как уже менялась, пока мы были в зоне видимости
				pId = _stateBeforeEdit.ActivePt;
			}
			if (pId < 2)
			{
				return ChangeOnePointOfLine(chartControl, charts, pt, pId, pId);
			}
			return MoveLine(chartControl, charts, pt);
		}

		protected virtual bool ChangeOnePointOfLine(NChartControl chartControl, ChartCollection charts, Point pt, int xId, int yId)
		{
			if (WindowId >= 0 && WindowId < charts.Count)
			{
				var pos = CalcSubs.ConvertPtToScale2D(chartControl, charts[WindowId], pt);
				// меняем Value и Time
				if (charts.DataMdl.GetTimeByPosOnXAxis(pos.X, out DateTime dt, isCalcOutrange: true, isRoundToBorder: false))
				{
					// pos.Y is rounded to the window's label format, so stored prices match what
					// the axis shows.
					_time[xId] = dt;
					_value[yId] = GetRoundedDouble(pos.Y, charts[WindowId].YLabelFormat);
					IsChanged = true;
					return true;
				}
			}
			return false;
		}

		protected virtual bool MoveLine(NChartControl chartControl, ChartCollection charts, Point pt)
		{
			var diffPt = MoveMainLine(chartControl, charts, pt);
			// A zero pixel offset is treated as no change, which also happens on failure.
			IsChanged = !diffPt.IsEmpty;
			return IsChanged;
		}

		protected Size MoveMainLine(NChartControl chartControl, ChartCollection charts, Point pt)
		{
			if (WindowId >= 0 && WindowId < charts.Count && ArViewMain != null && _stateBeforeEdit != null)
			{
				// конвертируем в координаты системы координат
				Point startPt = GetMiddlePtByArrayView(_stateBeforeEdit.ArViewMainLine);
				// The offset is measured from the midpoint of the line as it was drawn when the
				// edit started. Both ends are then shifted by the same pixel offset, which
				// preserves the slope on screen.
				var dPt = pt;
				Size sz = new Size(dPt.X - startPt.X, dPt.Y - startPt.Y);
				Point[] ar = new[] { Point.Add(_stateBeforeEdit.ArViewMainLine[0], sz), Point.Add(_stateBeforeEdit.ArViewMainLine[1], sz) };

				CalcSubs.ConvertCoordsToScale2D(chartControl, charts[WindowId], ar, out var ar2D);
				// меняем Value и Time
				for (int i = 0; i < ar2D.Length; i++)
				{
					if (charts.DataMdl.GetTimeByPosOnXAxis(ar2D[i].X, out DateTime dt, isCalcOutrange: true, isRoundToBorder: false))
					{
						_time[i] = dt;
						_value[i] = GetRoundedDouble(ar2D[i].Y, charts[WindowId].YLabelFormat);
					}
					else
					{
						// If either end falls outside the time axis, the move is abandoned. An end
						// that was already written stays changed.
						return Size.Empty;
					}
				}
				return sz;
			}
			return Size.Empty;
		}
		#endregion

		#region Magnet

		public override void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
		{
            // Snapping is done only on window 0 and only while one end is dragged. An ActivePt of
            // 2 means the whole line is being moved.
            if ((_stateBeforeEdit != null) && (WindowId == 0) && (_stateBeforeEdit.ActivePt < 2))
			{
                MagnetPoint(magnetSens, chartControl, chart, dm, _stateBeforeEdit.ActivePt, _stateBeforeEdit.ActivePt);
            }
        }

		/// <summary>
		/// Поймать точки для обоих углов линии
		/// </summary>
		public override void MagnetLine(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
		{
			if (WindowId == 0)
			{
				MagnetPoint(magnetSens, chartControl, chart, dm, 0, 0);
				MagnetPoint(magnetSens, chartControl, chart, dm, 1, 1);
			}
		}

		/// <summary>
		/// поймать точку
		/// </summary>
		/// <param name="magnetSens">чем больше, тем менее чувствительна</param>
		/// <param name="chartControl"></param>
		/// <param name="chart"></param>
		/// <param name="dm"></param>
		/// <param name="xId">номер ЗНАЧЕНИЯ X (не координаты) в массиве <see cref="Time"/></param> 
		/// <param name="yId">номер ЗНАЧЕНИЯ Y (не координаты) в массиве <see cref="Value"/></param> 
		protected void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm, int xId, int yId)
		{
			try
			{
				if(magnetSens <= 0)
				{
					return;
				}
				if(xId >= 0 && xId < Time.Length && yId >=0 && yId < Value.Length)
				{
                    // res_x is the X coordinate of the bar nearest the point's time. It is used
                    // for both the candidate prices and the point's own price, so only the Y
                    // distances matter.
                    double[] magnetPoints = dm.GetNearestMagnetPointsByTime(Time[xId].Ticks, out double res_x);
					if (magnetPoints.Length != 0)
					{
						Point[] arrPt;
						NVector2DD[] arr2d = new NVector2DD[magnetPoints.Length + 1];
                        for (int i = 0; i < magnetPoints.Length; i++)
                        {
							arr2d[i] = new NVector2DD(res_x, magnetPoints[i]);
						}
						// The point's own price goes in the last slot. This lets a single
						// conversion to view coordinates cover the candidates and the reference.
						arr2d[magnetPoints.Length] = new NVector2DD(res_x, Value[yId]);
						CalcSubs.ConvertCoordsToView(chartControl, chart, arr2d, out arrPt);
						int[] arrDiffPts = new int[magnetPoints.Length];
						for (int i = 0; i < magnetPoints.Length; i++)
						{
							// Distances are measured in screen pixels, so magnetSens is a pixel
							// threshold that does not depend on price scale or zoom.
							arrDiffPts[i] = Math.Abs(arrPt[i].Y - arrPt[magnetPoints.Length].Y);
						}

						var toMagnet = arrDiffPts.Min();

						// The point snaps only when the nearest candidate is within magnetSens
						// pixels. On ties, IndexOf picks the first one.
						if (magnetSens >= toMagnet)
						{
							var toMagIdx = arrDiffPts.ToList().IndexOf(toMagnet);
							Value[yId] = magnetPoints[toMagIdx];
						}
					}
				}
			}
			catch { }
		}
		#endregion

		#region Draw

		public override void DrawOverlay(NChartControl chartControl, ChartCollection charts, Graphics g, BaseDataModel dm)
		{
            if (WindowId < charts.Count)
            {
                var gridRect = CalcSubs.GetGridRectViewPort(chartControl, charts[WindowId], false);// получаем координаты в выделенной области
                Draw(chartControl, charts[WindowId], g, dm, gridRect, isNewShape:true);				// рисуем непосредственно линию
            }
        }

		public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
		{
            if (!IsInitialized)
			{
				// eсли линия еще не инициализирована и курсор не выбрал точку, то линию не рисуем
				return;
			}
            
            var ind_chartsId = chart.WindowId;
            if (ind_chartsId == WindowId)
            {
                // The flag is cleared before the visibility test. A line that is off screen then
                // reports false from IsShapeUnderCursor until it is drawn again.
                _isShapeDrawnLastTime = false; // очищаем флаг для предотвращения срабатывания IsShapeUnderCursor когда в памяти еще лежат старые данные
                NVector2DD[] ar2D = new NVector2DD[3];
                for (int i = 0; i < 2; i++)
                {
                    var x = dm.GetXCoordinateByTime(_time[i].Ticks, true, false);
                    ar2D[i] = new NVector2DD(x, _value[i]);
                }
                AddRawPoint(IsRaw, chart, dm, ref ar2D);
				if (IsLineIntersectsGridRect(IsRaw, chart, dm, new List<NVector2DD[]> { ar2D }))
				{
					string labelBy2Points = string.Empty;
					int editingPt = 0;
					if(IsEditing)
					{
						if (_stateBeforeEdit != null && _stateBeforeEdit.ActivePt < 2)
						{
							// The label uses the unextended end values, so the bar/pip distance is
							// between the two user points and not the extended edge.
							labelBy2Points = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, ar2D[0].Y, ar2D[1].Y);
							editingPt = _stateBeforeEdit.ActivePt;
						}
					}

                    CalcSubs.ConvertCoordsToView(chartControl, chart, ar2D, out ArViewMain);
                    var color = CalcSubs.ConvertToSystemDrawingColor(Color, 255);
                    var dashStyle = Style.ToSystemDrawingDashStyle();
                    using (Pen penDash = new Pen(color) { DashStyle = dashStyle, Width = (int)Width })
                    using (Pen penLine = Style == IndicatorLineStyles.Solid ? penDash : new Pen(color) { DashStyle = DashStyle.Solid, Width = (int)Width })
                    using (SolidBrush brushCircle = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor, 255)))
                    using (Brush brushText = string.IsNullOrEmpty(labelBy2Points) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor, 255)))
                    {
                        ChartLabel.DrawTrendline(penDash, penLine, g, ArViewMain, gridRect, IsSelected, brushCircle, brushText, labelBy2Points, editingPt, chart.AxisLabelFont, true, true);
                    }
                    _isShapeDrawnLastTime = true;
                }
            }
        }

		protected virtual string GetEditingLabel(BaseDataModel dm, double x1, double x2, double y1, double y2)
		{
			var offset = dm.GetDiffInCandlesBy2TimePoints(x1, x2);
            // The bar distance is shown unsigned, and is blank when the data model cannot compute
            // it.
            var offsetStr = offset.HasValue ? Math.Abs(offset.Value).ToString() : "";
            var rateStr = dm.GetDiffInPipsBy2Points(y1, y2, out _);
			return string.Format("{0}/{1}", offsetStr, rateStr);
		}

		/// <summary>
		/// Добавить точку к линии, продлить до упора в границы и добавить вторую точку,
		/// для проверки, что линия пересекает грид
		/// </summary>
		/// <param name="isRaw">еcли <see langword="true"/>, то добавить точку к линии, продлить до упора в границы</param>
		/// <param name="chart">Текущий график</param>
		/// <param name="dm">Модель данных</param>
		/// <param name="ar2D">масив координат линии (карт на стороне WPF)</param>
		protected static void AddRawPoint(bool isRaw, BaseChart chart, BaseDataModel dm, ref NVector2DD[] ar2D)
		{
			// Slot 2 always starts as the second point, so when IsRaw is false or the line is
			// degenerate, the "end" point is the user's second point.
			ar2D[2] = new NVector2DD(ar2D[1].X, ar2D[1].Y);
			if (isRaw)
			{
				double diffFirstPtX = ar2D[1].X - ar2D[0].X;
				double diffFirstPtY = ar2D[1].Y - ar2D[0].Y;
				var xDist = Math.Max(dm.AxisRangeX.End, ar2D[0].X) - Math.Min(dm.AxisRangeX.Begin, ar2D[0].X);
				var yDist = Math.Max(chart.AxisRangeY.End, ar2D[0].Y) - Math.Min(chart.AxisRangeY.Begin, ar2D[0].Y);

				if (diffFirstPtX != 0 || diffFirstPtY != 0) // мы рисуем линию 
				{
					double coefMultiDiff;

					if (diffFirstPtX == 0) // значит линия вертикальная, пересекает ось X
					{
						// Only the Y step is nonzero here, so dividing by diffFirstPtX would
						// divide by zero. The factor is taken from Y alone.
						coefMultiDiff = Math.Abs(yDist / diffFirstPtY);
					}
					else if (diffFirstPtY == 0) // линия горизонтальная, пересекает ось Y
					{
						coefMultiDiff = Math.Abs(xDist / diffFirstPtX);
					}
					else // общий случай, линия может пересекать любую часть границы или не пересекать границу вообще, если она за границами 
					{
						// The larger factor is taken so the extended end reaches past whichever
						// axis range is farther in units of the line's step. For example, with
						// dx=2, dy=1, xDist=100 and yDist=10, the factor is 50, and the end is
						// point 0 plus (100, 50).
						coefMultiDiff = Math.Max(Math.Abs(xDist / diffFirstPtX), Math.Abs(yDist / diffFirstPtY));
					}
					// With a factor of 1 or less, the second point already lies at least as far
					// out as the range, so slot 2 keeps the copy of point 1.
					if (coefMultiDiff > 1) // иначе линия за границами координат
					{
						ar2D[2].X = ar2D[0].X + (diffFirstPtX * coefMultiDiff);
						ar2D[2].Y = ar2D[0].Y + (diffFirstPtY * coefMultiDiff);
					}
				}
			}
		}

		/// <summary>
		/// Добавить точку к линии с обеих сторон, продлить до упора в границы и добавить вторую точку,
		/// для проверки, что линия пересекает грид
		/// </summary>
		/// <param name="chart">Текущий график</param>
		/// <param name="dm">Модель данных</param>
		/// <param name="ar2D">масив координат линии (карт на стороне WPF)</param>
		protected static void Add2RawPoints(BaseChart chart, BaseDataModel dm, ref NVector2DD[] ar2D)
		{
			double diffFirstPtX = ar2D[1].X - ar2D[0].X;
			double diffFirstPtY = ar2D[1].Y - ar2D[0].Y;
			var xDist = Math.Max(dm.AxisRangeX.End, ar2D[0].X) - Math.Min(dm.AxisRangeX.Begin, ar2D[0].X);
			var yDist = Math.Max(chart.AxisRangeY.End, ar2D[0].Y) - Math.Min(chart.AxisRangeY.Begin, ar2D[0].Y);

			if (diffFirstPtX != 0 || diffFirstPtY != 0) // мы рисуем линию 
			{
				double coefMultiDiff;

				if (diffFirstPtX == 0) // значит линия вертикальная, пересекает ось X
				{
					coefMultiDiff = Math.Abs(yDist / diffFirstPtY);
				}
				else if (diffFirstPtY == 0) // линия горизонтальная, пересекает ось Y
				{
					coefMultiDiff = Math.Abs(xDist / diffFirstPtX);
				}
				else // общий случай, линия может пересекать любую часть границы или не пересекать границу вообще, если она за границами 
				{
					coefMultiDiff = Math.Max(Math.Abs(xDist / diffFirstPtX), Math.Abs(yDist / diffFirstPtY));
				}
				if (coefMultiDiff > 1) // иначе линия за границами координат
				{
					// Point 0 is shifted in the opposite direction by the same factor, so the line
					// extends both ways. Slot 1 keeps the original second point.
					ar2D[2].X = ar2D[0].X + (diffFirstPtX * coefMultiDiff);
					ar2D[2].Y = ar2D[0].Y + (diffFirstPtY * coefMultiDiff);
					ar2D[0].X = ar2D[0].X - (diffFirstPtX * coefMultiDiff);
					ar2D[0].Y = ar2D[0].Y - (diffFirstPtY * coefMultiDiff);
				}
			}
		}

		/// <summary>
		/// Проверка, пересекается ли линия хотя бы с гридом
		/// </summary>
		/// <param name="isRaw">Удлиняем ли мы линию (если да, то ar2D требуется длиной в 3 элемента, а не в 2)</param>
		/// <param name="chart">Текущий график</param>
		/// <param name="dm">Модель данных</param>
		/// <param name="lstAr2D">Массив координат, найденных в Draw</param>
		/// <returns></returns>
		protected static bool IsLineIntersectsGridRect(bool isRaw, BaseChart chart, BaseDataModel dm, List<NVector2DD[]> lstAr2D)
        {
            // When the line is extended, its far end is slot 2; otherwise it is slot 1. For a raw
            // line the array must have 3 elements.
            int ptID = isRaw ? 2 : 1;
            foreach (var ar2D in lstAr2D)
            {
                System.Windows.Rect chartArea = new System.Windows.Rect(new System.Windows.Point(dm.AxisRangeX.Begin, chart.AxisRangeY.Begin), new System.Windows.Point(dm.AxisRangeX.End, chart.AxisRangeY.End));
                // This tests the line's bounding box, not the segment itself. A diagonal line
                // whose box touches the area counts as intersecting even if the segment misses it.
                System.Windows.Rect figure = new System.Windows.Rect(new System.Windows.Point(Math.Min(ar2D[0].X, ar2D[ptID].X), Math.Min(ar2D[0].Y, ar2D[ptID].Y)), new System.Windows.Point(Math.Max(ar2D[0].X, ar2D[ptID].X), Math.Max(ar2D[0].Y, ar2D[ptID].Y)));
                if (chartArea.IntersectsWith(figure))
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Проверка, попадает ли курсор в имеющуюся линию
		/// </summary>
		/// <param name="arrPt">Координаты прямоугольника вокруг курсора</param>
		/// <param name="chartControl"></param>
		/// <param name="chart">Текущий график</param>
		/// <param name="dm">Модель данных</param>
		/// <returns>true, если попадает</returns>
		public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
		{
			return IsLineUnderCursor(arrPt, ArViewMain, chartControl,chart, dm);
		}

		protected bool IsLineUnderCursor(Point[] arrPt, Point[] arViewLine, NChartControl chartControl, BaseChart chart, BaseDataModel dm, int secondPtId = -1)
        {
			// Hit testing uses the view coordinates from the last Draw. The flag keeps a line that
			// was skipped on the last draw from being hit through stale coordinates.
			if (!_isShapeDrawnLastTime || arViewLine == null || arViewLine.Length < 3)
            {
				return false;
            }

            // A secondPtId out of range 1..2 falls back to the drawn far end, which is slot 2 for
            // raw lines and slot 1 otherwise.
            if (secondPtId < 1 || secondPtId > 2)
            {
                secondPtId = IsRaw ? 2 : 1;
            }
			int diffX = arViewLine[secondPtId].X - arViewLine[0].X;
			int diffY = arViewLine[secondPtId].Y - arViewLine[0].Y;
			if (diffX == 0) // вертикальная линия
			{
				var lY = Math.Min(arViewLine[0].Y, arViewLine[secondPtId].Y);
				var rY = Math.Max(arViewLine[0].Y, arViewLine[secondPtId].Y);
				// arrPt[0] and arrPt[1] are taken as the top-left and bottom-right corners of the
				// cursor box, and arrPt[2] as the cursor itself.
				if (arrPt[0].X <= arViewLine[0].X && arViewLine[0].X <= arrPt[1].X && lY <= arrPt[1].Y && rY >= arrPt[0].Y)
				{
					return true;
				}
			}
			else if (diffY == 0) // горизонтальная линия
			{
				var tX = Math.Min(arViewLine[0].X, arViewLine[secondPtId].X);
				var dX = Math.Max(arViewLine[0].X, arViewLine[secondPtId].X);
				if (arrPt[0].Y <= arViewLine[0].Y && arViewLine[0].Y <= arrPt[1].Y && tX <= arrPt[1].X && dX >= arrPt[0].X)
				{
					return true;
				}
			}
			else
			{
                Rectangle rectLine = Rectangle.FromLTRB(Math.Min(arViewLine[0].X, arViewLine[secondPtId].X), Math.Min(arViewLine[0].Y, arViewLine[secondPtId].Y), Math.Max(arViewLine[0].X, arViewLine[secondPtId].X), Math.Max(arViewLine[0].Y, arViewLine[secondPtId].Y));
                Rectangle rectArea = Rectangle.FromLTRB(arrPt[0].X, arrPt[0].Y, arrPt[1].X, arrPt[1].Y);
				// The box test is cheap and rejects cursors that are away from the segment before
				// the projection is done.
				if(rectLine.IntersectsWith(rectArea))
				{
					Point mouseArea = new Point(arrPt[2].X, arrPt[2].Y);
					var coef = (double)diffY / (double)diffX;
					// The projection is made along the axis where the line changes faster. This
					// keeps it from magnifying rounding on steep or flat lines. For example, with
					// diffX=10 and diffY=2, Y is computed from the cursor's X.
					if (Math.Abs(diffX) > Math.Abs(diffY))
					{
						mouseArea.Y = (int)((mouseArea.X - arViewLine[0].X) * coef + arViewLine[0].Y);
					}
					else // Math.Abs(diffX) <= Math.Abs(diffY)
					{
						// This solves x from y = (x - x0)*coef + y0. coef is nonzero because diffY
						// != 0 in this branch.
						mouseArea.X = (int)(((mouseArea.Y - arViewLine[0].Y) + (coef * arViewLine[0].X)) / coef);
					}
					if(rectArea.Contains(mouseArea))
					{
						return true;
					}
				}
            }
            return false;
        }
        public virtual void SetActivePt(Point pt)
        {
			if(_isShapeDrawnLastTime && _stateBeforeEdit == null)
			{
				// The snapshot stores these array references rather than copies, and the edit
				// methods write into those same arrays. MoveMainLine therefore reads only
				// ArViewMainLine, which is replaced rather than mutated when Draw runs.
				_stateBeforeEdit = new TrendLineStateBeforeEdit(){ Time = Time, Value = Value, ArViewMainLine = ArViewMain };
				_stateBeforeEdit.SetActivePt(pt);
            }
		}

		#endregion

		#region Common methods

		/// <summary>
		/// Копирует координаты, заполненные при отрисовке
		/// </summary>
		/// <param name="shape"></param>
		public override void CopyViewCoordinates(ShapeBase shape)
        {
			if (shape is ShapeTrendline shapeTrendLine && shapeTrendLine.ArViewMain != null)
            {
                ArViewMain = new Point[shapeTrendLine.ArViewMain.Length];
                for (int i = 0; i < shapeTrendLine.ArViewMain.Length; i++)
                {
                    ArViewMain[i] = new Point(shapeTrendLine.ArViewMain[i].X, shapeTrendLine.ArViewMain[i].Y);
                }
            }
		}

        public virtual void PrepareToMove()
        {
			// ActivePt 2 sends Init to MoveLine instead of to a single endpoint.
			_stateBeforeEdit = new TrendLineStateBeforeEdit() { Time = Time, Value = Value, ArViewMainLine = ArViewMain };
			_stateBeforeEdit.ActivePt = 2;
		}

		protected static Point GetMiddlePtByArrayView(Point[] arView)
		{
			if(arView == null || arView.Length < 2)
			{
				return Point.Empty;
			}
			// Integer halving truncates toward zero. For example, ends at X 3 and 6 give a
			// midpoint X of 4.
			return new Point(arView[0].X + (arView[1].X - arView[0].X) / 2, arView[0].Y + (arView[1].Y - arView[0].Y) / 2);
		}

        public override void CopyFrom(ShapeBase shape)
		{
			if (shape is ShapeTrendline shapeTrendline)
			{
				base.CopyFrom(shape);
				Color = shapeTrendline.Color;
				Width = shapeTrendline.Width;
				Style = shapeTrendline.Style;
				// The arrays are copied, so later edits to one shape leave the other's points
				// unchanged; a null array stays null.
				Time = shapeTrendline.Time?.ToArray();
				Value = shapeTrendline.Value?.ToArray();
				IsRaw = shapeTrendline.IsRaw;
				_isShapeDrawnLastTime = false;
				// The view cache is dropped so hit testing waits for this shape's own next Draw.
				ArViewMain = null;
			}
		}
		#endregion

		#endregion
	}
}
