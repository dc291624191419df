/*
 * Startup dialog whose buttons store one of three welcome actions in SelectedAction and close the
 * window; the help button opens help without closing it.
 */
using System.Windows;
using ZalraVo.Terminal.Misc.Helpers;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class WelcomeScreenDialog : Window
    {
        /// <summary>
        /// Nullable: stays null when the window is closed without choosing an action, e.g. via the
        /// title bar.
        /// </summary>
        public WelcomeScreen.WelcomeScreenActions? SelectedAction { get; private set; }

        public WelcomeScreenDialog()
        {
            InitializeComponent();
        }

        #region Event handlers

        private void Login_OnClick(object sender, RoutedEventArgs e)
        {
            SelectedAction = WelcomeScreen.WelcomeScreenActions.OpenLogin;
            Close();
        }

        private void OpenDemoAccount_OnClick(object sender, RoutedEventArgs e)
        {
            SelectedAction = WelcomeScreen.WelcomeScreenActions.OpenDemoAccount;
            Close();
        }

        private void OpenLiveAccount_OnClick(object sender, RoutedEventArgs e)
        {
            SelectedAction = WelcomeScreen.WelcomeScreenActions.OpenLiveAccount;
            Close();
        }
        /// <summary>
        /// Only this handler leaves the dialog open, so the user can still pick an action after
        /// reading help.
        /// </summary>
        private void GetHelp_OnClick(object sender, RoutedEventArgs e)
        {
            Help.OpenHelpForKeyword("openATradingAccount"); 
        }

        #endregion
    }
}
