using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class BitmapExtension
    {
        /// <summary>
        /// Reads the whole file at once, so the file stays free to be replaced, and freezes the
        /// image, so loader threads can hand it to the UI.
        /// </summary>
        public static BitmapSource LoadBitmap(string path)
        {
            var bitmap = new BitmapImage();
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            {
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }
            bitmap.Freeze();
            return bitmap;
        }
    }
}
