using System.Windows;
using Microsoft.Web.WebView2.Core;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers;

namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs
{
    /// <summary>
    /// The funding pages of the account management site, logged in with the terminal's account.
    /// One window at a time: asking again brings the open one to the front.
    /// </summary>
    public class AccountFundingWizardDialog : ServiceWizardDialog
    {
        private static AccountFundingWizardDialog _instance;

        private readonly LoginInfo _loginInfo;
        private readonly string _domainName;

        private AccountFundingWizardDialog(LoginInfo loginInfo, string domainName)
            : base(LocalizeDictionary.GetLocalizedString("Strings", "accountFunding", null))
        {
            _loginInfo = loginInfo;
            _domainName = domainName;
            Owner = Application.Current?.MainWindow;
            Closed += (s, e) =>
            {
                if (_instance == this)
                    _instance = null;
            };
        }

        public static void ShowWizard(LoginInfo loginInfo, string domainName)
        {
            if (_instance != null)
            {
                _instance.Activate();
                return;
            }

            _instance = new AccountFundingWizardDialog(loginInfo, domainName);
            _instance.Show();
        }

        /// <summary>
        /// The site's session ends with the terminal: cookies go and the window closes.
        /// </summary>
        public static void OnAppClosing()
        {
            _instance?.WebView.ClearAllCookies();
            _instance?.Close();
        }

        protected override void Navigate(CoreWebView2 core)
        {
            WebBrowserHelper.GetAccountFundingLoginByPasswordRequestData(_loginInfo, _domainName, out var loginUrl, out var postData);
            NavigateWithLogin(core, loginUrl, postData, WebBrowserHelper.GetAccountFundingUrlString(_loginInfo, _domainName));
        }
    }
}
