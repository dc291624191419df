/*
 * Shared state for one account session: account info, symbol and currency tables, throttling
 * limits and symbols tracked for own-trade time and sales. Currency lookups never throw, and they
 * fall back to null or a default precision when a name is null, unknown or the table is null.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.BusinessAdapter.FDKSource;
using FDK2 = ZalraVo.FDK.Common;

namespace ZalraVo.Terminal.BusinessAdapter
{
    internal class TradingData : ICurrencyProvider
    {
        public AccountInfo _accountInfo;
        public AccountInfo AccountInfo
        {
            get
            {
                return _accountInfo;
            }
            set
            {
                // Assigning an account resets the throttling counter from its limits. Assigning
                // null keeps the current counter unchanged.
                _accountInfo = value;
                if (_accountInfo != null)
                    ThrottlingCounter.Init(_accountInfo.Throttling);
            }
        }
        private Dictionary<string, Symbol> _symbols = new Dictionary<string, Symbol>();
        /// <summary>
        /// The whole dictionary can be replaced, so callers holding the old reference keep seeing
        /// the old symbols.
        /// </summary>
        public Dictionary<string, Symbol> Symbols
        {
            get
            {
                return _symbols;
            }
            set
            {
                _symbols = value;
            }
        }

        private Dictionary<string, Currency> _currencies = new Dictionary<string, Currency>();
        public Dictionary<string, Currency> Currencies
        {
            get
            {
                return _currencies;
            }
            set
            {
                _currencies = value;
            }
        }

        public Currency GetCurrencyOrNull(string currencyName)
        {
            try
            {
                if (Currencies != null && currencyName != null && Currencies.ContainsKey(currencyName))
                    return Currencies[currencyName];
            }
            catch { }
            return null;
        }

        public int GetPrecisionByCurrency(string currency)
        {
            // A null name gives precision 2. A known name gives that currency's own precision, and
            // any other name falls to Currency.GetDefaultPrecisionByCurrency.
            if (currency == null) return 2;
            try
            {
                if (Currencies != null && Currencies.ContainsKey(currency))
                    return Currencies[currency].Precision;
            }
            catch { }
            return Currency.GetDefaultPrecisionByCurrency(currency);
        }

        public string GetCurrencyDescription(string currency)
        {
            try
            {
                // Null or empty names return null without touching the table.
                if (!string.IsNullOrEmpty(currency) && Currencies != null && Currencies.ContainsKey(currency))
                    return Currencies[currency].Description;
            }
            catch { }
            return null;
        }

        public ThrottlingCounter ThrottlingCounter { get; set; } = new ThrottlingCounter();

        /// <summary>
        /// Exposes the live set itself, so callers can add to or clear it directly.
        /// </summary>
        public HashSet<string> TnsMyTradeSymbols => _tnsMyTradeSymbols;

        public bool IsTnsSymbolListEmpty => _tnsMyTradeSymbols.Count == 0;

        private HashSet<string> _tnsMyTradeSymbols = new HashSet<string>();
    }
}
