using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace ZalraVo.Terminal.Misc.ScreenShots
{
    /// <summary>
    /// Screenshots of a window as it shows on the screen, saved as an image file the user picks.
    /// </summary>
    public static class CaptureWindow
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out Rect rect);

        /// <summary>
        /// Copies the window's area from the screen. A maximized window reaches past the screen by
        /// its border, so it is cut to the working area of its screen.
        /// </summary>
        public static BitmapSource SaveToBitmapSource(IntPtr hwnd, bool maximized)
        {
            GetWindowRect(hwnd, out var rect);
            var bounds = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            if (maximized)
                bounds.Intersect(System.Windows.Forms.Screen.FromHandle(hwnd).WorkingArea);

            using (var bitmap = new Bitmap(Math.Max(bounds.Width, 1), Math.Max(bounds.Height, 1)))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.CopyFromScreen(bounds.Left, bounds.Top, 0, 0, bitmap.Size);

                return BitmapTools.BitmapTools.GetBitmapSourceFromHBitmap(bitmap);
            }
        }

        /// <summary>
        /// Offers fileName in a save dialog for PNG, JPEG or BMP images. Returns the chosen path,
        /// or null when the user cancels.
        /// </summary>
        public static string SelectFileName(string fileName)
        {
            var dialog = new SaveFileDialog
            {
                FileName = fileName,
                DefaultExt = "png",
                AddExtension = true,
                OverwritePrompt = true,
                Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|BMP (*.bmp)|*.bmp"
            };

            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        /// <summary>
        /// The encoder follows the file's extension; anything but .jpg, .jpeg or .bmp is PNG.
        /// </summary>
        public static void SaveBmpSrcToFile(BitmapSource bitmapSource, string fileName)
        {
            BitmapEncoder encoder;
            switch (Path.GetExtension(fileName)?.ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                default:
                    encoder = new PngBitmapEncoder();
                    break;
            }

            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            using (var stream = File.Create(fileName))
                encoder.Save(stream);
        }
    }
}
