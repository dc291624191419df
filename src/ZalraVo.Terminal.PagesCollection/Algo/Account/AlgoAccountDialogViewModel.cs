/*
 * Backs a dialog that adds an algo-server account or changes an existing one's credentials,
 * editing an AlgoAccountCredentials model. At construction it builds server-to-login lookups from
 * the valid saved account logins in the connection config, then keeps Server, Login, Password and
 * DisplayName in step: choosing a server refilters the login list, and choosing a login fills in
 * the stored password and a default display name. Submit and Test send the model to the server
 * model asynchronously, with IsLoading blocking re-entry, and report back through SubmitEvent and
 * TestCredentialsResultEvent. CloseEvent asks the view to close when the server disconnects,
 * access rights no longer allow the operation, or the edited account disappears. The indexer
 * supplies per-field validation messages, including uniqueness checks against the server's
 * existing accounts.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Account
{
    public class AlgoAccountDialogViewModel : ViewModelBase<AlgoAccountCredentials>, IDataErrorInfo
    {
        public delegate void TestCredentialsResultEventHandler(bool result, string message);

        private readonly IAlgoServerModel _serverModel;
        /// <summary>
        /// Identifies the edited account; it is used only when IsNewAccount is false.
        /// </summary>
        private readonly string _accountId;

        private IEnumerable<string> _logins;
        private bool _isLoading;

        public event EventHandler SubmitEvent;
        public event EventHandler CloseEvent;
        public event TestCredentialsResultEventHandler TestCredentialsResultEvent;

        /// <summary>
        /// A null model gives a blank credentials object; in change mode accountId is needed both
        /// to send the change and to detect that the account was removed.
        /// </summary>
        public AlgoAccountDialogViewModel(IAlgoServerModel serverModel, bool isNewAccount, AlgoAccountCredentials model = null, string accountId = null)
            : base(model ?? new AlgoAccountCredentials())
        {
            _serverModel = serverModel;
            // These three subscriptions are detached in OnDispose.
            _serverModel.StateChangedEvent += OnStateChangedEvent;
            _serverModel.AccessLevelChanged += OnAccessLevelChanged;
            _serverModel.AlgoAccountUpdated += OnAlgoAccountUpdated;

            IsNewAccount = isNewAccount;
            _accountId = accountId;
            InitializeAccountsAndServers();

            SubmitCommand = new DelegateCommand(OnSubmitCommand);
            TestCommand = new DelegateCommand(OnTestCommand);
            CancelCommand = new DelegateCommand(OnCancelCommand);
            LoadedCommand = new DelegateCommand(OnLoadedCommand);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _serverModel.StateChangedEvent -= OnStateChangedEvent;
            _serverModel.AccessLevelChanged -= OnAccessLevelChanged;
            _serverModel.AlgoAccountUpdated -= OnAlgoAccountUpdated;
        }

        private void OnStateChangedEvent()
        {
            if (_serverModel.State == AlgoServerStates.Disconnected)
            {
                CloseEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnAccessLevelChanged()
        {
            ValidateAccess();
        }

        private void OnAlgoAccountUpdated(ItemsUpdatedEventArgs<AlgoAccountModel> e)
        {
            // In change mode the dialog closes once the edited account is gone from the server's
            // accounts; Login and DisplayName are re-raised in every case so their uniqueness
            // messages are checked again against the updated accounts.
            if (!IsNewAccount && _accountId != null && !_serverModel.Accounts.ContainsKey(_accountId))
            {
                CloseEvent?.Invoke(this, EventArgs.Empty);
            }

            RaisePropertyChanged(nameof(Login));
            RaisePropertyChanged(nameof(DisplayName));
        }

        /// <summary>
        /// Called when the view loads and whenever the access level changes, so losing the right to
        /// add or change accounts closes an open dialog.
        /// </summary>
        public void ValidateAccess()
        {
            if (IsNewAccount && !_serverModel.AccessManager.CanAddAccount())
            {
                CloseEvent?.Invoke(this, EventArgs.Empty);
            }
            else if (!IsNewAccount && !_serverModel.AccessManager.CanChangeAccount())
            {
                CloseEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Title and LoadingStr are looked up again on every read, so raising their notifications
        /// is enough for the bindings to fetch text in the new language.
        /// </summary>
        public void UpdateLanguage()
        {
            RaisePropertyChanged("Title");
            RaisePropertyChanged("LoadingStr");
        }

        private void InitializeAccountsAndServers()
        {
            try
            {
                // Invalid entries are dropped and each LoginInfo is cloned; entries are grouped by
                // server address ignoring case, so "Srv" and "srv" form one key, and the
                // dictionary also looks up keys ignoring case.
                var loginInfoByServers = Config.Instance.Connection.AccountLogins.Where(a => a.IsValid)
                    .Select(a => new { Address = a.Server.Address, LoginInfo = (LoginInfo)a.Clone() })
                    .GroupBy(a => a.Address, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.Select(a => a.LoginInfo).ToList().AsEnumerable(), StringComparer.OrdinalIgnoreCase);

                // The login lists are lazy projections over the cloned LoginInfo lists.
                var accountsByServers = loginInfoByServers.ToDictionary(p => p.Key, p => p.Value.Select(li => li.Login));

                LoginInfoByServers = new ReadOnlyDictionary<string, IEnumerable<LoginInfo>>(loginInfoByServers);
                AccountsByServers = new ReadOnlyDictionary<string, IEnumerable<string>>(accountsByServers);
            }
            catch (Exception)
            {
                // If reading the config fails, the lookups are left empty, so no servers or logins
                // are offered.
                LoginInfoByServers = new Dictionary<string, IEnumerable<LoginInfo>>();
                AccountsByServers = new Dictionary<string, IEnumerable<string>>();
            }
            // The first call sees _logins null, so it always assigns the list; a pre-filled login
            // is kept, while an empty one becomes the server's first saved login, which also fills
            // the password and display name.
            FilterLogins(Server, Login);
        }

        /// <summary>
        /// A null or unknown server yields an empty list. The reference comparison detects a switch
        /// to another server's list: the given login, or else the list's first entry, is then
        /// selected. With the same list, only a non-empty login is applied. Array.Empty returns a
        /// shared instance, so moving between two servers with no saved logins counts as no change
        /// and keeps the current login.
        /// </summary>
        private void FilterLogins(string server, string login = null)
        {
            IEnumerable<string> logins = Array.Empty<string>();
            if (AccountsByServers != null && server != null && AccountsByServers.ContainsKey(server))
            {
                logins = AccountsByServers[server];
            }
            if (Logins != logins)
            {
                Logins = logins;
                Login = string.IsNullOrEmpty(login) ? Logins?.FirstOrDefault() : login;
            }
            else if (!string.IsNullOrEmpty(login))
            {
                Login = login;
            }
        }

        private void SetPassword(string server, string login)
        {
            // The password comes from the first saved entry whose login matches exactly
            // (case-sensitive); with no match, no entry for the server, or a null server, it is
            // cleared to null.
            if (LoginInfoByServers != null && server != null && LoginInfoByServers.TryGetValue(server, out var loginInfo))
            {
                Password = loginInfo != null ? loginInfo.FirstOrDefault(li => li.Login == login)?.GetPassword() : null;
            }
            else
            {
                Password = null;
            }
        }

        private void SetDefaultDisplayName(string server, string login)
        {
            DisplayName = AlgoAccountCredentials.GetDefaultDisplayName(server, login);
        }

        public string Title => LocalizeDictionary.GetLocalizedString("Strings", IsNewAccount ? "addAccount" : "changeAccountCredentials");

        public bool IsNewAccount { get; }

        private IDictionary<string, IEnumerable<LoginInfo>> LoginInfoByServers { get; set; }

        private IDictionary<string, IEnumerable<string>> AccountsByServers { get; set; }

        /// <summary>
        /// After a config read failure this is empty.
        /// </summary>
        public IEnumerable<string> Servers => AccountsByServers.Keys;

        public IEnumerable<string> Logins
        {
            get => _logins;
            set
            {
                if (_logins == value)
                {
                    return;
                }
                _logins = value;
                RaisePropertyChanged(nameof(Logins));
            }
        }

        public string Server
        {
            get => Model.Server;
            set
            {
                if (Model.Server == value)
                {
                    return;
                }
                // The model is updated before filtering because the Login setter reads Server to
                // look up the password. Login and DisplayName are raised again afterwards because
                // their uniqueness messages depend on the server even when the login did not
                // change.
                Model.Server = value;
                RaisePropertyChanged(nameof(Server));
                FilterLogins(value, null);
                SetDefaultDisplayName(value, Login);
                RaisePropertyChanged(nameof(Login));
                RaisePropertyChanged(nameof(DisplayName));
            }
        }

        public string Login
        {
            get => Model.Login;
            set
            {
                if (Model.Login == value)
                {
                    return;
                }
                // A new login overwrites Password and DisplayName, so picking a login discards any
                // typed password or custom display name.
                Model.Login = value;
                RaisePropertyChanged(nameof(Login));
                SetPassword(Server, value);
                SetDefaultDisplayName(Server, value);
            }
        }

        public string DisplayName
        {
            get => Model.DisplayName;
            set
            {
                if (Model.DisplayName == value)
                {
                    return;
                }
                Model.DisplayName = value;
                RaisePropertyChanged(nameof(DisplayName));
            }
        }

        public string Password
        {
            get => Model.Password;
            set
            {
                if (Model.Password == value)
                {
                    return;
                }
                Model.Password = value;
                RaisePropertyChanged("Password");
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public string LoadingStr => LocalizeDictionary.GetLocalizedString("Strings", "pleaseWait");


        public DelegateCommand SubmitCommand { get; }

        private async void OnSubmitCommand()
        {
            // Blocks a second request while one is pending; async void is acceptable here because
            // ExecuteRequestAsync catches failures.
            if (IsLoading)
            {
                return;
            }
            if (IsNewAccount)
            {
                await ExecuteRequestAsync(() => _serverModel.AddAccountAsync(Model), nameof(_serverModel.AddAccountAsync));
            }
            else
            {
                // Change mode sends only the password and display name; the server and login of an
                // existing account are not part of the request.
                await ExecuteRequestAsync(() => _serverModel.ChangeAccountAsync(_accountId, Model.Password, Model.DisplayName), nameof(_serverModel.ChangeAccountAsync));
            }
        }

        /// <summary>
        /// SubmitEvent is raised only after the request completes without throwing. On failure the
        /// error is logged, IsLoading is cleared and the dialog stays open; an exception from a
        /// SubmitEvent handler is caught and logged the same way.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteRequestAsync(Func<System.Threading.Tasks.Task> request, string requestName)
        {
            IsLoading = true;
            try
            {
                await request();
                IsLoading = false;
                SubmitEvent?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.ConManager, "Failed to execute request '{0}' for algo server '{1}': {2}", requestName, _serverModel.Name, ex);
                IsLoading = false;
            }
        }

        public DelegateCommand TestCommand { get; }

        /// <summary>
        /// Unlike submit, a thrown exception is shown to the user as an unknown connection error
        /// instead of only being logged.
        /// </summary>
        private async void OnTestCommand()
        {
            if (IsLoading)
            {
                return;
            }
            IsLoading = true;
            try
            {
                var error = await _serverModel.TestConnectionAsync(Model);
                IsLoading = false;
                TestCredentialsResultEvent?.Invoke(GetCredentialsTestResult(error, out var message), message);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.ConManager, "Failed to execute test connection request for algo server '{0}': {1}", _serverModel.Name, ex);
                IsLoading = false;
                TestCredentialsResultEvent?.Invoke(GetCredentialsTestResult(AlgoAccountConnectionError.UnknownConnectionError, out var message), message);
            }
        }

        /// <summary>
        /// A null error or NoConnectionError counts as success. For an unknown error the error's
        /// own text is shown; for any other code, the Description attribute of the code is used as
        /// a localization key, and the result is inserted into the formatted failure message.
        /// </summary>
        private static bool GetCredentialsTestResult(AlgoAccountConnectionError connectionError, out string message)
        {
            if (connectionError == null || connectionError.Code == AlgoErrorCode.NoConnectionError)
            {
                message = LocalizeDictionary.GetLocalizedString("Strings", "accountCredentialsSuccessfullyTested");
                return true;
            }
            else
            {
                var errorText = connectionError.Code == AlgoErrorCode.UnknownConnectionError
                    ? connectionError.TextMessage
                    : LocalizeDictionary.GetLocalizedString("Strings", connectionError.Code.GetAttributeOfType<DescriptionAttribute>().Description);
                message = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrAccountCredentialsTestingError"), errorText);
                return false;
            }
        }

        public DelegateCommand CancelCommand { get; }

        private void OnCancelCommand()
        {
            CloseEvent?.Invoke(this, EventArgs.Empty);
        }

        public DelegateCommand LoadedCommand { get; }

        private void OnLoadedCommand()
        {
            ValidateAccess();
        }

        /// <summary>
        /// A whole-object error is never reported; validation happens per property through the
        /// indexer.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Existing accounts on the selected server; in change mode the edited account is excluded
        /// so it does not clash with its own login and display name.
        /// </summary>
        private IEnumerable<AlgoAccountModel> ServerAccounts => _serverModel.Accounts.Values.Where(a => a.Server == Server && (IsNewAccount || a.AccountId != _accountId));

        /// <summary>
        /// Returns null for valid or unlisted properties. Login and DisplayName must be unique
        /// among ServerAccounts, compared exactly: adding login "x" on a server that already has an
        /// account "x" yields the already-exists message formatted with the server name.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;
                if (name == nameof(Server))
                {
                    if (string.IsNullOrWhiteSpace(Server))
                    {
                        result = LocalizeDictionary.GetLocalizedString("Strings", "specifyServer");
                    }
                }
                else if (name == nameof(Login))
                {
                    if (string.IsNullOrWhiteSpace(Login))
                    {
                        result = LocalizeDictionary.GetLocalizedString("Strings", "specifyLogin");
                    }
                    else if (ServerAccounts.Any(a => a.Server == Server && a.Login == Login))
                    {
                        result = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpecifiedLoginAlreadyExists"), Server);
                    }
                }
                else if (name == nameof(DisplayName))
                {
                    if (string.IsNullOrWhiteSpace(DisplayName))
                    {
                        result = LocalizeDictionary.GetLocalizedString("Strings", "specifyDisplayName");
                    }
                    else if (ServerAccounts.Any(a => a.Server == Server && a.DisplayName == DisplayName))
                    {
                        result = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSpecifiedDisplayNameAlreadyExists"), Server);
                    }
                }
                else if (name == nameof(Password))
                {
                    if (string.IsNullOrWhiteSpace(Password))
                    {
                        result = LocalizeDictionary.GetLocalizedString("Strings", "specifyPassword");
                    }
                }

                return result;
            }
        }
    }
}
