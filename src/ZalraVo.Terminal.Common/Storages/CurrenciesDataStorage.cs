/*
 * Currency storage keyed by name, built on TypeDataStorage and hidden from display. Lookups fall
 * back to Currency.Default unless the caller asks for null, and a bulk update replaces the whole
 * content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Storages
{
    public class CurrenciesDataStorage : TypeDataStorage, ICurrencyProvider
    {
        public CurrenciesDataStorage()
        {
            _storageName = "Currencies";
            _storageDesc = "Currencies Storage. Holds currencies and their properties.";
        }

        /// <summary>
        /// Always false; setting it throws.
        /// </summary>
        public override bool IsShow
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }

        public bool Put(string objectName, Currency storeObject)
        {
            return Put(objectName, storeObject, false);
        }

        /// <summary>
        /// A null name, a missing name, or a stored value that is not a Currency all give
        /// Currency.Default, or null when the flag is false.
        /// </summary>
        public Currency Get(string objectName, bool isReturnDefaultSymbolIfNotFound = true)
        {
            var result = base.Get(objectName) as Currency;

            if (result == null)
            {
                if (!isReturnDefaultSymbolIfNotFound)
                    return null;
                
                result = Currency.Default;
            }

            return result;
        }

        public void UpdateAll(IEnumerable<Tuple<string, Currency>> currenciesToStore)
        {
            // Widens each pair to object form. The base then clears the storage, stores every pair
            // and raises one update event.
            UpdateAll(currenciesToStore.Select(pair => new Tuple<string, object>(pair.Item1, pair.Item2)));
        }

        public Currency GetCurrencyOrNull(string currencyName)
        {
            return Get(currencyName, false);
        }
    }
}
