/*
 * Describes a split corporate action that affects one symbol plus lists of symbol names, display
 * names and currencies. Two splits compare by their scalar values and name lists. Clone gives a
 * shallow copy. ToCorpAction turns a split into a CorpAction row whose symbol and asset texts are
 * joined from SymbolDisplayNames and Currencies, and whose description carries a localized ratio.
 * UpdateSymbolProperties swaps in the provider's current Symbol and rebuilds both display-name
 * lists from the raw name lists. Call it before ToCorpAction so the joined symbol text shows
 * provider display names rather than stale ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class Split : IEquatable<Split>, ICloneable, IConvertableToCorpAction
    {
        public long Id { get; set; }
        /// <summary>
        /// Symbol split trading day
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Factor from which split performed
        /// </summary>
        public double FromFactor { get; set; }
        /// <summary>
        /// Factor to which split performed
        /// </summary>
        public double ToFactor { get; set; }
        /// <summary>
        /// Ratio splits source to target currency
        /// </summary>
        public double Ratio { get; set; }
        /// <summary>
        /// Symbol split affects
        /// </summary>
        public Symbol Symbol { get; set; }
        /// <summary>
        /// List of Symbol names split affects
        /// </summary>
        public List<string> Symbols { get; set; }
        /// <summary>
        /// List of Symbol display names split affects
        /// </summary>
        public List<string> SymbolDisplayNames { get; set; }
        /// <summary>
        /// List of currencies split affects
        /// </summary>
        public List<string> Currencies { get; set; }
        /// <summary>
        /// List of Symbol names split affects but do not affect client quote history
        /// </summary>
        public List<string> SymbolsNotAffectQH { get; set; }
        /// <summary>
        /// List of Symbol display names split affects but do not affect client quote history
        /// </summary>
        public List<string> SymbolDisplayNamesNotAffectQH { get; set; }

        /// <summary>
        /// The single Symbol reference is not part of the comparison, so two splits that differ
        /// only in that object are equal. The five string lists are checked with
        /// CollectionExtensions.Equals, and the doubles are checked with exact inequality.
        /// </summary>
        public bool Equals(Split other)
        {
            if (ReferenceEquals(other, this))
                return true;
            if (other == null ||
                Id != other.Id ||
                StartTime != other.StartTime ||
                FromFactor != other.FromFactor ||
                ToFactor != other.ToFactor ||
                Ratio != other.Ratio ||
                !Extensions.CollectionExtensions.Equals<string>(Symbols, other.Symbols) ||
                !Extensions.CollectionExtensions.Equals<string>(SymbolDisplayNames, other.SymbolDisplayNames) ||
                !Extensions.CollectionExtensions.Equals<string>(Currencies, other.Currencies) ||
                !Extensions.CollectionExtensions.Equals<string>(SymbolsNotAffectQH, other.SymbolsNotAffectQH) ||
                !Extensions.CollectionExtensions.Equals<string>(SymbolDisplayNamesNotAffectQH, other.SymbolDisplayNamesNotAffectQH))
                return false;

            return true;
        }

        /// <summary>
        /// Only the top-level object is new: the clone shares the Symbol object and all five
        /// List&lt;string&gt; instances with the original, so adding to a list on one shows up on
        /// the other.
        /// </summary>
        public object Clone()
        {
            return new Split
            {
                Id = Id,
                StartTime = StartTime,
                FromFactor = FromFactor,
                ToFactor = ToFactor,
                Ratio = Ratio,
                Symbol = Symbol,
                Symbols = Symbols,
                SymbolDisplayNames = SymbolDisplayNames,
                Currencies = Currencies,
                SymbolsNotAffectQH = SymbolsNotAffectQH,
                SymbolDisplayNamesNotAffectQH = SymbolDisplayNamesNotAffectQH
            };
        }

        #region IConvertableToCorpAction

        /// <summary>
        /// String.Join throws ArgumentNullException if SymbolDisplayNames or Currencies is null, so
        /// both must be set first. For a Ratio of 0.5 the description reads "&lt;localized
        /// ratio&gt;: 0.5", and the invariant culture keeps the dot as the decimal separator in
        /// every UI language. LinkToAction points back to this split.
        /// </summary>
        public CorpAction ToCorpAction(CorpActionTypes type)
        {
            return new CorpAction
            {
                Date = StartTime,
                Type = type,
                Symbol = Symbol,
                Symbols = String.Join(", ", SymbolDisplayNames),
                Assets = String.Join(", ", Currencies),
                Description = string.Format("{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "ratio", null), Ratio.ToString(CultureInfo.InvariantCulture)),
                LinkToAction = this
            };
        }

        /// <summary>
        /// Does nothing for a null provider. When Symbol is null, a null name is passed to the
        /// provider. If the provider finds no symbol, the old Symbol is kept. Each display-name
        /// list is rebuilt only when its matching name list exists. Currencies are never touched.
        /// </summary>
        public void UpdateSymbolProperties(ISymbolProvider symbolProvider)
        {
            if (symbolProvider != null)
            {
                var updatedSymbol = symbolProvider.GetSymbolOrNull(Symbol?.UniqueName);
                if (updatedSymbol != null)
                    Symbol = updatedSymbol;

                if (Symbols != null)
                    SymbolDisplayNames = GetSymbolDisplayNames(Symbols, symbolProvider);

                if (SymbolsNotAffectQH != null)
                    SymbolDisplayNamesNotAffectQH = GetSymbolDisplayNames(SymbolsNotAffectQH, symbolProvider);
            }
        }

        /// <summary>
        /// Keeps the order and count of the input and falls back to the raw name for any symbol the
        /// provider does not know. For example, ["A","B"] where only A resolves, with display name
        /// "A1", gives ["A1","B"]. A null input yields an empty list.
        /// </summary>
        private List<string> GetSymbolDisplayNames(List<string> names, ISymbolProvider symbolProvider)
        {
            if (names == null)
                return new List<string>();

            var res = new List<string>(names.Count);
            foreach (var name in names)
            {
                var symbol = symbolProvider.GetSymbolOrNull(name);
                if (symbol != null)
                    res.Add(symbol.DisplayName);
                else
                    res.Add(name);
            }

            return res;
        }

        #endregion
    }
}
