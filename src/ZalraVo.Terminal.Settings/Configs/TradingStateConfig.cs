/*
 * Keeps the terminal's symbol choices and the login and server pairs that accepted the agreement,
 * as DataContract fields. On every read, the two symbol getters check their stored value against
 * the last received symbol list and fall back step by step, so a stored symbol missing from that
 * list is not returned. The symbol setters call Config.Save, while list updates and new agreement
 * entries do not.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    [KnownType(typeof(List<string>))]
    public class TradingStateConfig : BaseConfig
    {
        [DataMember(Name = "LastUsedSymbol")]
        private string _lastUsedSymbol;
        [DataMember(Name = "SelectedSymbol")]
        private string _selectedSymbol;
        [DataMember(Name = "LastGotSymbols")]
        private List<string> _lastGotSymbols;
        [DataMember(Name = "AcceptedAgreementUsers")]
        private List<ServerLogin> _acceptedAgreementUsers;

        public string LastUsedSymbol
        {
            get
            {
                var _lastGotSymbols = this.LastGotSymbols;
                if (_lastUsedSymbol != null && _lastGotSymbols != null && _lastGotSymbols.Count != 0 && _lastGotSymbols.Contains(_lastUsedSymbol))
                    return _lastUsedSymbol;
                // For example, the list [GBPUSD, USDJPY] with EURUSD stored returns GBPUSD and
                // keeps it in the field without saving; a null or empty list returns EURUSD and
                // leaves the field alone.
                if (_lastGotSymbols != null && _lastGotSymbols.Count > 0)
                    return _lastUsedSymbol = _lastGotSymbols[0];
                return "EURUSD";
            }
            set
            {
                _lastUsedSymbol = value;
                Config.Save();
            }
        }
        public string SelectedSymbol
        {
            
            get
            {
                var _lastGotSymbols = this.LastGotSymbols;
                if (_selectedSymbol != null && _lastGotSymbols != null && _lastGotSymbols.Count != 0 && _lastGotSymbols.Contains(_selectedSymbol))
                    return _selectedSymbol;
                // Falls back to LastUsedSymbol and remembers the result, so after
                // ClearLastGotSymbols both symbols read EURUSD.
                return _selectedSymbol = LastUsedSymbol;
            }
            set
            {
                _selectedSymbol = value;
                Config.Save();
            }
        }
        public IReadOnlyList<string> LastGotSymbols => _lastGotSymbols;
        /// <summary>
        /// Keeps the caller's list object itself and saves nothing; the symbol getters re-check
        /// against it on their next read.
        /// </summary>
        public void UpdateLastGotSymbols(List<string> lastGotSymbols)
        {
            _lastGotSymbols = lastGotSymbols;
        }
        public void ClearLastGotSymbols()
        {
            _lastGotSymbols = new List<string>();
        }
        public TradingStateConfig()
        {
            this._lastGotSymbols = new List<string> { "EURUSD" };
        }
        /// <summary>
        /// An object built by DataContract deserialization has not run the constructor, so a null
        /// list is put back to the single-entry default here.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_lastGotSymbols == null)
            {
                _lastGotSymbols = new List<string> { "EURUSD" };
            }
        }
        /// <summary>
        /// Matches on both login and server name with ordinal, case-sensitive string comparison; a
        /// null list or null login gives false.
        /// </summary>
        public bool IsUserAcceptedAgreement(LoginInfo login)
        {
            if (_acceptedAgreementUsers == null || login == null)
                return false;
            foreach (var serverLogin in _acceptedAgreementUsers)
            {
                if (login.Login == serverLogin.LoginName && login.ServerName == serverLogin.ServerName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores a null login and skips pairs already present, so each login and server pair is
        /// stored once.
        /// </summary>
        public void AddAcceptedAgreementUser(LoginInfo login)
        {
            if (login == null)
                return;

            if (_acceptedAgreementUsers == null)
                _acceptedAgreementUsers = new List<ServerLogin>();

            if (!IsUserAcceptedAgreement(login))
                _acceptedAgreementUsers.Add(new ServerLogin { LoginName = login.Login, ServerName = login.ServerName });
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    [KnownType(typeof(List<string>))]
    public class ServerLogin
    {
        /// <summary>
        /// Stored data is read by the serialized names Server and Login, not by the field names.
        /// </summary>
        [DataMember(Name = "Server")]
        private string _serverName;
        [DataMember(Name = "Login")]
        private string _loginName;
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }
    }
}
