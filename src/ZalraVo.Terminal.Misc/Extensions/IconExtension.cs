/*
 * Converts a GDI+ Icon into a WPF ImageSource at the icon's full size through its native handle.
 * Any exception gives null.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class IconExtension
    {
        public static ImageSource GetImageSource(this Icon icon)
        {
            ImageSource img = null;
            try
            {
                img = Imaging.CreateBitmapSourceFromHIcon(icon.Handle,
                      new Int32Rect(0, 0, icon.Width, icon.Height),
                      System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            catch (System.Exception)
            {
            }
            return img;
        }
    }
}
