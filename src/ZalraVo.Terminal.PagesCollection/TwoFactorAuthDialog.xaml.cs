/*
 * Collects a second-factor code in a modal window. The caller sets Login to put the account name
 * into the window title, shows the dialog, and reads Code once it returns true from OK; Cancel
 * returns false.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for TwoFactorAuthDialog.xaml
    /// </summary>
    public partial class TwoFactorAuthDialog : Window
    {
        public TwoFactorAuthDialog()
        {
            InitializeComponent();
            // The text box gets focus as soon as the dialog is built, so the user can type the
            // code without clicking into it first.
            textBox.Focus();
        }

        public string Login
        {
            // Write-only. The login is placed into the localized "fmtStrLogin" format string, and
            // the result becomes the window title.
            set { Title = string.Format(WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fmtStrLogin"), value); }
        }
        public string Code => textBox.Text;

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
