/*
 * Builds the URLs and login form data used to open the account registration, account management
 * and account funding web pages, and provides helpers to set up and check an embedded WebView2
 * browser. Every URL carries the app id for the given domain, the UI culture's two-letter language
 * code and a dark or light theme flag, and adds server and login when they are known. The two
 * LoginByPassword methods return a fixed login endpoint plus a post payload that is null unless a
 * password is stored. The extension methods configure WebView2 settings and profile, classify
 * process failures and clear cookies, and IsWebView2Available checks whether the runtime is
 * installed.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers
{
    public static class WebBrowserHelper
    {
        /// <summary>
        /// The base address is the live or the demo registration service, and appId is the first
        /// query parameter, so every later parameter starts with '&amp;'. For example, isLive
        /// false, culture en, dark theme and no server give
        /// base/?appId=X&amp;lang=en&amp;theme=dark&amp;type=demo.
        /// </summary>
        public static string GetAccountRegistrationUrlString(string server, string domainName, bool isLive)
        {
            StringBuilder urlString = new StringBuilder(
                (isLive
                    ? AppInfoLoader.Instance.LiveRegistrationServiceAddress
                    : AppInfoLoader.Instance.RegistrationServiceAddress) + $"/?appId={GetAppId(domainName)}");

            urlString.Append($"&lang={LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName}");
            // Only a theme named exactly "dark" is sent as dark; any other name is sent as light.
            urlString.Append($"&theme={(Config.Instance.ThemeConfig.CurrentTheme.ThemeName == "dark" ? "dark" : "light")}");
            urlString.Append($"&type={(isLive ? "live" : "demo")}");

            // A null or empty server leaves the parameter out entirely.
            if (!string.IsNullOrEmpty(server))
            {
                urlString.Append($"&server={server}");
            }

            return urlString.ToString();
        }

        /// <summary>
        /// The query begins with ?accountManagement=true directly after the base address, with no
        /// '/' in between, unlike the registration URL.
        /// </summary>
        public static string GetAccountManagementUrlString(LoginInfo loginInfo, string domainName)
        {
            StringBuilder urlString = new StringBuilder(AppInfoLoader.Instance.AccountManagementServiceAddress + $"?accountManagement=true");
            urlString.Append($"&appId={GetAppId(domainName)}");
            urlString.Append($"&lang={LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName}");
            urlString.Append($"&theme={(Config.Instance.ThemeConfig.CurrentTheme.ThemeName == "dark" ? "dark" : "light")}");

            if (loginInfo != null)
            {
                // If Server is null, the address interpolates as an empty string, so &server= is
                // still present with no value.
                urlString.Append($"&server={loginInfo.Server?.Address}&login={loginInfo.Login}");
            }

            return urlString.ToString();
        }

        /// <summary>
        /// The payload is built only when loginInfo exists and yields a non-empty password;
        /// otherwise postData is null. loginUrl is always the service's login path, whatever
        /// happens to the payload.
        /// </summary>
        internal static void GetAccountManagemenLoginByPasswordRequestData(LoginInfo loginInfo, string domainName, out string loginUrl, out LoginByPasswordDto postData)
        {
            // GetPassword is called once, and its result is used both for the emptiness check and
            // for the payload.
            string password = loginInfo?.GetPassword();

            if (loginInfo != null && !string.IsNullOrEmpty(password))
            {
                // ReturnUrl points at the management service's personal page, and the theme rule
                // is the same as in the URL builders.
                postData = new LoginByPasswordDto
                {
                    AccountManagement = true,
                    EasyLogin = true,
                    ServerName = loginInfo.Server?.Address,
                    AccountLogin = loginInfo.Login,
                    Password = password,
                    AppId = GetAppId(domainName),
                    Lang = LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName,
                    Theme = Config.Instance.ThemeConfig.CurrentTheme.ThemeName == "dark" ? "dark" : "light",
                    ReturnUrl = UrlExtensions.CombineUrl(AppInfoLoader.Instance.AccountManagementServiceAddress, "personal")
                };
            }
            else
            {
                postData = null;
            }

            loginUrl = UrlExtensions.CombineUrl(
                AppInfoLoader.Instance.AccountManagementServiceAddress, "login");
        }

        /// <summary>
        /// This has the same shape as the management URL but is flagged with accountFunding=true; a
        /// null loginInfo leaves out server and login.
        /// </summary>
        public static string GetAccountFundingUrlString(LoginInfo loginInfo, string domainName)
        {
            StringBuilder urlString = new StringBuilder(AppInfoLoader.Instance.AccountManagementServiceAddress + $"?accountFunding=true");
            urlString.Append($"&appId={GetAppId(domainName)}");
            urlString.Append($"&lang={LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName}");
            urlString.Append($"&theme={(Config.Instance.ThemeConfig.CurrentTheme.ThemeName == "dark" ? "dark" : "light")}");

            if (loginInfo != null)
            {
                urlString.Append($"&server={loginInfo.Server?.Address}&login={loginInfo.Login}");
            }

            return urlString.ToString();
        }

        /// <summary>
        /// This mirrors the management variant, except that the payload sets AccountFunding instead
        /// of AccountManagement; both variants post to the same login path and return to the same
        /// personal page.
        /// </summary>
        internal static void GetAccountFundingLoginByPasswordRequestData(LoginInfo loginInfo, string domainName, out string loginUrl, out LoginByPasswordDto postData)
        {
            string password = loginInfo?.GetPassword();

            if (loginInfo != null && !string.IsNullOrEmpty(password))
            {
                postData = new LoginByPasswordDto
                {
                    AccountFunding = true,
                    EasyLogin = true,
                    ServerName = loginInfo.Server?.Address,
                    AccountLogin = loginInfo.Login,
                    Password = password,
                    AppId = GetAppId(domainName),
                    Lang = LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName,
                    Theme = Config.Instance.ThemeConfig.CurrentTheme.ThemeName == "dark" ? "dark" : "light",
                    ReturnUrl = UrlExtensions.CombineUrl(AppInfoLoader.Instance.AccountManagementServiceAddress, "personal")
                };
            }
            else
            {
                postData = null;
            }

            loginUrl = UrlExtensions.CombineUrl(
                AppInfoLoader.Instance.AccountManagementServiceAddress, "login");
        }

        /// <summary>
        /// Every URL and payload builder gets its app id here, mapping domainName through the
        /// loaded app info.
        /// </summary>
        private static string GetAppId(string domainName)
        {
            return AppInfoLoader.Instance.GetAppId(domainName);
        }

        /// <summary>
        /// Host objects and web messages are what let page script reach exposed .NET objects and
        /// post messages to the app; the built-in error page and general autofill are switched off.
        /// </summary>
        internal static void ConfigureWebView2(this CoreWebView2Settings settings)
        {
            settings.AreHostObjectsAllowed = true;
            settings.AreDefaultContextMenusEnabled = true;
            settings.IsWebMessageEnabled = true;
            settings.IsScriptEnabled = true;
            settings.IsBuiltInErrorPageEnabled = false;
            settings.IsGeneralAutofillEnabled = false;
        }

        internal static void ConfigureProfile(this CoreWebView2Profile profile)
        {
            // Only the theme named "generic" gives a light page scheme; every other theme name
            // gives dark. This check uses CurrentThemeName, while the URL builders use ThemeName.
            profile.PreferredColorScheme = Config.Instance.ThemeConfig.CurrentThemeName == "generic"
                ? CoreWebView2PreferredColorScheme.Light
                : CoreWebView2PreferredColorScheme.Dark;
        }

        internal static bool IsFatalProcessFailure(this CoreWebView2ProcessFailedKind failedKind)
        {
            // Exits of the browser, renderer, frame renderer or an unknown process, and an
            // unresponsive renderer, count as fatal; exits of utility, sandbox helper, GPU and
            // plugin processes do not. Any other kind defaults to fatal.
            switch (failedKind)
            {
                case CoreWebView2ProcessFailedKind.BrowserProcessExited:
                case CoreWebView2ProcessFailedKind.RenderProcessExited:
                case CoreWebView2ProcessFailedKind.RenderProcessUnresponsive:
                case CoreWebView2ProcessFailedKind.FrameRenderProcessExited:
                case CoreWebView2ProcessFailedKind.UnknownProcessExited:
                    return true;
                case CoreWebView2ProcessFailedKind.UtilityProcessExited:
                case CoreWebView2ProcessFailedKind.SandboxHelperProcessExited:
                case CoreWebView2ProcessFailedKind.GpuProcessExited:
                case CoreWebView2ProcessFailedKind.PpapiPluginProcessExited:
                case CoreWebView2ProcessFailedKind.PpapiBrokerProcessExited:
                    return false;
                default:
                    return true;
            }
        }

        internal static void ClearAllCookies(this WebView2 webView)
        {
            // Errors are only logged at debug level, so clearing cookies never throws to the
            // caller. A null webView, CoreWebView2 or profile makes the call a no-op.
            try
            {
                var profile = webView?.CoreWebView2?.Profile;
                if (profile != null)
                {
                    profile.CookieManager.DeleteAllCookies();
                }
            }
            catch (Exception exc)
            {
                LoggerClass.Instance.DebugFormat(LogSource.AppCore, "Error clearing cookies: {0}", exc);
            }
        }

        public static bool IsWebView2Available()
        {
            try
            {
                // When no runtime is installed this call throws, and the catch turns that into
                // false; an empty version string also counts as unavailable.
                var runtimeVersion = CoreWebView2Environment.GetAvailableBrowserVersionString();

                LoggerClass.Instance.DebugFormat(LogSource.AppCore, "Available WebView2 browser version: {0}", runtimeVersion);
                return !string.IsNullOrEmpty(runtimeVersion);
            }
            catch
            {
                LoggerClass.Instance.DebugFormat(LogSource.AppCore, "WebView2 runtime wasn't found.");
                return false;
            }
        }
    }
}
