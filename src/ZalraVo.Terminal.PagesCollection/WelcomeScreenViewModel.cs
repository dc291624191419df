/*
 * Supplies the welcome screen with a banner image, version and build-date text, and flags for the
 * demo and live registration services. Each getter swallows its own errors and returns a fallback,
 * so binding never throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Common.Update;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection
{
    public class WelcomeScreenViewModel
    {
        private ImageSource _welcomeBanner;

        public WelcomeScreenViewModel()
        {
        }
         

        public ImageSource WelcomeBanner
        {
            get
            {
                try
                {
                    // A loaded banner is cached. While the logo file is missing the field stays
                    // null, so every read checks for the file again.
                    if (_welcomeBanner == null)
                    {
                        var bannerPath = Config.LogoFilePath;

                        if (File.Exists(bannerPath)) _welcomeBanner = new BitmapImage(new Uri(bannerPath));
                    }

                    return _welcomeBanner;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public string AppVersion
        {
            get
            {
                try
                {
                    var assembly = Assembly.GetEntryAssembly();
                    return $"Version: {assembly.GetName().Version.Major}.{assembly.GetName().Version.Minor}";
                }
                catch
                {
                    return "Version: 0.0";
                }
            }
        }

        public string DateVersion
        {
            get
            {
                try
                {
                    var date = UpdateHelper.BuildDate;

                    // Format: abbreviated month name, day without a leading zero, four-digit year.
                    return date.ToString("MMM d yyyy");
                }
                catch
                {
                    return "12 November 2012";
                }
            }
        }

        /// <summary>
        /// True when the configured registration address is neither null nor empty. The live flag
        /// below applies the same test to its own address.
        /// </summary>
        public bool IsDemoRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.RegistrationServiceAddress);

        public bool IsLiveRegistraionServiceAvailable => !string.IsNullOrEmpty(AppInfoLoader.Instance.LiveRegistrationServiceAddress);

    }
}
