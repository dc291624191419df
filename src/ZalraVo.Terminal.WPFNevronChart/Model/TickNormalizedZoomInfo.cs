/*
 * Tracks a horizontal zoom level as ticks per pixel. ZoomIn halves it and ZoomOut doubles it,
 * clamped to a range that, like the start value, is divided by the major tick step given to the
 * constructor. The level also sets the marker size, which is non-zero only on the five most
 * zoomed-in levels, and IsCursorSticked follows from that size.
 */
using System;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class TickNormalizedZoomInfo : IZoomInfo
    {
        long _tickPerPixel;
        readonly long _zoomChangeKoef;


        long MinTickPerPixel { get; set; }

        public long MaxTickPerPixel { get; private set; }

        public int CurrentZoomId { get; set; }

        public long TickPerPixel => _tickPerPixel;

        public float MarkerSize
        {
            get
            {
                // Counts halvings from the minimum. Example with step 1: 2,500,000 is 4 times the
                // 625,000 minimum, so log2 gives index 2 and size 4.
                int index = (int)Math.Round(Math.Log(_tickPerPixel / (double)MinTickPerPixel, _zoomChangeKoef));
                if (index >= 0 && index < _arMarkerSize.Length)
                    return _arMarkerSize[index];

                return 0;
            }
        }

        public bool IsCursorSticked => MarkerSize > 0;


        private static float[] _arMarkerSize = { 6, 5, 4, 3, 2 };

        public TickNormalizedZoomInfo(int majorTickStep)
        {
            // With step 1 the start, 80,000,000, is 2^7 times the minimum and the maximum is 2^9
            // times, giving ten levels. The clamps in ZoomIn and ZoomOut still land exactly on the
            // limits when integer division breaks these powers of two.
            MinTickPerPixel = 625000 / majorTickStep;
            MaxTickPerPixel = 320000000 / majorTickStep;
            _tickPerPixel = 80000000 / majorTickStep;
            _zoomChangeKoef = 2;
        }



        public bool ZoomIn()
        {
            // Returns false only at the limit; the clamp below makes an overshooting halving land
            // exactly on the minimum, so this check matches later.
            if (_tickPerPixel == MinTickPerPixel)
                return false;

            _tickPerPixel /= _zoomChangeKoef;
            _tickPerPixel = Math.Max(_tickPerPixel, MinTickPerPixel);
            return true;
        }

        public bool ZoomOut()
        {
            if (_tickPerPixel == MaxTickPerPixel)
                return false;

            _tickPerPixel *= _zoomChangeKoef;
            _tickPerPixel = Math.Min(_tickPerPixel, MaxTickPerPixel);
            return true;
        }

        public bool ZoomInEnabled => _tickPerPixel > MinTickPerPixel;

        public bool ZoomOutEnabled => _tickPerPixel < MaxTickPerPixel;


        /// <summary>
        /// The target must be a TickNormalizedZoomInfo or the cast throws; only the current level
        /// and the zoom id are copied, not the limits.
        /// </summary>
        public void CopySettingsTo(ref IZoomInfo zoomInfo)
        {
            TickNormalizedZoomInfo tickNormalizedZoomInfo = (TickNormalizedZoomInfo)zoomInfo;
            tickNormalizedZoomInfo._tickPerPixel = _tickPerPixel;
            zoomInfo.CurrentZoomId = CurrentZoomId;
        }
    }
}
