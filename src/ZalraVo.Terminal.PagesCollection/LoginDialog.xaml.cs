/*
 * Runs a WPF login dialog where the user picks or types a trade server and an account, sees the
 * stored password filled in, and gets the chosen credentials back through LoginInfo when
 * DialogResult is true. The constructor loads saved account logins and unique trade servers from
 * the connection config, subscribes to proxy-enabled changes and calls Init to preselect server,
 * login and password from the passed login. Choosing or typing a server narrows the login list to
 * that server's accounts, and choosing or typing a login fills the password. The _initing flag
 * keeps the selection handlers quiet while Init sets the controls. CredentialsValidation returns
 * per-property error messages for "Login" and "Server" through IDataErrorInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.ControlsLibrary.EyePasswordBox;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Логин диалоговое окно
    /// </summary>
    public partial class LoginDialog
    {
        /// <summary>
        /// Raised through OpenServerSettingsEvent, with this dialog as the owner, when the proxy
        /// warning link is clicked.
        /// </summary>
        public delegate void OpenServerSettingsHandler(Window owner);

        private readonly IGuiControl _controller;
        /// <summary>
        /// Starts as the login passed to the constructor, is replaced in LoginButton_Click with the
        /// confirmed credentials, and is exposed through LoginInfo.
        /// </summary>
        private LoginInfo _currentLogin;
        private readonly List<TradeServer> _tradeServers;
        private readonly List<LoginInfo> _accounts = new List<LoginInfo>();
        /// <summary>
        /// Subset of _accounts for the current server. LoginCombo is bound to this list, so an
        /// index into it is also a LoginCombo index.
        /// </summary>
        private List<LoginInfo> _accountsFiltered = new List<LoginInfo>();
        /// <summary>
        /// When true, Init shows the incorrect-password border, and PasswordBox_PasswordChanged
        /// hides it again.
        /// </summary>
        private readonly bool _isInvalidCredentials;
        private readonly List<string> _serverNames = new List<string>();
        /// <summary>
        /// True only while Init runs. The selection-changed handlers return early then, so Init's
        /// own preselection does not trigger filtering or a password refill that would override the
        /// values it sets.
        /// </summary>
        private bool _initing;

        public event OpenServerSettingsHandler OpenServerSettingsEvent;

        private LoginDialog()
        {
            InitializeComponent();
        }

        public LoginInfo LoginInfo { get { return _currentLogin; } }

        public LoginDialog(IGuiControl controller, LoginInfo loginParameters, bool isInvalidCredentials) : this()
        {
            _controller = controller;
            // The matching unsubscribe is in OnClosing.
            _controller.SubscribeOnProxyEnabledChanged(OnProxyEnabledChanged);
            _currentLogin = loginParameters;
            _isInvalidCredentials = isInvalidCredentials;
            _accounts = Config.Instance.Connection.AccountLogins;
            _tradeServers = Config.Instance.Connection.GetUniqueTradeServersList();
            // Known server names bound to ServerCombo. A typed name that is not in this list stays
            // as free text.
            _serverNames = _tradeServers.Select(ts => ts.Name).ToList();
            Init();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            _controller.UnsubscribeOnProxyEnabledChanged(OnProxyEnabledChanged);
        }

        private void Init()
        {
            _initing = true;
            WarningIcon = System.Drawing.SystemIcons.Exclamation.GetImageSource();
            UpdateProxyMessageVisibility();

            ServerCombo.ItemsSource = _serverNames;
            // Only a valid incoming login is used to prefill the dialog. Otherwise the server
            // selection is cleared and the password emptied.
            if (_currentLogin != null && _currentLogin.IsValid)
            {
                // Called directly because the selection handler is suppressed during Init. It may
                // preselect the last-used account, which the lines below then override with the
                // incoming login.
                FilterLogins(_currentLogin.ServerName);
                if (_currentLogin.ServerName != null)
                {
                    // SelectedItem only takes effect for an item in ItemsSource, so an unknown
                    // server name is shown as editable text instead.
                    if (!_serverNames.Contains(_currentLogin.ServerName))
                    {
                        ServerCombo.Text = _currentLogin.ServerName;
                    }
                    else
                    {
                        ServerCombo.SelectedItem = _currentLogin.ServerName;
                    }
                }
                if (_accounts != null && _currentLogin.Login != null)
                {
                    // Matched by Id in the filtered list. If the account is not found, the login
                    // is shown as typed text instead.
                    var selectedIndex = _accountsFiltered.FindIndex(i => i.Id == _currentLogin.Id);

                    if (selectedIndex != -1)
                    {
                        LoginCombo.SelectedIndex = selectedIndex;
                    }
                    else
                    {
                        LoginCombo.Text = _currentLogin.Login;
                    }
                }
                if (_currentLogin.GetPassword() != null)
                {
                    // Through the Password setter, a non-empty password also ticks the save
                    // checkbox.
                    Password = _currentLogin.GetPassword();
                }
            }
            else
            {
                ServerCombo.SelectedIndex = -1;
                // Through the setter, a null password unticks the save checkbox.
                Password = null;
            }
            LoginButton.IsEnabled = MakeValidation();
            if (_isInvalidCredentials)
            {
                incorrectPasswordBorder.Visibility = Visibility.Visible;
            }
            _initing = false;
        }

        /// <summary>
        /// This method must be called when "IsProxyEnabled" in config was changed
        /// </summary>
        public void UpdateProxyMessageVisibility()
        {
            ProxyMessage.Visibility = Config.Instance.Connection.IsProxyEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Example: accounts on servers "A", "A" and "B" with server "A" leave two items. The
        /// selection is the last-used account for that server, then the global last-used account,
        /// then the first item. A null server keeps only accounts whose ServerName is null.
        /// </summary>
        private void FilterLogins(string server)
        {
            _accountsFiltered = _accounts.Where(l => l.ServerName == server).ToList();
            LoginCombo.ItemsSource = _accountsFiltered;
            if (_accountsFiltered.Count > 0)
            {
                string lastUsedAccountId = Config.Instance.Connection.GetLastUsedAccountIdByServerName(server) ?? Config.Instance.Connection.LastUsedAccountId;
                LoginCombo.SelectedItem = _accountsFiltered.FirstOrDefault(li => li.Id == lastUsedAccountId) ?? _accountsFiltered.FirstOrDefault();
            }

        }

        private void FillPasswordField(LoginInfo login)
        {
            // A null login means no list match. The selection is reset while the typed text is
            // kept, and the password is cleared.
            if (login == null)
            {
                ResetSelectedItemInLoginCombo();
                Password = string.Empty;
                return;
            }

            // Looked up in the full _accounts list by Id. If nothing matches, the password field
            // is left unchanged.
            var selectedAccounts = _accounts.Where(item => item.Id == login.Id).ToList();

            if (selectedAccounts.Count > 0)
            {
                Password = string.Empty;

                Password = selectedAccounts.First().GetPassword();
            }
        }

        private void ResetSelectedItemInLoginCombo()
        {
            // The text and caret position are captured before SelectedIndex is cleared and put
            // back afterwards, so the user's typing and cursor survive the reset.
            if (LoginCombo.SelectedIndex != -1)
            {
                // PART_EditableTextBox is the text box of an editable ComboBox template. If the
                // template has none, nothing is reset.
                var text = LoginCombo.Template.FindName("PART_EditableTextBox", LoginCombo) as TextBox;

                if (text != null)
                {
                    string loginName = LoginCombo.Text;
                    int position = text.CaretIndex;
                    LoginCombo.SelectedIndex = -1;
                    LoginCombo.Text = loginName;

                    text.CaretIndex = position;
                }
            }
        }

        private string Login
        {
            get { return LoginCombo.Text; }
            set { LoginCombo.Text = value; }
        }

        private string Password
        {
            get { return PasswordBox1.PasswordStr; }
            // Any non-empty password ticks "save login", and an empty or null one unticks it.
            set { PasswordBox1.PasswordStr = value; IsSaveLogin = !String.IsNullOrEmpty(value); }
        }

        private string Server
        {
            get { return ServerCombo.Text; }
            set { ServerCombo.Text = value; }
        }

        private bool IsSaveLogin
        {
            get
            {
                // IsChecked is a nullable bool, and the indeterminate state reads as false.
                if (IsSaveLoginChkBox.IsChecked != null)
                    return (bool)IsSaveLoginChkBox.IsChecked;
                return false;
            }
            set { IsSaveLoginChkBox.IsChecked = value; }
        }

        private ImageSource WarningIcon
        {
            set { ProxyWarningIcon.Source = value; }
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            // First looks for a saved account that matches the typed login and server text and has
            // a non-null Server. Otherwise a new LoginInfo is built.
            var li = Config.Instance.Connection.AccountLogins.
                Find(li1 => li1.Account.Login == Login && li1.Account.ServerName == Server && li1.Server != null);
            if (li != null)
                _currentLogin = li;
            else
            {
                var ts = _tradeServers.Find(ts1 => ts1.Name == Server);
                if (ts == null)
                {
                    // Example: typed server "my host" is not a known name. It becomes "myhost", is
                    // written back into the combo and is matched against server addresses. If
                    // nothing matches, it becomes a new TradeServer("myhost", "myhost").
                    Server = Server.Replace(" ", string.Empty);
                    ts = _tradeServers.Find(ts1 => ts1.Address == Server) ?? new TradeServer(Server, Server);
                }

                _currentLogin = new LoginInfo(new Account { Login = Login, Password = Password, ServerName = ts.Name }, ts);
            }
            // Applied in both branches, so a saved account also receives the password as currently
            // typed.
            _currentLogin.SetPassword(Password);
            // Global connection flag, not per account.
            Config.Instance.Connection.IsSavePassword = IsSaveLogin;
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #region Validation

        private void ServerCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_initing)
                return;

            var combo = sender as ComboBox;

            if (combo == null || e == null || e.AddedItems == null)
                return;

            // Items are server names. An empty AddedItems means the selection was cleared, so the
            // index is forced to -1.
            if (e.AddedItems.Count > 0)
            {
                var server = e.AddedItems[0] as string;
                FilterLogins(server);
            }
            else
            {
                combo.SelectedIndex = -1;
            }
        }

        private void LoginCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_initing)
                return;

            if (!(sender is ComboBox) || e == null || e.AddedItems == null)
                return;

            // An empty AddedItems means the selection was cleared. FillPasswordField(null) then
            // resets the combo to free text and clears the password.
            if (e.AddedItems.Count > 0)
            {
                var login = e.AddedItems[0] as LoginInfo;
                FillPasswordField(login);
            }
            else
            {
                FillPasswordField(null);
            }
        }
        #endregion

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape cancels the same way as the Cancel button, and Handled stops further
            // processing of the key.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                DialogResult = false;
                Close();
            }
        }

        /// <summary>
        /// Navigation, Tab, Enter and F4 (which toggles the dropdown) leave the combo text
        /// unchanged, so KeyUp skips refiltering for them.
        /// </summary>
        private bool IsKeyUpShouldBeIgnoredInCombo(Key key)
        {
            switch (key)
            {
                case Key.Up:
                case Key.Down:
                case Key.PageDown:
                case Key.PageUp:
                case Key.Left:
                case Key.Right:
                case Key.Tab:
                case Key.Enter:
                case Key.F4:
                    return true;
            }

            return false;
        }

        private void ServerCombo_KeyUp(object sender, KeyEventArgs args)
        {
            if (IsKeyUpShouldBeIgnoredInCombo(args.Key))
                return;

            var combo = sender as ComboBox;

            if (combo != null)
            {
                // Exact, case-sensitive match of the typed text to a known name. If nothing
                // matches, null goes to FilterLogins, which keeps only accounts with a null
                // ServerName.
                var items = combo.Items.OfType<string>().Where(i => i == combo.Text).ToList();

                FilterLogins(items.FirstOrDefault());
            }
        }

        private void LoginCombo_KeyUp(object sender, KeyEventArgs args)
        {
            if (IsKeyUpShouldBeIgnoredInCombo(args.Key))
                return;
            
            var combo = sender as ComboBox;

            if (combo != null)
            {
                // Exact match of the typed text to a listed account's Login. If nothing matches,
                // the selection is reset and the password cleared on that keystroke.
                var items = combo.Items.OfType<LoginInfo>().Where(i => i.Login == combo.Text).ToList();
                FillPasswordField(items.FirstOrDefault());
            }
        }

        private void PasswordBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var passwordBox = sender as EyePasswordBox;

            if (passwordBox != null)
            {
                // Selecting everything on focus lets typing replace the filled-in password.
                passwordBox.SelectAll();
            }
        }

        private void PasswordBox_PasswordChanged()
        {
            // Acts only when the dialog was opened for invalid credentials. Once hidden, the
            // border stays hidden.
            if (this._isInvalidCredentials && incorrectPasswordBorder.Visibility == Visibility.Visible)
            {
                incorrectPasswordBorder.Visibility = Visibility.Collapsed;
            }
        }
        
        private void LoginDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Moves focus to the first focusable element once the window is loaded.
            MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
        
        private void LoginDialog_OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            if (LoginButton != null)
            {
                // The button state is recomputed from the error state of both combos.
                LoginButton.IsEnabled = MakeValidation();
            }
        }

        private void ProxyWarningHyperlink_Click(object sender, RoutedEventArgs e)
        {
            OpenServerSettingsEvent?.Invoke(this);
        }

        private void OnProxyEnabledChanged(object sender, EventArgs e)
        {
            // Queued on the dialog's dispatcher, so the control update runs on the UI thread
            // whatever thread raises the event.
            Dispatcher.BeginInvoke((Action)UpdateProxyMessageVisibility);
        }

        private bool MakeValidation()
        {
            // True when neither combo has binding validation errors.
            return !Validation.GetHasError(LoginCombo) && !Validation.GetHasError(ServerCombo);
        }
    }

    public class CredentialsValidation : IDataErrorInfo
    {
        /// <summary>
        /// Matches one or more ASCII letters, digits, underscores or hyphens. With both anchors,
        /// the lazy quantifier behaves like a greedy one. Example: "trader_01" passes and "trader
        /// 01" fails.
        /// </summary>
        internal const string LoginValidationPattern = "^[a-zA-Z0-9_-]+?$";

        public string Server { get; set; }
        public string Login { get; set; }

        public string this[string name]
        {
            get
            {
                string result = null;

                switch (name)
                {
                    case "Login":
                        // The empty check runs second, so an empty login gets "specifyLogin",
                        // while a non-empty login failing the pattern gets "specifyCorrectLogin".
                        if (!string.IsNullOrEmpty(Login) && !Regex.Match(Login, LoginValidationPattern).Success)
                            result = LocalizeDictionary.GetLocalizedString("Strings", "specifyCorrectLogin", null);
                            
                        if (string.IsNullOrEmpty(Login))
                            result = LocalizeDictionary.GetLocalizedString("Strings", "specifyLogin", null);

                        break;
                    case "Server":
                        // A whitespace-only server counts as missing. Property names other than
                        // these two yield null, meaning no error.
                        if (string.IsNullOrWhiteSpace(Server))
                            result = LocalizeDictionary.GetLocalizedString("Strings", "specifyServer", null);
                        break;
                }

                return result;
            }
        }

        public string Error
        {
            // There is no object-level error, only per-property messages.
            get { return null; }
        }
    }
}
