/*
 * Represents one dividend payment and can be turned into a CorpAction for display, with a
 * localized description and a link back to this dividend. UpdateProperties swaps Symbol and
 * Currency for the instances held by the given providers, matched by name. When a lookup finds
 * nothing, the current ones are kept.
 */
using System;
using System.Text;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class Dividend : IEquatable<Dividend>, ICloneable, IConvertableToCorpAction
    {
        public long Id { get; set; }
        public Symbol Symbol { get; set; }
        public DateTime Time { get; set; }
        public double GrossRate { get; set; }
        public double Fee { get; set; }
        public Currency Currency { get; set; }

        public bool Equals(Dividend other)
        {
            if (ReferenceEquals(other, this))
                return true;

            // Currency defines no == operator of its own, so two currencies match only when they
            // are the same object.
            return other != null && Id == other.Id && Symbol == other.Symbol && Time == other.Time && GrossRate == other.GrossRate && Fee == other.Fee && Currency == other.Currency;
        }

        public object Clone()
        {
            return new Dividend()
            {
                Id = Id,
                Symbol = Symbol,
                Time = Time,
                GrossRate = GrossRate,
                Fee = Fee,
                Currency = Currency
            };
        }

        public CorpAction ToCorpAction(CorpActionTypes type)
        {
            var description = new StringBuilder();

            // Produces text such as "<ticker label>: X; <grossRate label>: 0.25 USD" for a rate of
            // 0.25 in a precision-2 currency named USD. The ticker part is left out when Symbol is
            // null. With no Currency, the rate is printed in general format followed by a space.
            if (Symbol != null)
                description.AppendFormat("{0}: {1}; ", LocalizeDictionary.GetLocalizedString("Strings", "ticker"), Symbol.UniqueName);
            description.AppendFormat("{0}: {1}", LocalizeDictionary.GetLocalizedString("Strings", "grossRate"), GrossRate.ToString(Currency?.GetFormat()) + " " + Currency?.Name);

            return new CorpAction()
            {
                Date = Time,
                Type = type,
                Symbol = Symbol,
                Symbols = Symbol?.DisplayName,
                Description = description.ToString(),
                LinkToAction = this
            };
        }

        /// <summary>
        /// Either provider may be null, in which case that property is left unchanged.
        /// </summary>
        public void UpdateProperties(ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            if (symbolProvider != null)
            {
                var symbol = symbolProvider.GetSymbolOrNull(Symbol?.UniqueName);
                if (symbol != null)
                    Symbol = symbol;
            }

            if (currencyProvider != null)
            {
                var currency = currencyProvider.GetCurrencyOrNull(Currency?.Name);
                if (currency != null)
                    Currency = currency;
            }
        }
    }
}
