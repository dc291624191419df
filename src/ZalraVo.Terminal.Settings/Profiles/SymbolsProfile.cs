/*
 * Groups the symbol settings and hidden currency names saved for one server and login. Both lists
 * are created in the constructor and recreated by the public getters if null, which covers data
 * deserialized without running the constructor. The indexer and the update, remove and clear
 * methods use the fields directly and do nothing when a list is null. Lookups match
 * UniqueSymbolName exactly and take the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Name = "SymbolsProfile", Namespace = "ZalraVo.Terminal")]
    public class SymbolsProfile : IEnumerable<SymbolProfile>
    {
        [DataMember(Name = "Server")]
        private string _serverName;
        [DataMember(Name = "Login")]
        private string _loginName;
        [DataMember(Name = "Symbols")]
        private List<SymbolProfile> _symbolsList;
        [DataMember(Name = "HiddenCurrencies")]
        private List<string> _hiddenCurrencyList;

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

        public List<SymbolProfile> SymbolsList
        {
            get => _symbolsList ?? (_symbolsList = new List<SymbolProfile>());
            set => _symbolsList = value;
        }

        public List<string> HiddenCurrencyList
        {
            get => _hiddenCurrencyList ?? (_hiddenCurrencyList = new List<string>());
            set => _hiddenCurrencyList = value;
        }

        public SymbolsProfile()
        {
            _symbolsList = new List<SymbolProfile>();
            _hiddenCurrencyList = new List<string>();
        }

        public SymbolProfile this[string symbolName]
        {
            // Returns null when no symbol matches or the list is null.
            get { return _symbolsList?.Find(s => s.UniqueSymbolName == symbolName); }
        }

        public void Add(SymbolProfile symbol)
        {
            // Goes through the property, so adding works even when the list was null.
            SymbolsList.Add(symbol);
        }

        public void Remove(SymbolProfile symbol)
        {
            _symbolsList?.Remove(symbol);
        }

        /// <summary>
        /// Replaces the whole entry in place, keeping list order. An unmatched name gives a null
        /// item, IndexOf then returns -1, and nothing changes.
        /// </summary>
        public void UpdateSymbolProfile(string uniqueSymbolName, SymbolProfile newItem)
        {
            if (_symbolsList != null)
            {
                var item = _symbolsList.FirstOrDefault(i => i.UniqueSymbolName == uniqueSymbolName);
                var index = _symbolsList.IndexOf(item);
                if (index != -1)
                    _symbolsList[index] = newItem;
            }
        }

        /// <summary>
        /// Copies newItem's settings into every entry in place through UpdateSettings, keeping each
        /// entry's name and visibility.
        /// </summary>
        public void UpdateAllSymbolProfiles(SymbolProfile newItem)
        {
            if (_symbolsList != null)
                foreach (var i in _symbolsList)
                    i.UpdateSettings(newItem);
        }

        /// <summary>
        /// Clears only the symbol list; hidden currencies are kept.
        /// </summary>
        public void Clear()
        {
            _symbolsList?.Clear();
        }

        /// <summary>
        /// Goes through SymbolsList, so a missing list yields an empty sequence.
        /// </summary>
        public IEnumerator<SymbolProfile> GetEnumerator()
        {
            return SymbolsList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Also goes through the property, so a null list enumerates as empty here too.
            return SymbolsList.GetEnumerator();
        }
    }
}
