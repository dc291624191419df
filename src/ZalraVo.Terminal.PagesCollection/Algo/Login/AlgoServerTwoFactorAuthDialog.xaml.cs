/*
 * Window that asks for a two-factor code for a given server and login, using itself as its binding
 * source. The header and message fill localized format strings with the server and login passed to
 * the constructor. OK and Cancel set DialogResult to true or false, and the caller then reads the
 * entered text from Code.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Login
{
    public partial class AlgoServerTwoFactorAuthDialog : Window
    {
        private readonly string _server;
        private readonly string _login;

        public AlgoServerTwoFactorAuthDialog(string server, string login)
        {
            _server = server;
            _login = login;

            InitializeComponent();

            // Binding to itself lets the XAML reach Header, Message and Code.
            DataContext = this;

            // Focus goes to the code box so the user can type at once.
            textBox.Focus();
        }

        public string Server { get; }
        public string Login { get; }

        /// <summary>
        /// Both texts use the constructor's server and login fields as format arguments {0} and
        /// {1}.
        /// </summary>
        public string Header => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrServerLogin", null), _server, _login);
        public string Message => string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTwoFaAlgoServerMessage", null), _server, _login);
        /// <summary>
        /// Reads the text box at the moment of the call, so it returns whatever was typed last.
        /// </summary>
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
