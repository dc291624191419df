/*
 * Draws a chart shape that shows a rectangular fragment of an image file, anchored at one
 * time/price point. The FilePath setter resolves the stored name to a full path once. Each Draw
 * then reloads the image from that path and converts the anchor's time and price to view pixels.
 * It shifts that pixel by the chosen active point and draws the fragment only when the image is
 * large enough to hold it. CopyFrom and the copy constructor carry over every bitmap parameter,
 * and CopyFrom also clears the cached view coordinates so the next Draw must recompute them. The
 * shape never reports itself as under the cursor.
 */
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System;
using System.Drawing;
using System.IO;
using TT = ZalraVo.Terminal;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    /// <summary>
    /// Класс описывает объект типа "Рисунок" (bitmap)
    /// </summary>
    public class ShapeBitmap : ShapeTrendline, IParametersBitmap
    {
        #region Fields

        /// <summary>
        /// Full path resolved by the FilePath setter and read by Draw; it is empty when no file is
        /// set, which makes Draw return without drawing.
        /// </summary>
        protected string _fullFilePath;

        #endregion Fields

        #region Properties

        #region Parameters

        /// <summary>
        /// Keeps the name as given, except that leading directory separators are stripped when the
        /// path is resolved against the algo data directory.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Имя bitmap файла
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;

                if (string.IsNullOrEmpty(_filePath))
                {
                    _fullFilePath = string.Empty;
                }
                else
                {
                    // The separator test stops a path like "\x.bmp", which Path.IsPathRooted
                    // accepts on Windows, from being treated as absolute.
                    if (Path.IsPathRooted(_filePath) && !_filePath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        _fullFilePath = _filePath;
                    }
                    else
                    {
                        if (_filePath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            // Trimming is needed because Path.Combine returns a rooted second
                            // argument unchanged, which would drop the base directory.
                            _filePath = _filePath.TrimStart(Path.DirectorySeparatorChar);
                        }
                        _fullFilePath = Path.Combine(TT.Settings.Configs.Config.AlgoDataDirectory, _filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Ширина loaded bitmap в пикселях
        /// </summary>
        public uint BitmapWidth { get; set; }

        /// <summary>
        /// Высота loaded bitmap в пикселях
        /// </summary>
        public uint BitmapHeight { get; set; }

        /// <summary>
        /// Координата левого верхнего угла bitmap-фрагмента, который нужно отрисовать
        /// </summary>
        public uint OffsetX { get; set; }

        /// <summary>
        /// Координата левого верхнего угла bitmap-фрагмента, который нужно отрисовать
        /// </summary>
        public uint OffsetY { get; set; }

        /// <summary>
        /// положение активной точки относительно собственного холста
        /// </summary>
        public ActivePointPositionEnum ActivePointPosition { get; set; }

        #endregion Parameters

        /// <summary>
        /// Key string for this shape type's properties; ShapeBitmapLabel returns a different one.
        /// </summary>
        public override string ShapePropertiesKey
        {
            get { return "shapeBitmapProperties"; }
        }

        /// <summary>
        /// Признак того, что shape инициализирован
        /// </summary>
        public override bool IsInitialized
        {
            // Always reports true, whether or not the point or the file has been set.
            get { return true; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// One time slot and one price slot hold the single anchor point. Nothing is drawn until
        /// FilePath is set, because the empty path makes Draw return early.
        /// </summary>
        public ShapeBitmap()
        {
            DefaultName = "Bitmap";
            Name = DefaultName;
            _time = new DateTime[1];
            _value = new double[1];
            FilePath = string.Empty;
            BitmapWidth = 0;
            BitmapHeight = 0;
            OffsetX = 0;
            OffsetY = 0;
            ActivePointPosition = ActivePointPositionEnum.UnknownPosition;
        }

        /// <summary>
        /// Copies the point and all bitmap parameters only when the source is a ShapeBitmap; any
        /// other shape leaves the defaults set by the parameterless constructor.
        /// </summary>
        public ShapeBitmap(ShapeBase shape) : this()
        {
            ShapeBitmap shapeBitmap = shape as ShapeBitmap;
            if (shapeBitmap != null)
            {
                Name = shapeBitmap.Name;
                Time = shapeBitmap.Time;
                Value = shapeBitmap.Value;
                FilePath = shapeBitmap.FilePath;
                BitmapWidth = shapeBitmap.BitmapWidth;
                BitmapHeight = shapeBitmap.BitmapHeight;
                OffsetX = shapeBitmap.OffsetX;
                OffsetY = shapeBitmap.OffsetY;
                ActivePointPosition = shapeBitmap.ActivePointPosition;
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// заливает параметры в себя из переданного объекта
        /// </summary>
        public override void CopyFrom(ShapeBase shape)
        {
            ShapeBitmap shapeBitmap = shape as ShapeBitmap;
            if (shapeBitmap != null)
            {
                base.CopyFrom(shape);
                FilePath = shapeBitmap.FilePath;
                BitmapWidth = shapeBitmap.BitmapWidth;
                BitmapHeight = shapeBitmap.BitmapHeight;
                OffsetX = shapeBitmap.OffsetX;
                OffsetY = shapeBitmap.OffsetY;
                ActivePointPosition = shapeBitmap.ActivePointPosition;

                // Clearing the drawn flag and the view coordinates makes the next Draw recompute
                // the position from the copied time, price and active point.
                _isShapeDrawnLastTime = false;
                ArViewMain = null;
            }
        }

        public override bool Init(NChartControl chartControl, Model.ChartCollection charts, Point pt)
        {
            // Only the first placement picks the chart window under the cursor; later calls keep
            // that window and only move the point.
            if (!IsFirstPointInitialized)
            {
                WindowId = charts.GetChartIdByCursorPos(chartControl, pt);
            }
            // Index 0 is passed for both index arguments because the shape has a single point.
            return ChangeOnePointOfLine(chartControl, charts, pt, 0, 0);
        }

        #region Overlay & Drawing

        public override void DrawOverlay(NChartControl chartControl, Model.ChartCollection charts, Graphics g, Model.BaseDataModel dm)
        {
            // Skips drawing when the stored window index is beyond the current chart collection.
            if (WindowId < charts.Count)
            {
                Rectangle gridRect = CalcSubs.GetGridRectViewPort(chartControl, charts[WindowId], false);
                // Draws into the chart's grid viewport with isNewShape set to true.
                Draw(chartControl, charts[WindowId], g, dm, gridRect, true);
            }
        }

        public override void Draw(NChartControl chartControl, Chart.BaseChart chart, Graphics g, Model.BaseDataModel dm, Rectangle gridRect, bool isNewShape = false)
        {
            // The file is checked on every draw, so a missing or removed file just hides the
            // shape.
            if (string.IsNullOrEmpty(_fullFilePath) || !File.Exists(_fullFilePath))
            {
                return;
            }
            if (chart.WindowId == WindowId)
            {
                // Reset first so the flag stays false when the fragment check below fails.
                _isShapeDrawnLastTime = false;
                NVector2DD[] ar = new NVector2DD[1];
                // Time becomes an internal x coordinate; ConvertCoordsToView then turns x and the
                // price into a pixel point stored in ArViewMain.
                double x = dm.GetXCoordinateByTime(Time[0].Ticks, true);
                ar[0] = new NVector2DD(x, Value[0]);
                // перевод из internal координат в координаты main view
                CalcSubs.ConvertCoordsToView(chartControl, chart, ar, out ArViewMain);

                // Shifts the anchor pixel so that the bitmap's chosen point, rather than its
                // top-left corner, sits on the time/price point.
                ArViewMain[0] = ConvertCoordinateByActivePointPosition(ArViewMain[0], BitmapWidth, BitmapHeight, ActivePointPosition);
                // The image is opened from disk on every draw and disposed right after drawing.
                using (Bitmap bitmap = new Bitmap(_fullFilePath))
                {
                    // The requested fragment must fit inside the image. Example: a 100x50 image
                    // with OffsetX 20 allows a BitmapWidth of up to 80; a BitmapWidth of 90 skips
                    // drawing.
                    if (bitmap.Width >= (BitmapWidth + OffsetX) && bitmap.Height >= (BitmapHeight + OffsetY))
                    {
                        Chart.ChartLabel.DrawBitmap(g, ArViewMain[0], gridRect, bitmap, OffsetX, OffsetY, BitmapWidth, BitmapHeight);
                        _isShapeDrawnLastTime = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the top-left corner to draw at, given the pixel where the active point should
        /// land. Example: with width 80, height 40 and point (300, 200), TopLeft gives (300, 200),
        /// Center gives (260, 180) and BottomRight gives (220, 160). Odd sizes are halved by
        /// integer division, so width 81 shifts by 40.
        /// </summary>
        protected static Point ConvertCoordinateByActivePointPosition(Point inputPt, uint width, uint height, ActivePointPositionEnum activePointPosition)
        {
            Point outputPt = inputPt;
            switch (activePointPosition)
            {
                case ActivePointPositionEnum.TopLeft:
                    break;
                case ActivePointPositionEnum.TopCenter:
                    outputPt.X -= (int)(width / 2);
                    break;
                case ActivePointPositionEnum.TopRight:
                    outputPt.X -= (int)width;
                    break;
                case ActivePointPositionEnum.CenterLeft:
                    outputPt.Y -= (int)(height / 2);
                    break;
                case ActivePointPositionEnum.Center:
                    outputPt.X -= (int)(width / 2);
                    outputPt.Y -= (int)(height / 2);
                    break;
                case ActivePointPositionEnum.CenterRight:
                    outputPt.X -= (int)(width);
                    outputPt.Y -= (int)(height / 2);
                    break;
                case ActivePointPositionEnum.BottomLeft:
                    outputPt.Y -= (int)height;
                    break;
                case ActivePointPositionEnum.BottomCenter:
                    outputPt.X -= (int)(width / 2);
                    outputPt.Y -= (int)(height);
                    break;
                case ActivePointPositionEnum.BottomRight:
                    outputPt.X -= (int)width;
                    outputPt.Y -= (int)height;
                    break;
                // An unknown or unlisted position is treated like TopCenter.
                case ActivePointPositionEnum.UnknownPosition:
                default:
                    outputPt.X -= (int)(width / 2);
                    break;
            }
            return outputPt;
        }

        #endregion Overlay & Drawing

        #region EventHandlers

        /// <summary>
        /// Проверяет, находится ли shape под курсором
        /// </summary>
        public override bool IsShapeUnderCursor(Point[] arrPt, NChartControl chartControl, Chart.BaseChart chart, Model.BaseDataModel dm)
        {
            // Always false, so this shape is never found under the cursor.
            return false;
        }

        #endregion EventHandlers

        #endregion Methods
    }
}
