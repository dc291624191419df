using System.Linq;
using Nevron.Chart.WinForm;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System;
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Draw rectangle shape (it parameters).
    /// </summary>
    public class ShapeRectangle : ShapeTrendline, ICommonProperties, IVisibleByPeriod, IParametersRectangle, IShapeProperties
    {
        /// <summary>
        /// Key for storing properties in local storage.
        /// </summary>
        public override string ShapePropertiesKey { get { return "shapeRectangleProperties"; } }
        /// <summary>
        /// Whether to draw as filled background area or as outlined shape.
        /// </summary>
        public bool IsDrawAsBackground { get; set; }
        /// <summary>
        ///  Create default rectangle.
        /// </summary>
        public ShapeRectangle()
        {
            DefaultName = "Rectangle";
            Name = DefaultName;
            Color = System.Windows.Media.Colors.DarkGreen;
            IsDrawAsBackground = true;
        }
        /// <summary>
        /// Init shape with data from another shape.
        /// </summary>
        /// <param name="shape"></param>
        public ShapeRectangle(ShapeBase shape) : this()
        {
            var sh = shape as ShapeRectangle;
            if (sh != null)
            {
                Color = sh.Color;
                Width = sh.Width;
                Style = sh.Style;
                IsDrawAsBackground = sh.IsDrawAsBackground;
            }
        }
        /// <summary>
        /// Function for initialization shape (if shape is initialized in firs time - detect WindowID). Changing point position by cursor position.
        /// </summary>
        /// <returns></returns>
        public override bool Init(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            // Defaults to point 1, the second corner, while the first click-and-drag is still
            // creating the shape.
            int id = 1;
            if (_stateBeforeEdit == null)
            {
                if (!IsFirstPointInitialized)
                {
                    // The window is chosen only on the very first click, from the chart under the
                    // cursor.
                    WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
                    id = 0;
                }
            }
            else
                id = _stateBeforeEdit.ActivePt;

            // Active point 2 is the centre handle, so the rectangle is moved rather than resized.
            if (id == 2)
                return MoveLine(chartControl, charts, pt);
            return ChangeOnePointOfLine(chartControl, charts, pt, id, id);
        }
        /// <summary>
        /// Change position of clicked point of rectangle by cursor position. If clicked point is not center... 
        /// </summary>
        /// <returns></returns>
        protected override bool ChangeOnePointOfLine(NChartControl chartControl, ChartCollection charts, Point pt, int xId, int yId)
        {
            // Corner handles map to a separate time index and value index. Handles 3 and 4 mix
            // corners, so one edge time and the other edge value change.
            if (_stateBeforeEdit != null)
                GetXidYidByActiveId(_stateBeforeEdit.ActivePt, out xId, out yId);

            return base.ChangeOnePointOfLine(chartControl, charts, pt, xId, yId);
        }
        /// <summary>
        /// Get xid and yid of rectangle - changing coordinates by button action. If button clicked - change only one coordinate of rectangle (time or value coordinates).
        /// </summary>
        /// <param name="activeId"></param>
        /// <param name="xId"></param>
        /// <param name="yId"></param>
        private static void GetXidYidByActiveId(int activeId, out int xId, out int yId)
        {
            // Active points 0 and 2, and any other id, map to index 0 for both axes.
            xId = 0;
            yId = 0;
            switch (activeId)
            {
                case 1:
                    xId = 1;
                    yId = 1;
                    break;
                case 3:
                    xId = 1;
                    yId = 0;
                    break;
                case 4:
                    xId = 0;
                    yId = 1;
                    break;
            }
        }
        /// <summary>
        /// Magnet  point to data.
        /// </summary>
        /// <param name="chart"></param>
        public override void MagnetPoint(int magnetSens, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // Magnetising applies only in window 0 and never while the centre handle is being
            // dragged.
            if (_stateBeforeEdit != null && WindowId == 0 && _stateBeforeEdit.ActivePt != 2)
            {
                int xId, yId;
                GetXidYidByActiveId(_stateBeforeEdit.ActivePt, out xId, out yId);
                MagnetPoint(magnetSens, chartControl, chart, dm, xId, yId);
            }
        }
        /// <summary>
        /// Draw shape.
        /// </summary>
        /// <param name="chartControl"></param>
        /// <param name="chart"></param>
        /// <param name="g"></param>
        /// <param name="dm"></param>
        /// <param name="gridRect"></param>
        /// <param name="isNewShape">Whether shape is new.</param>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (!IsInitialized)
                return;
            if (chart.WindowId != WindowId)
                return;
            _isShapeDrawnLastTime = false;

            // Coords of rectangle shape:
            var arrayPtCoordInScale = new NVector2DD[2];

            double xCoord;
            for (int i = 0; i < 2; i++)
            {
                xCoord = dm.GetXCoordinateByTime(Time[i].Ticks, true);
                // Converting to coordinate system with Y axis directing up (NVector have such type of coordinate system).
                arrayPtCoordInScale[i] = new NVector2DD(xCoord, Value[i]);
            }

            // The raw flag is always false here, unlike the channel, which passes IsRaw.
            bool isRectangleInRange = IsLineIntersectsGridRect(false,chart, dm, new List<NVector2DD[]> { arrayPtCoordInScale });

            if (isRectangleInRange)
            {
                //Drawing editing panel if shape is selected.
                string strEditingLabel = string.Empty;
                int id = 0, id1 = 0;
                if (IsEditing && _stateBeforeEdit != null)
                {
                    var active = _stateBeforeEdit.ActivePt;
                    // No editing label is shown while the whole rectangle is being moved.
                    if (active != 2)
                    {
                        strEditingLabel = GetEditingLabel(dm, Time[0].Ticks, Time[1].Ticks, arrayPtCoordInScale[0].Y, arrayPtCoordInScale[1].Y);
                        GetXidYidByActiveId(active, out id, out id1);
                    }
                }

                CalcSubs.ConvertCoordsToView(chartControl, chart, arrayPtCoordInScale, out ArViewMain);

                // The fill uses half the colour's alpha, so an opaque colour becomes about 50%
                // transparent. For example, alpha 255 becomes 127.
                byte opasityToDraw = (byte)(Color.A / 2);
                // Only one of brushTransparent and pen is non-null: background mode fills, outline
                // mode strokes. ChartLabel.DrawRectangle has to accept the null one.
                using (Brush brushTransparent = IsDrawAsBackground ? new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(Color, opasityToDraw)) : null)
                {
                    Pen penLine;
                    if (!IsDrawAsBackground)
                    {
                        penLine = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color));
                        penLine.DashStyle = Style.ToSystemDrawingDashStyle();
                        penLine.Width = (int) Width;
                    }
                    else
                        penLine = null;
                    using (var pen = penLine)
                    {
                        SolidBrush selectedBrush = IsSelected
                                                  ? new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.BackChartColor))
                                                  : null;
                        using (selectedBrush)
                        {
                            Pen selectedPen;
                            if (!IsSelected)
                                selectedPen = null;
                            else
                            {
                                selectedPen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color));
                                selectedPen.DashStyle = DashStyle.Solid;
                                selectedPen.Width = 1;
                            }
                            using (var penSelected = selectedPen)
                            {
                                using (Brush brushFront = string.IsNullOrEmpty(strEditingLabel) ? null : new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(chart.ForeColor)))
                                {
                                    ChartLabel.DrawRectangle(g, ArViewMain, gridRect, IsSelected, brushTransparent, pen, selectedBrush, brushFront, penSelected, strEditingLabel, id, id1,
                                                             chart.AxisLabelFont);
                                }
                            }
                        }
                    }
                }
                _isShapeDrawnLastTime = true;
            }
        }
        /// <summary>
        /// Checking cursor ping on shape.
        /// </summary>
        /// <param name="arrPt"></param>
        /// <param name="chartControl"></param>
        /// <param name="chart"></param>
        /// <param name="dm"></param>
        /// <returns></returns>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            // Hit-testing needs the view corners from a completed draw; otherwise nothing is hit.
            if (!_isShapeDrawnLastTime || ArViewMain == null || ArViewMain.Length != 2)
                return false;

            // Extend temporarily plot rectangle to provide an area where it's easier to select/deselect A.
            Rectangle hitRect = Rectangle.FromLTRB(arrPt[0].X, arrPt[0].Y, arrPt[1].X, arrPt[1].Y);
            hitRect.Inflate(2, 2);
            if (hitRect.Contains(new Point(ArViewMain[0].X, ArViewMain[0].Y))
                || hitRect.Contains(new Point(ArViewMain[0].X, ArViewMain[1].Y))
                || hitRect.Contains(new Point(ArViewMain[1].X, ArViewMain[0].Y))
                || hitRect.Contains(new Point(ArViewMain[1].X, ArViewMain[1].Y))
                || hitRect.Contains(new Point(ArViewMain[0].X + (ArViewMain[1].X - ArViewMain[0].X) / 2, ArViewMain[0].Y + (ArViewMain[1].Y - ArViewMain[0].Y) / 2)))
                return true;

            return false;
        }
        /// <summary>
        /// Save actualpoints of default shape
        /// </summary>
        /// <param name="pt"></param>
        public override void SetActivePt(Point pt)
        {
            // The snapshot is taken once per edit; later calls are ignored until it is cleared.
            if (_isShapeDrawnLastTime && _stateBeforeEdit == null)
            {
                // The snapshot holds the Time, Value and ArViewMain arrays that are current at
                // this point.
                _stateBeforeEdit = new RectangleStateBeforeEdit
                {
                    Time = Time,
                    Value = Value,
                    ArViewMainLine = ArViewMain
                };
                _stateBeforeEdit.SetActivePt(pt);
            }
        }
        /// <summary>
        ///  Copying data from another shape.
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            var sh = shape as ShapeRectangle;
            if (sh != null)
            {
                base.CopyFrom(shape);
                IsDrawAsBackground = sh.IsDrawAsBackground;
            }
        }
    }
}
