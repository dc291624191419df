/*
 * Helpers that build and search the symbol and mapping choices for algo setup views.
 * GetAvaliableSymbols produces a picker list that always contains the main-symbol placeholder. The
 * symbol lookups match on both Origin and Name. The mapping lookup falls back from the requested
 * key to the default mapping's key, and then to the default mapping itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public static class AlgoViewModelExtensions
    {
        public static IReadOnlyList<AlgoSymbolConfigViewModel> GetAvaliableSymbols(this AlgoAccountMetadataInfo metadata, AlgoSymbolConfig defaultSymbol)
        {
            // Metadata symbols are sorted by name and cloned before being wrapped.
            var availableSymbols = metadata?.Symbols?.OrderBy(u => u.Name).Select(c => new AlgoSymbolConfigViewModel(c.Clone())).ToList();
            // When the metadata has no symbols, the list falls back to the default symbol alone.
            if (availableSymbols == null || availableSymbols.Count == 0)
                availableSymbols = new List<AlgoSymbolConfigViewModel>() { new AlgoSymbolConfigViewModel(defaultSymbol) };
            // The placeholder is inserted at index 0 only when absent; for example, [EURUSD]
            // becomes [placeholder, EURUSD], while a list that already holds it is unchanged.
            if (!ContainMainSymbol(availableSymbols))
                availableSymbols.Insert(0, new AlgoSymbolConfigViewModel(AlgoSymbolConfig.SpecialSymbols.MainSymbolPlaceholder));
            return availableSymbols;
        }

        public static AlgoSymbolConfigViewModel GetSymbolOrDefault(this IEnumerable<AlgoSymbolConfigViewModel> availableSymbols, AlgoSymbolConfig symbol)
        {
            if (symbol == null)
                return null;
            return availableSymbols.FirstOrDefault(s => s.Origin == symbol.Origin && s.Name == symbol.Name);
        }

        /// <summary>
        /// Unlike GetSymbolOrDefault, a null or unmatched symbol yields the first entry, so the
        /// result is null only for an empty sequence.
        /// </summary>
        public static AlgoSymbolConfigViewModel GetSymbolOrAny(this IEnumerable<AlgoSymbolConfigViewModel> availableSymbols, AlgoSymbolConfig symbol)
        {
            if (symbol == null)
                return availableSymbols.FirstOrDefault();
            return availableSymbols.FirstOrDefault(s => s.Origin == symbol.Origin && s.Name == symbol.Name) ?? availableSymbols.FirstOrDefault();
        }

        public static bool ContainMainSymbol(this IReadOnlyList<AlgoSymbolConfigViewModel> availableSymbols)
        {
            return GetMainSymbolOrNull(availableSymbols) != null;
        }

        public static AlgoSymbolConfigViewModel GetMainSymbolOrNull(this IReadOnlyList<AlgoSymbolConfigViewModel> availableSymbols)
        {
            return availableSymbols.FirstOrDefault(u => u.Name == AlgoSymbolConfig.SpecialSymbols.MainSymbolPlaceholder.Name && u.Origin == AlgoSymbolConfig.SpecialSymbols.MainSymbolPlaceholder.Origin);
        }

        public static AlgoMappingInfo GetMappingOrDefault(this IEnumerable<AlgoMappingInfo> mappings, AlgoMappingKey mappingKey, AlgoMappingInfo defaultMapping)
        {
            if (mappings == null)
                return defaultMapping;
            if (mappingKey == null)
                return mappings.GetMappingOrItself(defaultMapping);
            // Example: if key K1 is missing and the default mapping has key K2, the stored entry
            // with K2 is returned. If K2 is missing too, defaultMapping itself is returned.
            return mappings.FirstOrDefault(m => m.Key.Equals(mappingKey)) ?? mappings.GetMappingOrItself(defaultMapping);
        }

        private static AlgoMappingInfo GetMappingOrItself(this IEnumerable<AlgoMappingInfo> mappings, AlgoMappingInfo mapping)
        {
            if (mappings == null)
                return mapping;
            if (mapping == null)
                return null;
            // Prefers the list's own instance with an equal key over the mapping passed in.
            return mappings.FirstOrDefault(m => m.Key.Equals(mapping.Key)) ?? mapping;
        }

        public static AlgoSymbolConfig ToSymbolConfig(this ISymbolKey symbolKey)
        {
            if (symbolKey == null)
                return null;
            return new AlgoSymbolConfig { Name = symbolKey.Name, Origin = symbolKey.Origin };
        }
    }
}
