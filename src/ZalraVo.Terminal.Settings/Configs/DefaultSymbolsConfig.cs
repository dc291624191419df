/*
 * Stores lists of default symbols, one list per account type, in data-contract XML. LoadSymbols
 * reads the entries from a separate symbols file and SaveSymbols writes them back.
 * GetDefaultSymbolsByAccountType looks them up. The DefaultSymbols and Symbols getters replace a
 * null list with an empty one, so they never return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class DefaultSymbolsConfig : BaseConfig
    {
        [DataMember(Name = "DefaultSymbols")]
        private List<DefaultSymbols> _defaultSymbols = null;

        /// <summary>
        /// Creates and keeps an empty list on first read when the field is null, whether it was
        /// never set, missing from the XML, or assigned null.
        /// </summary>
        public List<DefaultSymbols> DefaultSymbols
        {
            get
            {
                if (_defaultSymbols == null)
                {
                    _defaultSymbols = new List<DefaultSymbols>();
                }

                return _defaultSymbols;
            }
            set
            {
                _defaultSymbols = value;
            }
        }

        internal override void LoadDefaults()
        {
            if (_defaultSymbols == null)
            {
                _defaultSymbols = new List<DefaultSymbols>();
            }
        }

        /// <summary>
        /// Serializes the list passed in, which need not be this instance's DefaultSymbols, to
        /// symbolsFile. Any exception goes to the Algo debug log and is not rethrown.
        /// </summary>
        public void SaveSymbols(List<DefaultSymbols> symbols, string symbolsFile)
        {
            try
            {
                DataContractXmlSerializer<List<DefaultSymbols>>.Serialize(symbols, symbolsFile);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Algo, ex.ToString());
            }
        }

        public void LoadSymbols(string symbolsFile)
        {
            try
            {
                // Assigns through the property. If Deserialize throws, the empty catch leaves the
                // previous list in place.
                DefaultSymbols = DataContractXmlSerializer<List<DefaultSymbols>>.Deserialize(symbolsFile);
            }
            catch
            {
            }
            // Covers Deserialize returning null, which would otherwise leave the field null.
            if (_defaultSymbols == null)
            {
                _defaultSymbols = new List<DefaultSymbols>();
            }
        }

        public DefaultSymbols GetDefaultSymbolsByAccountType(string accountType)
        {
            // Uses string equality, and the first matching entry wins if account types repeat.
            // Returns null when nothing matches. A null accountType matches an entry whose
            // AccountType is null.
            return DefaultSymbols.FirstOrDefault(x => { return x.AccountType == accountType; });
        }
    }

    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class DefaultSymbols
    {
        [DataMember(Name = "AccountType")]
        private string _accountType = null;

        [DataMember(Name = "Symbols")]
        private List<string> _symbols = null;

        public string AccountType
        {
            get
            {
                return _accountType;
            }
            set
            {
                _accountType = value;
            }
        }

        public List<string> Symbols
        {
            get
            {
                // Same lazy empty-list rule as DefaultSymbols, so callers can add symbols to a
                // freshly deserialized entry.
                if (_symbols == null)
                {
                    _symbols = new List<string>();
                }

                return _symbols;
            }
            set
            {
                _symbols = value;
            }
        }
    }
}
