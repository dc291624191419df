/*
 * Symbol storage keyed by name, built on TypeDataStorage and hidden from display, with typed Put,
 * Get and bulk update. Get substitutes Symbol.Default for any miss unless asked for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Storages
{
    public class SymbolsDataStorage : TypeDataStorage, ISymbolProvider
    {
        public SymbolsDataStorage()
        {
            _storageName = "Symbols";
            _storageDesc = "Symbols Storage. Holds symbols and their properties.";
        }
        
        /// <summary>
        /// Always false; setting it throws.
        /// </summary>
        public override bool IsShow
        {
            get { return false; }
            set { throw new NotImplementedException(); }
        }
        
        /// <summary>
        /// Stores or overwrites without asking for expansion in the update event.
        /// </summary>
        public bool Put(string objectName, Symbol storeObject)
        {
            return Put(objectName, storeObject, false);
        }

        /// <summary>
        /// Converts each pair to object form. The base then clears everything, stores the pairs and
        /// raises a single update event.
        /// </summary>
        public void UpdateAll(IEnumerable<Tuple<string, Symbol>> symbolsToStore)
        {
            UpdateAll(symbolsToStore.Select(pair => new Tuple<string, object>(pair.Item1, pair.Item2)));
        }

        /// <summary>
        /// A null name, a missing name, or a stored value that is not a Symbol gives
        /// Symbol.Default, or null when the flag is false.
        /// </summary>
        public Symbol Get(string objectName, bool isReturnDefaultSymbolIfNotFound = true)
        {
            var result = base.Get(objectName) as Symbol;

            if (result == null)
            {
                if (!isReturnDefaultSymbolIfNotFound)
                    return null;
                result = Symbol.Default;
            }

            return result;
        }

        public Symbol GetSymbolOrNull(string symbolName)
        {
            return Get(symbolName, false);
        }
    }
}
