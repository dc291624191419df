using System.Windows;
using Microsoft.Web.WebView2.Core;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers;

namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs
{
    /// <summary>
    /// The account management site, logged in with the terminal's account. One window at a time:
    /// asking again brings the open one to the front. When the server demands a new password the
    /// window is modal, so nothing else goes on until it is closed.
    /// </summary>
    public class AccountManagementWizardDialog : ServiceWizardDialog
    {
        private static AccountManagementWizardDialog _instance;

        private readonly LoginInfo _loginInfo;
        private readonly string _domainName;

        private AccountManagementWizardDialog(LoginInfo loginInfo, string domainName)
            : base(LocalizeDictionary.GetLocalizedString("Strings", "accountManagement", null))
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

            _instance = new AccountManagementWizardDialog(loginInfo, domainName);
            _instance.Show();
        }

        public static void ShowWizardWhenUserMustChangePassword(LoginInfo loginInfo, string domainName)
        {
            _instance?.Close();
            _instance = new AccountManagementWizardDialog(loginInfo, domainName);
            _instance.ShowDialog();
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
            WebBrowserHelper.GetAccountManagemenLoginByPasswordRequestData(_loginInfo, _domainName, out var loginUrl, out var postData);
            NavigateWithLogin(core, loginUrl, postData, WebBrowserHelper.GetAccountManagementUrlString(_loginInfo, _domainName));
        }
    }
}
