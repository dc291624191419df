/*
 * Tracks a zoom level in ticks per pixel, bounded by a maximum, with marker size, stickiness,
 * enablement flags and a settable zoom id. CopySettingsTo takes its target by ref, so it may
 * replace the caller's reference.
 */
namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface IZoomInfo
    {
        long TickPerPixel { get; }
        long MaxTickPerPixel { get; }
        float MarkerSize { get; }
        bool IsCursorSticked { get; }

        bool ZoomIn();
        bool ZoomOut();
        bool ZoomInEnabled { get; }
        bool ZoomOutEnabled { get; }

        int CurrentZoomId { get; set; }

        void CopySettingsTo(ref IZoomInfo zoomInfo);
    }
}
