/*
 * Holds a fixed table of seven candlestick zoom levels and tracks which level is current, exposing
 * that level's spacing and body widths through IZoomInfo. The table is built once per process in
 * the static constructor and shared by every instance; each instance keeps only its own index into
 * it. ZoomIn and ZoomOut move that index by one and report whether it moved, and the Enabled
 * properties give the same bounds checks without moving.
 */
using Nevron.GraphicsCore;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class StockZoomInfo : IZoomInfo
    {
        private static StockZoom[] _arStockZoom;
        static StockZoomInfo()
        {
            ZoomCount = 7;
            // Scales the pixel widths by screen DPI: at 96 DPI the factor is 1, so level 1 is 18
            // wide; at 192 DPI it is 0.5, so level 1 is 9 wide.
            float closePointSize = 96 / NResolution.ScreenResolution.DpiX;
            _arStockZoom = new StockZoom[ZoomCount];
            // Index 0 is the most zoomed-in level, with the fewest stocks per grid cell and the
            // widest bodies; higher indexes pack more stocks into each cell.
            _arStockZoom[0] = new StockZoom(0.5f, 38 * closePointSize, 25, 26);
            _arStockZoom[1] = new StockZoom(1, 18 * closePointSize, 11, 12.5f);
            _arStockZoom[2] = new StockZoom(2, 8 * closePointSize, 5, 6);
            _arStockZoom[3] = new StockZoom(4, 4 * closePointSize, 2, 3);
            _arStockZoom[4] = new StockZoom(8, 1.5f * closePointSize, 0.5f, 1.5f);
            _arStockZoom[5] = new StockZoom(16, 0.5f * closePointSize, 0.25f, 0.25f);
            _arStockZoom[6] = new StockZoom(32, 0.25f * closePointSize, 0.125f, 0.125f);
        }
        public StockZoomInfo(int zoomId)
        {
            // Goes through the setter, so an out-of-range id is clamped rather than stored as
            // given.
            CurrentZoomId = zoomId;
        }

        private class StockZoom
        {
            internal readonly float _stocksPerGridCell;
            internal readonly float _stockWidth;
            internal readonly float _stockLeftWidthHalf;
            internal readonly float _stockRigtWidthHalf;

            internal StockZoom(float stocksPerGridCell, float stockWidth, float stockLeftWidthHalf, float stockRigtWidthHalf)
            {
                _stocksPerGridCell = stocksPerGridCell;
                _stockWidth = stockWidth;
                _stockLeftWidthHalf = stockLeftWidthHalf;
                _stockRigtWidthHalf = stockRigtWidthHalf;
            }
        }

        private int _curZoomId;
        public static int ZoomCount;

        #region IZoomInfo members
        public int CurrentZoomId
        {
            get
            {
                return _curZoomId;
            }
            set
            {
                // Clamps to the table bounds: -3 becomes 0 and 10 becomes 6.
                if (value < 0)
                    _curZoomId = 0;
                else
                {
                    if (value >= _arStockZoom.Length)
                        _curZoomId = _arStockZoom.Length - 1;
                    else
                        _curZoomId = value;
                }
            }
        }
        public float StocksPerGridCell { get { return _arStockZoom[_curZoomId]._stocksPerGridCell; } }
        public float StockWidth { get { return _arStockZoom[_curZoomId]._stockWidth; } }
        public float StockLeftWidthHalf { get { return _arStockZoom[_curZoomId]._stockLeftWidthHalf; } }
        public float StockRigtWidthHalf { get { return _arStockZoom[_curZoomId]._stockRigtWidthHalf; } }

        public bool ZoomIn()
        {
            if (_curZoomId == 0)
                return false;
            _curZoomId--;
            return true;
        }
        public bool ZoomOut()
        {
            if (_curZoomId == _arStockZoom.Length - 1)
                return false;
            _curZoomId++;
            return true;
        }
        public bool ZoomInEnabled { get { return _curZoomId > 0; } }
        public bool ZoomOutEnabled { get { return _curZoomId < _arStockZoom.Length - 1; } }
        /// <summary>
        /// These tick-related values do not apply to stock zoom and are fixed.
        /// </summary>
        public long TickPerPixel { get { return 0; } }
        public long MaxTickPerPixel { get { return 0; } }
        public float MarkerSize { get { return 0; } }
        public bool IsCursorSticked { get { return true; } }

        /// <summary>
        /// Writes the private field directly, so the id is copied without passing through the
        /// clamping setter.
        /// </summary>
        public void CopySettingsTo(ref IZoomInfo zoomInfo)
        {
            ((StockZoomInfo)zoomInfo)._curZoomId = _curZoomId;
        }
        #endregion
    }
}
