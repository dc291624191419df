using System.Windows;
using System.Windows.Media;

namespace ZalraVo.Terminal.WindowsManager.Extensions
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// PointToScreen gives device pixels; window Left and Top are in device-independent
        /// units, so the point is scaled back by the element's DPI.
        /// </summary>
        public static Point PointToScreenDPI(this FrameworkElement element, Point point)
        {
            var screenPoint = element.PointToScreen(point);
            var dpi = VisualTreeHelper.GetDpi(element);

            return new Point(screenPoint.X / dpi.DpiScaleX, screenPoint.Y / dpi.DpiScaleY);
        }
    }
}
