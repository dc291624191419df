/*
 * Shows a yes/no prompt with the system exclamation icon. The caller reads the window's bool
 * DialogResult: true from TrueBtn, false from FalseBtn, and null if the window is closed
 * otherwise.
 */
using System.Windows;
using System.Drawing;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for UserMustChangePasswordDialog.xaml
    /// </summary>
    public partial class UserMustChangePasswordDialog : Window
    {
        public UserMustChangePasswordDialog()
        {
            InitializeComponent();
            dialogImage.Source = SystemIcons.Exclamation.GetImageSource();
        }

        private void TrueBtn_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void FalseBtn_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
