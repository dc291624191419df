using Nevron.Chart.WinForm;
using System.Drawing;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Draw rectangle with description.
    /// </summary>
    public class ShapeRectangleLabel : ShapeBase, ICommonProperties, IVisibleByPeriod
    {
        /// <summary>
        /// Rectangle parameters.
        /// </summary>
        public Rectangle Rect;

        /// <summary>
        /// Shows how anchor of rectangle label is set.
        /// </summary>
        public LabelAnchorEnum Anchor { get; set; }
        /// <summary>
        /// Back color of rectangle label.
        /// </summary>
        public System.Windows.Media.Color BackColor { get; set; }
        /// <summary>
        /// Color of rectangle label.
        /// </summary>
        public System.Windows.Media.Color Color { get; set; }
        /// <summary>
        /// Line width of rectangle label.
        /// </summary>
        public IndicatorLineWidths Width { get; set; }
        /// <summary>
        /// Line style of rectangle label.
        /// </summary>
        public IndicatorLineStyles Style { get; set; }
        /// <summary>
        /// Shows whether shape is initialized.
        /// </summary>
        protected bool _isInitialized;
        /// <summary>
        /// Shows whether shape is possible to draw with current chart settings.
        /// </summary>
        protected bool _isShapeDrawnLastTime;
        /// <summary>
        /// Key for storing properties in local storage.
        /// </summary>
        public override string ShapePropertiesKey { get { return "shapeRectangleLabelProperties"; } }
        /// <summary>
        /// Points for drawing rectangle label shape
        /// </summary>
        protected Point[] ArViewMain;
        /// <summary>
        /// Create rectangle label shape. (with some default parameters);
        /// </summary>
        public ShapeRectangleLabel()
        {
            DefaultName = "Rectangle Label";
            Name = DefaultName;
            Rect = Rectangle.Empty;

            Anchor = LabelAnchorEnum.TopLeft;
            BackColor = System.Windows.Media.Colors.LightGray;
            Color = System.Windows.Media.Colors.Gray;
            Width = IndicatorLineWidths.OnePixel;
            Style = IndicatorLineStyles.Solid;
            _isInitialized = false;
        }
        /// <summary>
        /// Copy shape from another shape.
        /// </summary>
        /// <param name="shape"></param>
        public ShapeRectangleLabel(ShapeBase shape) : this()
        {
            var sh = shape as ShapeRectangleLabel;
            if (sh != null)
            {
                // Unlike CopyFrom, this constructor also copies the name. It marks the copy as
                // initialised so that the next Init resizes it rather than re-placing it.
                Name = sh.Name;
                Rect = sh.Rect;
                Anchor = sh.Anchor;
                BackColor = sh.BackColor;
                Color = sh.Color;
                Width = sh.Width;
                Style = sh.Style;
                _isInitialized = true;
            }
        }
        /// <summary>
        /// Copy shape from another shape.
        /// </summary>
        /// <param name="shape"></param>
        public override void CopyFrom(ShapeBase shape)
        {
            var sh = shape as ShapeRectangleLabel;
            if (sh != null)
            {
                base.CopyFrom(shape);
                Rect = sh.Rect;
                Anchor = sh.Anchor;
                BackColor = sh.BackColor;
                Color = sh.Color;
                Width = sh.Width;
                Style = sh.Style;
                // Cached view points are dropped so hit-testing and drawing do not reuse the
                // source's geometry.
                _isShapeDrawnLastTime = false;
                ArViewMain = null;
                _isInitialized = true;
            }
        }
        /// <summary>
        /// Init shape - detecting windowId if shape is drawn first time + changing anchor of current rectangle.
        /// </summary>
        public override bool Init(NChartControl chartControl, ChartCollection charts, Point pt)
        {
            // The window is detected first on a new placement; an index outside the chart range
            // gives an empty grid rectangle.
            var isNewPlacement = !_isInitialized || WindowId == -1;
            if (isNewPlacement)
                WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
            var gridRect = WindowId >= 0 && WindowId < charts.Count ? charts[WindowId].GridRect : Rectangle.Empty;
            // The cursor is converted into offsets measured from the anchor corner of the grid.
            var newAnchorPt = ShapeTextLabel.ConvertCursorPtToLblCoord(pt, gridRect, Anchor);
            // The first call, or one with an unset window, only fixes the anchor position. Size is
            // set by later calls.
            if (isNewPlacement)
            {
                Rect.Location = newAnchorPt;
                _isInitialized = true;
                return true;
            }
            if (WindowId >= 0 && WindowId < charts.Count)
            {
                var width = newAnchorPt.X - Rect.X;
                var height = newAnchorPt.Y - Rect.Y;
                // The size is the anchor-relative offset minus the stored location, clamped at
                // zero, so a negative value gives an empty rectangle.
                Rect.Size = new Size(width > 0 ? width : 0, height > 0 ? height : 0);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Draw shape on overlay.
        /// </summary>
        /// <param name="chartControl"></param>
        /// <param name="charts"></param>
        /// <param name="g"></param>
        /// <param name="dm"></param>
        public override void DrawOverlay(NChartControl chartControl, ChartCollection charts, Graphics g, BaseDataModel dm)
        {
            // A WindowId outside the chart range is not drawn.
            if (WindowId < 0 || WindowId >= charts.Count)
                return;
            var chart = charts[WindowId];
            // The viewport is recomputed on each overlay draw, so the label stays tied to the grid
            // after it moves or resizes.
            Rectangle gridRectAfterMove = CalcSubs.GetGridRectViewPort(chartControl, chart, false);
            Draw(chartControl, chart, g, dm, gridRectAfterMove, true);
        }
        /// <summary>
        /// Draw shape on chart.
        /// </summary>
        /// <param name="chartControl"></param>
        /// <param name="chart"></param>
        /// <param name="g"></param>
        /// <param name="dm"></param>
        /// <param name="gridRect"></param>
        public override void Draw(NChartControl chartControl, BaseChart chart, Graphics g, BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            if (chart.WindowId != WindowId)
                return;
            _isShapeDrawnLastTime = false;
            var r = ConvertRectToViewCoordinates(gridRect, Anchor, Rect);
            Pen pen = new Pen(CalcSubs.ConvertToSystemDrawingColor(Color));
            pen.DashStyle = Style.ToSystemDrawingDashStyle();
            pen.Width = (int)Width;
            using (var penForeColor = pen)
            {
                using (Brush brush = new SolidBrush(CalcSubs.ConvertToSystemDrawingColor(BackColor)))
                {
                    ChartLabel.DrawRectangleLabel(g, r, gridRect, brush, penForeColor);
                }
                _isShapeDrawnLastTime = true;
            }
        }
        /// <summary>
        /// Convert given rect to rect in view coordinates.
        /// </summary>
        protected static Rectangle ConvertRectToViewCoordinates(Rectangle gridRect, LabelAnchorEnum anchor, Rectangle rect)
        {
            // Rect.X and Rect.Y are distances from the anchor corner. For right or bottom anchors
            // they are mirrored against the grid size. Example: grid width 500, X 30, TopRight
            // gives X 470 before the grid offset is added.
            var res = rect;
            switch (anchor)
            {
                case LabelAnchorEnum.TopRight: res.X = gridRect.Width - rect.X; break;
                case LabelAnchorEnum.BottomLeft: res.Y = gridRect.Height - rect.Y; break;
                case LabelAnchorEnum.BottomRight:
                    res.X = gridRect.Width - rect.X;
                    res.Y = gridRect.Height - rect.Y;
                    break;
            }
            // This converts from grid-relative to control view coordinates.
            res.Offset(gridRect.X, gridRect.Y);
            return res;
        }
        /// <summary>
        /// Never reports a hit, so this label cannot be selected by clicking.
        /// </summary>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, BaseChart chart, BaseDataModel dm)
        {
            return false;
        }
    }
}
