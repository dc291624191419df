using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Connection settings are stored in Settings.xml; the saved accounts and the trade servers are
    /// not data members and live in their own files (Accounts.xml, TradeServers.xml and
    /// DefaultTradeServers.xml), read and written by LoadAccountsTradeServers and
    /// SaveAccountsTradeServers.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ConnectionConfig : BaseConfig
    {
        /// <summary>
        /// Static, so every ConnectionConfig instance shares one lock around its accounts and
        /// servers.
        /// </summary>
        private static readonly object _sync = new object();

        private const string DefaultExcludeMessagesFromLogs = "W";
        private const int DefaultTwoFactorAuthResumeIntervalInMinutes = 5;

        private Accounts _accounts;
        private TradeServers _tradeServers;
        private TradeServers _defaultTradeServers;

        [DataMember(Name = "IsAutoLogOn")]
        private bool _isAutoLogOn;

        [DataMember(Name = "IsConfirmClosing")]
        private bool _isConfirmClosing;

        [DataMember(Name = "IsSavePassword")]
        private bool _isSavePassword;

        [DataMember(Name = "SecureConnect")]
        private bool _secureConnect;

        [DataMember(Name = "ExcludeMessagesFromLogs")]
        private string _excludeMessagesFromLogs;

        [DataMember(Name = "Fdk2ServerCertificateName")]
        private string _fdk2ServerCertificateName;

        [DataMember(Name = "TwoFactorAuthResumeIntervalInMinutes")]
        private int _twoFactorAuthResumeIntervalInMinutes;

        [DataMember(Name = "IsProxyEnabled")]
        private bool _isProxyEnabled;

        [DataMember(Name = "ProxyType")]
        private ProxyTypes _proxyType;

        [DataMember(Name = "ProxyServer")]
        private string _proxyServer;

        [DataMember(Name = "ProxyPort")]
        private int? _proxyPort;

        [DataMember(Name = "ProxyLogin")]
        private string _proxyLogin;

        /// <summary>
        /// Kept as SecurityExtension.Protect left it; readers call Unprotect.
        /// </summary>
        [DataMember(Name = "ProxyPassword")]
        private string _proxyPassword;

        [DataMember(Name = "SelectedNewsLanguages")]
        private List<NewsLanguage> _selectedNewsLanguages;

        public Accounts Accounts => _accounts;

        public TradeServers DefaultTradeServers => _defaultTradeServers;

        public bool IsAutoLogOn
        {
            get => _isAutoLogOn;
            set => _isAutoLogOn = value;
        }

        public bool IsConfirmClosing
        {
            get => _isConfirmClosing;
            set => _isConfirmClosing = value;
        }

        /// <summary>
        /// One flag for every account: when it is off, the session clears the password after
        /// logging in, so the account is saved without it.
        /// </summary>
        public bool IsSavePassword
        {
            get => _isSavePassword;
            set => _isSavePassword = value;
        }

        public bool SecureConnect => _secureConnect;

        public string ExcludeMessagesFromLogs => _excludeMessagesFromLogs;

        public string Fdk2ServerCertificateName => _fdk2ServerCertificateName;

        public int TwoFactorAuthResumeIntervalInMinutes => _twoFactorAuthResumeIntervalInMinutes;

        public bool IsProxyEnabled
        {
            get => _isProxyEnabled;
            set => _isProxyEnabled = value;
        }

        public ProxyTypes ProxyType
        {
            get => _proxyType;
            set => _proxyType = value;
        }

        public string ProxyServer
        {
            get => _proxyServer;
            set => _proxyServer = value;
        }

        public int? ProxyPort
        {
            get => _proxyPort;
            set => _proxyPort = value;
        }

        public string ProxyLogin
        {
            get => _proxyLogin;
            set => _proxyLogin = value;
        }

        public string ProxyPassword
        {
            get => _proxyPassword;
            set => _proxyPassword = value;
        }

        public List<NewsLanguage> SelectedNewsLanguages => _selectedNewsLanguages;

        public string LastUsedAccountId
        {
            get => _accounts.LastUsedAccountId;
            set => _accounts.LastUsedAccountId = value;
        }

        /// <summary>
        /// Empty when no account was used yet or the stored id matches no saved account.
        /// </summary>
        public string LastUsedLogin => _accounts.LastUsedLogin;

        /// <summary>
        /// Each saved account with its trade server; both are copies, so edits reach the config only
        /// through UpdateLoginInformation or UpdateAccountLogins.
        /// </summary>
        public List<LoginInfo> AccountLogins
        {
            get
            {
                lock (_sync)
                    return _accounts.Select(MakeLoginInfo).ToList();
            }
        }

        public ConnectionConfig()
        {
            _accounts = new Accounts();
            _tradeServers = new TradeServers();
            _defaultTradeServers = new TradeServers();
            SetDefaults();
        }

        private void SetDefaults()
        {
            _isAutoLogOn = false;
            _isConfirmClosing = true;
            _isSavePassword = true;
            _secureConnect = true;
            _excludeMessagesFromLogs = DefaultExcludeMessagesFromLogs;
            _fdk2ServerCertificateName = null;
            _twoFactorAuthResumeIntervalInMinutes = DefaultTwoFactorAuthResumeIntervalInMinutes;
            _isProxyEnabled = false;
            _proxyType = ProxyTypes.Socks5;
            _proxyServer = null;
            _proxyPort = null;
            _proxyLogin = null;
            _proxyPassword = null;
            _selectedNewsLanguages = new List<NewsLanguage>();
        }

        /// <summary>
        /// Deserialization skips the constructor, so the lists kept in their own files start null
        /// here, and a file without a value leaves it empty or zero.
        /// </summary>
        internal override void LoadDefaults()
        {
            lock (_sync)
            {
                _accounts ??= new Accounts();
                _tradeServers ??= new TradeServers();
                _defaultTradeServers ??= new TradeServers();
            }

            _excludeMessagesFromLogs ??= DefaultExcludeMessagesFromLogs;
            _selectedNewsLanguages ??= new List<NewsLanguage>();
            if (_twoFactorAuthResumeIntervalInMinutes <= 0)
                _twoFactorAuthResumeIntervalInMinutes = DefaultTwoFactorAuthResumeIntervalInMinutes;
        }

        /// <summary>
        /// Puts the settings back; saved accounts and servers stay.
        /// </summary>
        internal override void RestoreDefaults()
        {
            SetDefaults();
        }

        /// <summary>
        /// A missing file leaves that list empty; a file that cannot be read is logged and leaves
        /// it empty too.
        /// </summary>
        public void LoadAccountsTradeServers(string accountsFile, string defaultTradeServersFile, string tradeServersFile)
        {
            var accounts = Load<Accounts>(accountsFile) ?? new Accounts();
            accounts.AccountsList ??= new List<Account>();
            var defaultTradeServers = Load<TradeServers>(defaultTradeServersFile) ?? new TradeServers();
            var tradeServers = Load<TradeServers>(tradeServersFile) ?? new TradeServers();

            lock (_sync)
            {
                _accounts = accounts;
                _defaultTradeServers = defaultTradeServers;
                _tradeServers = tradeServers;
            }
        }

        /// <summary>
        /// The default servers are written back too, because UpdateTradeServerInfo also fills
        /// their details. Errors go to the caller.
        /// </summary>
        public void SaveAccountsTradeServers(string accountsFile, string defaultTradeServersFile, string tradeServersFile)
        {
            lock (_sync)
            {
                DataContractXmlSerializer<Accounts>.Serialize(_accounts, accountsFile);
                DataContractXmlSerializer<TradeServers>.Serialize(_defaultTradeServers, defaultTradeServersFile);
                DataContractXmlSerializer<TradeServers>.Serialize(_tradeServers, tradeServersFile);
            }
        }

        private static T Load<T>(string file) where T : class
        {
            try
            {
                if (File.Exists(file))
                    return DataContractXmlSerializer<T>.Deserialize(file);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// The default servers first, then the user's; a name already listed is skipped, so a
        /// default server wins over a user server of the same name.
        /// </summary>
        public List<TradeServer> GetUniqueTradeServersList()
        {
            lock (_sync)
            {
                return _defaultTradeServers.Concat(_tradeServers)
                    .Where(s => s.IsValid)
                    .GroupBy(s => s.Name)
                    .Select(g => g.First())
                    .ToList();
            }
        }

        /// <summary>
        /// Adds a server for every name not listed yet. As in the login dialog, an unknown name is
        /// taken for the address as well.
        /// </summary>
        public void UpdateServersList(IEnumerable<string> serverNames)
        {
            lock (_sync)
            {
                foreach (var name in serverNames)
                {
                    if (!string.IsNullOrWhiteSpace(name) && FindTradeServer(name) == null)
                        _tradeServers.Add(new TradeServer(name, name));
                }
            }
        }

        /// <summary>
        /// Fills the details the server sent into every listed server of that name.
        /// </summary>
        public void UpdateTradeServerInfo(string serverName, TradeServerInfo tradeServerInfo)
        {
            lock (_sync)
            {
                foreach (var server in _defaultTradeServers.Concat(_tradeServers).Where(s => s.Name == serverName))
                    server.UpdateTradeServerInfo(tradeServerInfo);
            }
        }

        /// <summary>
        /// Null when no saved account has this id.
        /// </summary>
        public LoginInfo GetLoginInformation(string accountId)
        {
            if (string.IsNullOrEmpty(accountId))
                return null;

            lock (_sync)
            {
                var account = _accounts.AccountsList.Find(a => a.Id == accountId);
                return account != null ? MakeLoginInfo(account) : null;
            }
        }

        /// <summary>
        /// An account with the same id (same login on the same server) is replaced, password
        /// included; any other is added. With setAsLastUsed it also becomes the last used account.
        /// </summary>
        public void UpdateLoginInformation(LoginInfo login, bool setAsLastUsed = false)
        {
            if (login?.Account == null || string.IsNullOrEmpty(login.Login))
                return;

            lock (_sync)
            {
                var account = new Account(login.Account);
                var index = _accounts.AccountsList.FindIndex(a => a.Id == account.Id);
                if (index >= 0)
                    _accounts.AccountsList[index] = account;
                else
                    _accounts.Add(account);

                if (setAsLastUsed)
                    _accounts.LastUsedAccountId = account.Id;
            }
        }

        /// <summary>
        /// The given logins become the saved accounts, in their order; the last used ids stay.
        /// </summary>
        public void UpdateAccountLogins(List<LoginInfo> logins)
        {
            lock (_sync)
            {
                _accounts.AccountsList = logins.Where(l => l?.Account != null)
                    .Select(l => new Account(l.Account))
                    .ToList();
            }
        }

        public string GetLastUsedAccountIdByServerName(string serverName) =>
            _accounts.GetLastUsedAccountIdByServerName(serverName);

        public void SetLastUsedAccountIdByServerName(string serverName, string accountId) =>
            _accounts.SetLastUsedAccountIdByServerName(serverName, accountId);

        /// <summary>
        /// The address of the last used account's server, or its server name where no listed
        /// server has that name; empty when there is no last used account.
        /// </summary>
        public string LastUsedServerAddress()
        {
            lock (_sync)
            {
                var serverName = _accounts.LastUsedAccount?.ServerName;
                if (string.IsNullOrEmpty(serverName))
                    return string.Empty;

                return FindTradeServer(serverName)?.Address ?? serverName;
            }
        }

        private TradeServer FindTradeServer(string serverName) =>
            _defaultTradeServers.FirstOrDefault(s => s.Name == serverName) ??
            _tradeServers.FirstOrDefault(s => s.Name == serverName);

        /// <summary>
        /// An account whose server is not listed gets one named and addressed by its server name.
        /// </summary>
        private LoginInfo MakeLoginInfo(Account account)
        {
            var server = FindTradeServer(account.ServerName) ?? new TradeServer(account.ServerName, account.ServerName);
            return new LoginInfo(new Account(account), (TradeServer)server.Clone());
        }
    }
}
