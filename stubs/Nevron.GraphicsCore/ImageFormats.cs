// Stand-in for Nevron Chart, which no registry serves: the image formats a chart is saved in.
using System.Drawing.Imaging;

namespace Nevron.GraphicsCore
{
    public interface INImageFormat
    {
        ImageFormat ImageFormat { get; }
    }

    public class NPngImageFormat : INImageFormat
    {
        public ImageFormat ImageFormat => ImageFormat.Png;
    }

    public class NGifImageFormat : INImageFormat
    {
        public ImageFormat ImageFormat => ImageFormat.Gif;
    }

    public class NBitmapImageFormat : INImageFormat
    {
        public ImageFormat ImageFormat => ImageFormat.Bmp;
    }
}
