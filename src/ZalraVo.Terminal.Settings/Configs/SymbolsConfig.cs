/*
 * Stores symbol lists per trading account, keyed by login name plus server name, in a file of
 * their own. LoadSymbols replaces the whole list from that file. SaveSymbolsProfile merges one
 * profile and writes the whole list back. The lookups pick a profile by account; one of them uses
 * the last used account from the global Config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class SymbolsConfig : BaseConfig
    {
        [DataMember(Name="Symbols")]
        private List<SymbolsProfile> _symbols = new List<SymbolsProfile>();

        public List<SymbolsProfile> Symbols => _symbols;

        internal override void LoadDefaults()
        {
            if (_symbols == null)
                _symbols = new List<SymbolsProfile>();
        }

        public void LoadSymbols(String symbolsFile)
        {
            try
            {
                // Any read or parse failure is swallowed and leaves the previous list in place;
                // the null check below also covers a file that yields null.
                _symbols = DataContractXmlSerializer<List<SymbolsProfile>>.Deserialize(symbolsFile);
            }
            catch
            {
            }
            
            if (_symbols == null)
                _symbols = new List<SymbolsProfile>();
        }

        public void SaveSymbolsProfile(SymbolsProfile symbolsProfile, string symbolsFile)
        {
            // A profile for the same account is updated in place, but only its two lists, so any
            // other data it holds is kept.
            var old = _symbols.FirstOrDefault(x => x.LoginName == symbolsProfile.LoginName && x.ServerName == symbolsProfile.ServerName);

            if (old != null)
            {
                old.SymbolsList = symbolsProfile.SymbolsList;
                old.HiddenCurrencyList = symbolsProfile.HiddenCurrencyList;
            }
            else
            {
                _symbols.Add(symbolsProfile);
            }

            // Write failures are only logged at Debug level, so the in-memory list stays changed
            // even when the file is not.
            try
            {
                DataContractXmlSerializer<List<SymbolsProfile>>.Serialize(_symbols, symbolsFile);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.SymbolsConfig, ex.ToString());
            }
        }

        public SymbolsProfile GetSymbolsForCurrentAccount()
        {
            // With no last used account both values are null, and only a profile whose login and
            // server are both null would match.
            var currentLogin = Config.Instance.Connection.Accounts.LastUsedAccount?.Login;
            var currentServer = Config.Instance.Connection.Accounts.LastUsedAccount?.ServerName;

            return _symbols.FirstOrDefault(x => x.LoginName == currentLogin && x.ServerName == currentServer);
        }

        public SymbolsProfile GetSymbolsByAccountInfo(string login, string server)
        {
            return _symbols.FirstOrDefault(x => x.LoginName == login && x.ServerName == server);
        }
    }
}
