/*
 * Hosts the embedded browser in a fixed 1000×760 window and opens a subclass's page once the
 * browser core exists. OnLoaded sets up the core, records each navigation's outcome in State, and
 * closes the window on a fatal browser process failure or any setup exception. Only then does it
 * hand the core to the subclass's Navigate. Subclasses can use NavigateWithLogin to post a login
 * form instead of opening a plain address.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models;

namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs
{
    /// <summary>
    /// A window with the embedded browser that shows one of the broker's service sites
    /// (registration, account management, funding). The page is opened once the browser is
    /// ready; a browser that fails for good closes the window.
    /// </summary>
    public abstract class ServiceWizardDialog : Window
    {
        /// <summary>
        /// CoreWebView2 on this control is usable only after EnsureCoreWebView2Async in OnLoaded,
        /// so subclasses must do all browser work inside Navigate.
        /// </summary>
        protected readonly WebView2 WebView = new WebView2();

        protected ServiceWizardDialog(string title)
        {
            Title = title;
            Width = 1000;
            Height = 760;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = WebView;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Each completed navigation overwrites this, so it reflects only the latest one; a setup
        /// failure leaves UnknownProblem.
        /// </summary>
        public WebBrowserState State { get; private set; } = WebBrowserState.Loading;

        protected abstract void Navigate(CoreWebView2 core);

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Detaching first makes the setup run at most once, even if Loaded is raised again.
            Loaded -= OnLoaded;
            try
            {
                await WebView.EnsureCoreWebView2Async();
                var core = WebView.CoreWebView2;
                core.Settings.ConfigureWebView2();
                core.Profile.ConfigureProfile();
                // The handlers are attached before Navigate so the first navigation's result is
                // already recorded.
                core.NavigationCompleted += (s, args) => State = args.IsSuccess ? WebBrowserState.SuccessLoaded : ToState(args.WebErrorStatus);
                core.ProcessFailed += (s, args) =>
                {
                    // A failure that the extension does not report as fatal leaves the window
                    // open.
                    if (args.ProcessFailedKind.IsFatalProcessFailure())
                        Close();
                };
                Navigate(core);
            }
            catch (Exception ex)
            {
                // In an async void handler an uncaught exception would reach the dispatcher, so
                // every setup error ends here in a logged close.
                State = WebBrowserState.UnknownProblem;
                LoggerClass.Instance.ErrorFormat(LogSource.UI, "Error opening {0}: {1}", GetType().Name, ex);
                Close();
            }
        }

        /// <summary>
        /// Timeout, for example, gives ConnectionError. Every status not listed, including
        /// certificate errors missing from the list, gives UnknownProblem.
        /// </summary>
        private static WebBrowserState ToState(CoreWebView2WebErrorStatus status)
        {
            switch (status)
            {
                case CoreWebView2WebErrorStatus.CertificateCommonNameIsIncorrect:
                case CoreWebView2WebErrorStatus.CertificateExpired:
                case CoreWebView2WebErrorStatus.ClientCertificateContainsErrors:
                case CoreWebView2WebErrorStatus.CertificateRevoked:
                case CoreWebView2WebErrorStatus.CertificateIsInvalid:
                    return WebBrowserState.SslProblem;
                case CoreWebView2WebErrorStatus.CannotConnect:
                case CoreWebView2WebErrorStatus.ConnectionAborted:
                case CoreWebView2WebErrorStatus.ConnectionReset:
                case CoreWebView2WebErrorStatus.Disconnected:
                case CoreWebView2WebErrorStatus.HostNameNotResolved:
                case CoreWebView2WebErrorStatus.Timeout:
                    return WebBrowserState.ConnectionError;
                case CoreWebView2WebErrorStatus.ErrorHttpInvalidServerResponse:
                    return WebBrowserState.IncorrectUri;
                default:
                    return WebBrowserState.UnknownProblem;
            }
        }

        /// <summary>
        /// With the account's password at hand the site's login form is posted, so the page opens
        /// already logged in; otherwise the plain address is opened.
        /// </summary>
        protected static void NavigateWithLogin(CoreWebView2 core, string loginUrl, LoginByPasswordDto postData, string url)
        {
            if (postData == null)
            {
                core.Navigate(url);
                return;
            }

            // Every public property of the DTO becomes a field named after it, and null strings
            // are left out. Bools are never null, so they are always sent, lowercased:
            // EasyLogin=false and Lang "en" give "EasyLogin=false" and "Lang=en". Reflection does
            // not guarantee the field order.
            var form = string.Join("&", typeof(LoginByPasswordDto).GetProperties()
                .Select(p => new { p.Name, Value = p.GetValue(postData) })
                .Where(f => f.Value != null)
                .Select(f => $"{f.Name}={WebUtility.UrlEncode(f.Value is bool b ? (b ? "true" : "false") : f.Value.ToString())}"));
            // The body is the UTF-8 bytes of the form, and the header line declares it URL-encoded
            // to match what WebUtility.UrlEncode produced.
            var request = core.Environment.CreateWebResourceRequest(loginUrl, "POST", new MemoryStream(Encoding.UTF8.GetBytes(form)), "Content-Type: application/x-www-form-urlencoded");
            core.NavigateWithWebResourceRequest(request);
        }
    }
}
