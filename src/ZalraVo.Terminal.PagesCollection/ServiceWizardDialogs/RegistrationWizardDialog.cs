using Microsoft.Web.WebView2.Core;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers;

namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs
{
    /// <summary>
    /// Opening a demo or live account on the registration site. The page reports the new account
    /// through RegistrationWizardHelper, which sends it on for login; the window then closes.
    /// </summary>
    public class RegistrationWizardDialog : ServiceWizardDialog
    {
        private readonly string _domainName;
        private readonly string _server;
        private readonly bool _isLive;
        private readonly RegistrationWizardHelper _helper = new RegistrationWizardHelper();

        public RegistrationWizardDialog(string domainName, string server, bool isLive)
            : base(LocalizeDictionary.GetLocalizedString("Strings", isLive ? "openLiveAccount" : "openDemoAccount", null))
        {
            _domainName = domainName;
            _server = server;
            _isLive = isLive;
            _helper.RegistrationCompleted += () => Dispatcher.BeginInvoke(new System.Action(Close));
        }

        protected override void Navigate(CoreWebView2 core)
        {
            core.AddHostObjectToScript("registrationWizardHelper", _helper);
            core.Navigate(WebBrowserHelper.GetAccountRegistrationUrlString(_server, _domainName, _isLive));
        }
    }
}
