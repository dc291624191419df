using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;
using Configs = ZalraVo.Terminal.Settings.Configs;
using System.IO;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Update;
using System.Windows.Documents;
using System.Windows.Input;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class AboutDialog : Window
    {
        AboutViewModel _vieMdl;
        
        /// <summary>
        /// The tradeServer argument can be null; AboutViewModel then reports broker information as
        /// disabled and falls back to configured ports.
        /// </summary>
        public AboutDialog(TradeServerInfo tradeServer)
        {
            // The view model is created before InitializeComponent, so it already exists when the
            // DataContext is set just after the markup loads.
            _vieMdl = new AboutViewModel(tradeServer);
            
            InitializeComponent();
            DataContext = _vieMdl;
        }

        /// <summary>
        /// Puts the hyperlink's foreground back to blue when the pointer leaves; any sender that is
        /// not a Hyperlink is ignored.
        /// </summary>
        static void inItem_MouseLeave(object sender, MouseEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null)
                link.Foreground = Brushes.Blue;
        }

        /// <summary>
        /// Turns the hyperlink's foreground red while the pointer is over it, as the pair to the
        /// blue reset on leave.
        /// </summary>
        static void inItem_MouseEnter(object sender, MouseEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null)
                link.Foreground = Brushes.Red;
        }

        /// <summary>
        /// Opens the link's absolute URI with the shell's default handler; links with no
        /// NavigateUri do nothing.
        /// </summary>
        static void inItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var link = sender as Hyperlink;
            if (link != null && link.NavigateUri != null)
            {
                try
                {
                    // UseShellExecute = true lets the operating system choose the program from the
                    // URI scheme, such as a browser or a mail client, instead of treating the URI
                    // as an executable.
                    ProcessStartInfo psi = new ProcessStartInfo(link.NavigateUri.AbsoluteUri) { UseShellExecute = true };
                    Process.Start(psi);
                }
                catch
                {
                    
                }
            }
            // The click is marked handled even when no URI was opened or the start failed, so it
            // does not bubble further.
            e.Handled = true;
        }

        /// <summary>
        /// Opens the URI carried by the RequestNavigate event; a failed process start is swallowed
        /// and the event is still marked handled.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri != null)
            {
                try
                {
                    ProcessStartInfo psi = new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true };
                    Process.Start(psi);
                }
                catch
                {}
            }
            e.Handled = true;
        }

        /// <summary>
        /// Takes the URI from the sending Hyperlink rather than from the event args and uses its
        /// ToString form, which is the unescaped text, rather than AbsoluteUri.
        /// </summary>
        private void Emaillink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            string uri = ((Hyperlink)sender).NavigateUri.ToString();
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(uri) { UseShellExecute = true };
                Process.Start(psi);
                
            }
            catch
            {}
            e.Handled = true;
        }
    }

    /// <summary>
    /// Each value shown in the About window comes from application configuration, localized
    /// strings, file version metadata or the TradeServerInfo given at construction.
    /// </summary>
    public class AboutViewModel
    {
        private System.Windows.Media.ImageSource _aboutBanner;

        public System.Windows.Media.ImageSource AboutBanner
        {
            get
            {
                try
                {
                    // The banner loads once and is then reused. While the configured file is
                    // missing the field stays null, so later gets check the disk again.
                    if (_aboutBanner == null)
                    {
                        var bannelFilePath = Configs.Config.AboutBannerFilePath;
                        if (File.Exists(bannelFilePath))
                        {
                            _aboutBanner = new System.Windows.Media.Imaging.BitmapImage(new Uri(bannelFilePath));
                        }
                    }
                    return _aboutBanner;
                }
                catch (System.Exception)
                {
                    // Any failure to read the path or decode the image yields null, and the field
                    // stays unset for the next attempt.
                    return null;
                }
            }
        }

        public string AppName
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "appTitle");
            }
        }

        public string AppVersion
        {
            get
            {
                return Configs.AppInfo.AppVersion;
            }
        }

        private string _fdkVersion;

        public string FDKVersion
        {
            get
            {
                // The adapter's version is cached per instance. An empty result is not cached, so
                // the next get asks the adapter again.
                if (string.IsNullOrEmpty(_fdkVersion))
                {
                    _fdkVersion = BusinessAdapter.FdkLibraryAdapter.Version;
                    if (!string.IsNullOrEmpty(_fdkVersion))
                    {
                        // Cuts the text at the first " Build", so "2.5.1 Build 77" becomes
                        // "2.5.1"; text without that marker is kept whole.
                        int index = _fdkVersion.IndexOf(" Build");
                        if (index >= 0)
                            _fdkVersion = _fdkVersion.Substring(0, index);
                    }
                }
                // The version is placed into a localized format string. A null version gives an
                // empty placeholder rather than an exception.
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrFdkVersion"), _fdkVersion);
            }
        }

        /// <summary>
        /// The cache is static, so every AboutViewModel instance shares the first successfully read
        /// value.
        /// </summary>
        private static string _updateAgentVersion;
        public static string UpdateAgentVersion
        {
            get
            {
                // A failed read leaves the field null and is retried on the next get. Until a read
                // succeeds, the formatted text carries an empty version.
                if (string.IsNullOrEmpty(_updateAgentVersion))
                {
                    try
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Configs.Config.UpdateAgentFilePath);
                        _updateAgentVersion = fvi.ProductVersion;
                    }
                    catch
                    {
                    }
                }
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrUpdateAgentVersion"), _updateAgentVersion);
            }
        }

        /// <summary>
        /// Used in place of the file's product version when that version is one of the two generic
        /// values checked below.
        /// </summary>
        private const string AlgoLibsVersionFallback = "1.23.3848.0";
        private static string _algoLibsVersion;
        public static string AlgoLibsVersion
        {
            get
            {
                if (string.IsNullOrEmpty(_algoLibsVersion))
                {
                    try
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Configs.Config.IndicatorsFile);
                        _algoLibsVersion = fvi.ProductVersion;
                        if (_algoLibsVersion == "1.0.0" || _algoLibsVersion == "1.0.0.0")
                            _algoLibsVersion = AlgoLibsVersionFallback;
                    }
                    catch
                    {
                    }

                }
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoLibsVersion"), _algoLibsVersion);
            }
        }

        private static string _algoApiVersion;
        public static string AlgoApiVersion
        {
            get
            {
                if (string.IsNullOrEmpty(_algoApiVersion))
                {
                    try
                    {
                        var info = FileVersionInfo.GetVersionInfo(Configs.Config.AlgoApiFile);
                        _algoApiVersion = $"{info.FileMajorPart}.{info.FileMinorPart}.{info.FileBuildPart}";
                    }
                    catch
                    {
                    }
                }
                return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAlgoApiVersion"), _algoApiVersion);
            }
        }

        public string DateVersion
        {
            get
            {
                try
                {
                    // Formats the build date as an abbreviated month name, the day without a
                    // leading zero and the four-digit year.
                    DateTime date = UpdateHelper.BuildDate;
                    return date.ToString("MMM d yyyy");
                }
                catch
                {
                    // If reading the build date throws, this fixed text is shown instead.
                    return "12 November 2012";
                }
            }
        }

        public string WebLinkText
        {
            get
            {
                return Configs.AppInfoLoader.Instance.WebLinkText;
            }
        }
        
        public string WebLinkStr
        {
            get
            {
                return Configs.AppInfoLoader.Instance.WebLink;
            }
        }

        /// <summary>
        /// Prepended to site addresses that have no scheme of their own; MailToPrefix plays the
        /// same role for bare e-mail addresses.
        /// </summary>
        const string HttpsPrefix = @"https://";
        const string MailToPrefix = @"mailto:";
        public Uri WebLink
        {
            get
            {
                try
                {
                    // The configured link must already be absolute. A null, relative or malformed
                    // value throws and yields null here, with no https prefix added.
                    return new Uri(WebLinkStr, UriKind.Absolute);
                }
                catch
                {
                    return null;
                }
            }
        }

        public string SupportText
        {
            get
            {
                return Configs.AppInfoLoader.Instance.SupportMailText;
            }
        }
        
        public string SupportMailStr
        {
            get
            {
                return Configs.AppInfoLoader.Instance.SupportMail;
            }
        }
        
        public Uri SupportMail
        {
            get
            {
                try
                {
                    // As with WebLink, the configured support address must already be an absolute
                    // URI, such as one starting with mailto:, or null is returned.
                    return new Uri(SupportMailStr, UriKind.Absolute);
                }
                catch
                {
                    return null;
                }
            }
        }

        public string CompanyName
        {
            get
            {
                return Configs.AppInfoLoader.Instance.CompanyName;
            }
        }
        
        public string CompanyAddress
        {
            get
            {
                return Configs.AppInfoLoader.Instance.CompanyAddress;
            }
        }

        public string CompanyPhone1
        {
            get
            {
                return Configs.AppInfoLoader.Instance.CompanyPhone1;
            }
        }
        
        public string CompanyPhone2
        {
            get
            {
                return Configs.AppInfoLoader.Instance.CompanyPhone2;
            }
        }
        
        public string CompanyPhone3
        {
            get
            {
                return Configs.AppInfoLoader.Instance.CompanyPhone3;
            }
        }
        
        public string CompanyPhone4
        {
            get
            {
                return Configs.AppInfoLoader.Instance.CompanyPhone4;
            }
        }
        

        public string CopyrightNotice
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "fxCopyRightNotice");
            }
        }
        
        public string CopyrightNotice2
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "fxCopyRightNotice2");
            }
        }

        public string CopyrightText
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "fxCopyRightText");
            }
        }

        public string CopyrightLinkStr
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "fxCopyRightLink");
            }
        }

        public Uri CopyrightLink
        {
            get
            {
                // Unlike WebLink and SupportMail, this getter has no try block, so it relies on
                // the localized link text being an absolute URI.
                return new Uri(CopyrightLinkStr, UriKind.Absolute);
            }
        }

        public string LicenseAgreementText
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "fxLicenseAgreementText");
            }
        }

        public string LicenseAgreementLinkStr
        {
            get
            {
                return LocalizeDictionary.GetLocalizedString("Strings", "fxLicenseAgreementLink");
            }
        }

        public Uri LicenseAgreementLink
        {
            get
            {
                return new Uri(LicenseAgreementLinkStr, UriKind.Absolute);
            }
        }


        private readonly TradeServerInfo _tradeServer;

        private static Uri GetWebSiteUriByString(string address)
        {
            if (string.IsNullOrEmpty(address))
                return null;

            try
            {
                Uri link = null;
                if (Uri.TryCreate(address, UriKind.Absolute, out link))
                    return link;

                return new Uri(HttpsPrefix + address, UriKind.Absolute);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Prefixes mailto: to the e-mail text, so callers pass a bare address, not one that
        /// already has the scheme. Empty input or an invalid result gives null.
        /// </summary>
        private static Uri GetMailToUriByString(string email)
        {
            if (string.IsNullOrEmpty(email))
                return null;

            try
            {
                return new Uri(MailToPrefix + email, UriKind.Absolute);
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// True whenever a TradeServerInfo was supplied. The parameterless constructor passes an
        /// empty TradeServerInfo, so it is true there as well.
        /// </summary>
        public bool IsBrokerInfoEnabled => _tradeServer != null;


        /// <summary>
        /// Each server property passes the matching TradeServerInfo value through and gives null
        /// when no server was supplied.
        /// </summary>
        public string ServerCompanyName => _tradeServer?.CompanyName;

        public string ServerCompanyFullName => _tradeServer?.CompanyFullName;

        public string ServerCompanyDescription => _tradeServer?.CompanyDescription;

        public string ServerCompanyAddress => _tradeServer?.CompanyAddress;

        public string ServerCompanyEmail => _tradeServer?.CompanyEmail;

        public Uri ServerCompanyEmailLink => GetMailToUriByString(ServerCompanyEmail);

        public string ServerCompanyPhone => _tradeServer?.CompanyPhone;

        public string ServerCompanyWebSite => _tradeServer?.CompanyWebSite;

        public Uri ServerCompanyWebSiteLink => GetWebSiteUriByString(ServerCompanyWebSite);


        public string ServerName => _tradeServer?.ServerName;

        public string ServerFullName => _tradeServer?.ServerFullName;

        public string ServerDescription => _tradeServer?.ServerDescription;

        public string ServerAddress => _tradeServer?.ServerAddress;

        public Uri ServerAddressLink => GetWebSiteUriByString(ServerAddress);


        /// <summary>
        /// The port comes from the trade server when it has one. If there is no server, or the
        /// server's port is null, the configured secure feed port is used, so this text is never
        /// null. The five port properties below work the same way with their own configured
        /// defaults.
        /// </summary>
        public string ServerFixFeedSslPort => (_tradeServer?.ServerFixFeedSslPort ?? Configs.PortsSettingsLoader.Instance.SecureFeedPort).ToString();

        public string ServerFixTradeSslPort => (_tradeServer?.ServerFixTradeSslPort ?? Configs.PortsSettingsLoader.Instance.SecureTradePort).ToString();

        public string ServerSfxQuoteFeedPort => (_tradeServer?.ServerSfxQuoteFeedPort ?? Configs.PortsSettingsLoader.Instance.SecureQuoteFeedPort).ToString();

        public string ServerSfxQuoteStorePort => (_tradeServer?.ServerSfxQuoteStorePort ?? Configs.PortsSettingsLoader.Instance.SecureQuoteStorePort).ToString();

        public string ServerSfxOrderEntryPort => (_tradeServer?.ServerSfxOrderEntryPort ?? Configs.PortsSettingsLoader.Instance.SecureOrderEntryPort).ToString();

        public string ServerSfxTradeCapturePort => (_tradeServer?.ServerSfxTradeCapturePort ?? Configs.PortsSettingsLoader.Instance.SecureTradeCapturePort).ToString();

        public string ServerRestAddress => _tradeServer?.ServerRestAddress;

        public Uri ServerRestAddressLink => GetWebSiteUriByString(ServerRestAddress);

        /// <summary>
        /// The REST and WebSocket ports have no configured default. They are null when the server
        /// or its port is missing.
        /// </summary>
        public string ServerRestPort => _tradeServer?.ServerRestPort?.ToString();

        public string ServerWebSocketAddress => _tradeServer?.ServerWebSocketAddress;

        public Uri ServerWebSocketAddressLink => GetWebSiteUriByString(ServerWebSocketAddress);

        public string ServerWebSocketFeedPort => _tradeServer?.ServerWebSocketFeedPort?.ToString();

        public string ServerWebSocketTradePort => _tradeServer?.ServerWebSocketTradePort?.ToString();


        public string WebTerminalAddress => _tradeServer?.WebTerminalAddress;

        public Uri WebTerminalAddressLink => GetWebSiteUriByString(WebTerminalAddress);

        public string WebCabinetAddress => _tradeServer?.WebCabinetAddress;

        public Uri WebCabinetAddressLink => GetWebSiteUriByString(WebCabinetAddress);

        public string SupportCrmAddress => _tradeServer?.SupportCrmAddress;

        public Uri SupportCrmAddressLink => GetWebSiteUriByString(SupportCrmAddress);

        public string MobileHubApiAddress => _tradeServer?.MobileHubApiAddress;

        public Uri MobileHubApiAddressLink => GetWebSiteUriByString(MobileHubApiAddress);


        /// <summary>
        /// The given server info is kept for the lifetime of the view model. All broker and server
        /// properties read it on demand.
        /// </summary>
        public AboutViewModel(TradeServerInfo tradeServer)
        {
            _tradeServer = tradeServer;
        }

        /// <summary>
        /// The parameterless form, usable by designers or XAML, supplies an empty TradeServerInfo
        /// instead of null.
        /// </summary>
        public AboutViewModel():this(new TradeServerInfo())
        {

        }
    }
}
