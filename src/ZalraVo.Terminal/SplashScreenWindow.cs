/*
 * Builds a borderless start-up window that stays on top, stays out of the taskbar, centres itself
 * and sizes to whatever it shows. The content is chosen once, in the constructor, by whether the
 * splash file exists. LoadComplete is the only way the window closes, and it marshals Close onto
 * the window's own thread.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.PagesCollection.SplashScreen;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal
{
    /// <summary>
    /// The start-up splash: the SplashScreen.png of the config folder, or the application title
    /// when there is none. LoadComplete closes it from any thread.
    /// </summary>
    public class SplashScreenWindow : Window, ISplashScreen
    {
        public SplashScreenWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            Topmost = true;
            SizeToContent = SizeToContent.WidthAndHeight;

            // File.Exists gives false for a missing file and also for a null path, so either case
            // falls back to the title text.
            if (File.Exists(Config.SplashScreenFilePath))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole file during EndInit, so the image file is not kept open
                // while the splash is shown.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(Config.SplashScreenFilePath, UriKind.Absolute);
                image.EndInit();
                Content = new Image { Source = image, Stretch = Stretch.None };
            }
            else
            {
                Content = new TextBlock
                {
                    Text = Config.ApplicationTitle ?? "ZalraVo Terminal",
                    FontSize = 24,
                    Margin = new Thickness(60, 40, 60, 40),
                };
            }
        }

        public void LoadComplete()
        {
            // BeginInvoke queues Close on the window's dispatcher and returns at once; calling
            // Close directly from another thread would throw.
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }
}
