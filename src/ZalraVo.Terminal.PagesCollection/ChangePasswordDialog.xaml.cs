/*
 * Lets the user replace a password: the caller passes the current value in, the dialog checks it
 * against the typed current password and the new entry against its confirmation, then stores the
 * new value and closes with a true DialogResult.
 */
using System.Windows;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class ChangePasswordDialog : Window
    {
        public ChangePasswordDialog(string password)
        {
            InitializeComponent();
            Password = password;
        }

        public string Password { get; set; }

        private void passwordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Save is enabled only while all three boxes hold at least one character, and this is
            // rechecked whenever a box wired to this handler changes.
            btnSave.IsEnabled = currentPasswordBox.Password.Length > 0 && newPasswordBox.Password.Length > 0 && confirmPasswordBox.Password.Length > 0;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (currentPasswordBox.Password != Password)
            {
                MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "incorrectPassword", null), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (newPasswordBox.Password != confirmPasswordBox.Password)
            {
                MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "incorrectConfirmPassword", null), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Password changes only after both checks pass, so a cancelled or failed attempt
            // leaves the caller's value unchanged.
            Password = newPasswordBox.Password;
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
