/*
 * Holds the saved trading accounts as a data-contract list, along with the id of the last used
 * account and a map from server name to the last used account id on that server. Accounts are
 * added either directly or built from a LoginInfo, whose nested account details are copied field
 * by field. The last used account is found on each read by searching the list for a matching Id.
 * The per-server map is read and written under a lock that every instance shares. The list and map
 * are recreated when null, as they can be after data-contract deserialization, which does not run
 * field initializers.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using System.Collections;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Name = "TradeAccounts", Namespace = "ZalraVo.Terminal")]
    public class Accounts : IEnumerable<Account>
    {
        [DataMember(Name = "Accounts")]
        private List<Account> _accountsList = new List<Account>();

        [DataMember(Name = "LastUsedAccountId")]
        private string _lastUsedAccountId;

        [DataMember(Name = "LastUsedAccountIdByServerStorage")]
        private Dictionary<string, string> _lastUsedAccountIdByServerStorage = new Dictionary<string, string>();

        public List<Account> AccountsList
        {
            get => _accountsList;
            set => _accountsList = value;
        }

        public string LastUsedAccountId
        {
            get => _lastUsedAccountId;
            set => _lastUsedAccountId = value;
        }

        /// <summary>
        /// Returns null when the id is unset or no account in the list has that Id; if several
        /// accounts match, Find returns the first.
        /// </summary>
        public Account LastUsedAccount
        {
            get
            {
                if (string.IsNullOrEmpty(_lastUsedAccountId))
                    return null;

                return _accountsList?.Find(acc => acc.Id == _lastUsedAccountId);
            }
        }

        /// <summary>
        /// Gives an empty string rather than null when no last used account can be found.
        /// </summary>
        public string LastUsedLogin => LastUsedAccount?.Login ?? string.Empty;

        public Accounts()
        {
        }

        public void Add(LoginInfo account)
        {
            if (_accountsList == null)
                _accountsList = new List<Account>();

            // The password comes through GetPassword and most other fields come from
            // account.Account, so that nested object has to be set or this throws.
            _accountsList.Add(new Account()
            {
                Login = account.Login,
                Password = account.GetPassword(),
                Description = account.Description,
                ServerName = account.ServerName,
                UserName = account.Account.UserName,
                AccountingType = account.Account.AccountingType,
                Currency = account.Account.Currency,
                Leverage = account.Account.Leverage,
                MarginCallLevel = account.Account.MarginCallLevel,
                StopOutLevel = account.Account.StopOutLevel,
                AccountId = account.Account.AccountId
            });
        }

        public void Add(Account account)
        {
            if (_accountsList == null)
                _accountsList = new List<Account>();

            _accountsList.Add(account);
        }

        public string GetLastUsedAccountIdByServerName(string serverName)
        {
            if (!string.IsNullOrEmpty(serverName))
            {
                lock (Sync)
                {
                    // The comparison with true turns a null map into a miss, so an unknown server
                    // and a missing map both give null.
                    if (_lastUsedAccountIdByServerStorage?.TryGetValue(serverName, out var id) == true)
                        return id;
                }
            }

            return null;
        }

        public void SetLastUsedAccountIdByServerName(string serverName, string accountId)
        {
            if (!string.IsNullOrEmpty(serverName))
            {
                lock (Sync)
                {
                    if (_lastUsedAccountIdByServerStorage == null)
                        _lastUsedAccountIdByServerStorage = new Dictionary<string, string>();

                    // Indexer assignment adds or overwrites, so repeated calls for one server keep
                    // only the latest id; a null accountId is stored as is.
                    _lastUsedAccountIdByServerStorage[serverName] = accountId;
                }
            }
        }

        public IEnumerator<Account> GetEnumerator()
        {
            // A null list enumerates as empty instead of throwing.
            return (_accountsList ?? new List<Account>()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Static, so one lock guards the per-server maps of all Accounts instances.
        /// </summary>
        private static readonly object Sync = new object();
    }
}
