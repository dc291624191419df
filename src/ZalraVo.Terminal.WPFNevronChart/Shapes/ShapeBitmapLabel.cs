/*
 * Draws an image fragment pinned to a corner of the chart's grid area by pixel offsets, not to a
 * time and price. It reuses ShapeBitmap's file resolution, fragment size and fit check, and
 * replaces only the positioning. X and Y are measured inward from the corner named by Anchor, and
 * the result is then shifted by the active point. The copy constructor and CopyFrom carry over the
 * bitmap parameters together with the offsets and the anchor. Like the base class, the label never
 * reports itself as under the cursor.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System.Drawing;
using System.IO;
using TT = ZalraVo.Terminal;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Класс описывает объект типа "Рисунок-метка", привязанный к углу графика
    /// </summary>
    public class ShapeBitmapLabel : ShapeBitmap
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// смещение по X (пиксели)
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// смещение по Y (пиксели)
        /// </summary>
        public int Y { get; set; }

        /// <summary>
        /// Точка-якорь на плоскости графика : .TopLeft, .TopRight, .BottomLeft, .BottomRight
        /// </summary>
        public LabelAnchorEnum Anchor { get; set; }

        #endregion Parameters

        /// <summary>
        /// Key string for the label shape type, distinct from the plain bitmap's key.
        /// </summary>
        public override string ShapePropertiesKey
        {
            get { return "shapeBitmapLabelProperties"; }
        }

        /// <summary>
        /// Признак того, что shape инициализирован
        /// </summary>
        public override bool IsInitialized
        {
            // Always true; the label needs no placed point before it can draw.
            get { return true; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The base constructor has already run, so its one-slot time and price arrays exist, but
        /// this class's Draw never reads them. The anchor starts at the top-left corner with zero
        /// offset.
        /// </summary>
        public ShapeBitmapLabel()
        {
            DefaultName = "Bitmap Label";
            Name = DefaultName;
            FilePath = string.Empty;
            BitmapWidth = 0;
            BitmapHeight = 0;
            OffsetX = 0;
            OffsetY = 0;
            ActivePointPosition = ActivePointPositionEnum.UnknownPosition;
            X = 0;
            Y = 0;
            Anchor = LabelAnchorEnum.TopLeft;
        }

        /// <summary>
        /// Time and Value are not copied, because the label's position comes only from X, Y and
        /// Anchor.
        /// </summary>
        public ShapeBitmapLabel(ShapeBase shape) : this()
        {
            ShapeBitmapLabel shapeBitmapLabel = shape as ShapeBitmapLabel;
            if (shapeBitmapLabel != null)
            {
                Name = shapeBitmapLabel.Name;
                FilePath = shapeBitmapLabel.FilePath;
                BitmapWidth = shapeBitmapLabel.BitmapWidth;
                BitmapHeight = shapeBitmapLabel.BitmapHeight;
                OffsetX = shapeBitmapLabel.OffsetX;
                OffsetY = shapeBitmapLabel.OffsetY;
                ActivePointPosition = shapeBitmapLabel.ActivePointPosition;
                X = shapeBitmapLabel.X;
                Y = shapeBitmapLabel.Y;
                Anchor = shapeBitmapLabel.Anchor;
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// заливает параметры в себя из переданного объекта
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            ShapeBitmapLabel shapeBitmapLabel = shape as ShapeBitmapLabel;
            if (shapeBitmapLabel != null)
            {
                // The source is also a ShapeBitmap, so the base call copies the file path,
                // fragment size, offsets and active point before the label's own fields are set.
                base.CopyFrom(shape);
                X = shapeBitmapLabel.X;
                Y = shapeBitmapLabel.Y;
                Anchor = shapeBitmapLabel.Anchor;

                // Forces the next Draw to recompute the pixel position.
                _isShapeDrawnLastTime = false;
                ArViewMain = null;
            }
        }

        #region Overlay & Drawing

        public override void Draw(NChartControl chartControl, Chart.BaseChart chart, Graphics g, Model.BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // Returns without drawing while no file is set or the file is missing.
            if (string.IsNullOrEmpty(_fullFilePath) || !File.Exists(_fullFilePath))
            {
                return;
            }
            if (chart.WindowId == WindowId)
            {
                // Stays false if the fragment does not fit inside the image.
                _isShapeDrawnLastTime = false;

                // The position depends only on the grid size, the offsets and the two position
                // enums, never on the data model, so scrolling the chart does not move the label.
                ArViewMain = new Point[1] { ConvertCoordinatesByActivePointAndAnchor(new Point(X, Y), gridRect, Anchor, ActivePointPosition, (int)BitmapWidth, (int)BitmapHeight) };

                using (Bitmap bitmap = new Bitmap(_fullFilePath))
                {
                    // Same fit check as ShapeBitmap: the offset plus the fragment size must not
                    // exceed the image size.
                    if (bitmap.Width >= (BitmapWidth + OffsetX) && bitmap.Height >= (BitmapHeight + OffsetY))
                    {
                        Chart.ChartLabel.DrawBitmap(g, ArViewMain[0], gridRect, bitmap, OffsetX, OffsetY, BitmapWidth, BitmapHeight);
                        _isShapeDrawnLastTime = true;
                    }
                }
            }
        }

        /// <summary>
        ///  вычисляет координаты левого верхнего угла текста по координатам точки-якоря, активной точки и области рисования
        /// </summary>
        private static Point ConvertCoordinatesByActivePointAndAnchor(Point ptStart, Rectangle gridRect, LabelAnchorEnum anchor, ActivePointPositionEnum activePoint, int width, int height)
        {
            // First measures X and Y inward from the anchor corner of the grid rectangle, then
            // shifts the point by the active point. Example: on a 500x300 grid, X 10, Y 20 and
            // anchor BottomRight give (490, 280). With a 40x30 fragment and active point
            // BottomRight, the top-left corner becomes (450, 250). Anchor values outside the four
            // cases keep ptStart.
            Point ptOfOffset = ptStart;
            switch (anchor)
            {
                case LabelAnchorEnum.TopLeft:
                    ptOfOffset = ptStart;
                    break;
                case LabelAnchorEnum.TopRight:
                    // Only the grid's Width and Height are used here; its Location is not added.
                    ptOfOffset.X = gridRect.Width - ptOfOffset.X;
                    break;
                case LabelAnchorEnum.BottomLeft:
                    ptOfOffset.Y = gridRect.Height - ptOfOffset.Y;
                    break;
                case LabelAnchorEnum.BottomRight:
                    ptOfOffset.X = gridRect.Width - ptOfOffset.X;
                    ptOfOffset.Y = gridRect.Height - ptOfOffset.Y;
                    break;
            }
            // TopLeft has no case and leaves the point unchanged, while UnknownPosition is handled
            // like TopCenter, matching ShapeBitmap.
            switch (activePoint)
            {
                case ActivePointPositionEnum.UnknownPosition:
                case ActivePointPositionEnum.TopCenter:
                    ptOfOffset.X -= width / 2;
                    break;
                case ActivePointPositionEnum.TopRight:
                    ptOfOffset.X -= width;
                    break;
                case ActivePointPositionEnum.CenterLeft:
                    ptOfOffset.Y -= height / 2;
                    break;
                case ActivePointPositionEnum.Center:
                    ptOfOffset.X -= width / 2;
                    ptOfOffset.Y -= height / 2;
                    break;
                case ActivePointPositionEnum.CenterRight:
                    ptOfOffset.X -= width;
                    ptOfOffset.Y -= height / 2;
                    break;
                case ActivePointPositionEnum.BottomLeft:
                    ptOfOffset.Y -= height;
                    break;
                case ActivePointPositionEnum.BottomCenter:
                    ptOfOffset.X -= width / 2;
                    ptOfOffset.Y -= height;
                    break;
                case ActivePointPositionEnum.BottomRight:
                    ptOfOffset.X -= width;
                    ptOfOffset.Y -= height;
                    break;
            }
            return ptOfOffset;
        }

        #endregion Overlay & Drawing

        #region EventHandlers

        /// <summary>
        /// Проверяет, находится ли shape под курсором
        /// </summary>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, Chart.BaseChart chart, Model.BaseDataModel dm)
        {
            // Always false, so the label cannot be picked with the cursor.
            return false;
        }

        #endregion EventHandlers

        #endregion Methods
    }
}
