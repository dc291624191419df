/*
 * Describe which bars are wanted. BarParameters pairs one bar period with one price type, and
 * BarParametersBySymbol groups a list of them for one symbol under a subscription mode. Both are
 * read-only after construction, but the list is stored as passed, so whoever holds it can still
 * change it.
 */
using System.Collections.Generic;
using System.Text;

namespace ZalraVo.Terminal.Common
{
    public class BarParameters
    {
        public BarParameters(BarPeriod barPeriod, ZalraVo.Terminal.Common.BusinessObjects.PriceType priceType)
        {
            BarPeriod = barPeriod;
            PriceType = priceType;
        }
        public BarPeriod BarPeriod { get; }
        public BusinessObjects.PriceType PriceType { get; }
        public override string ToString()
        {
            return string.Format("BarPeriod={0} PriceType={1}", this.BarPeriod, this.PriceType);
        }

    }

    public class BarParametersBySymbol
    {
        public string Symbol { get; }
        public List<BarParameters> Parameters { get; }
        public BarSubscriptionMode Mode { get; }

        public BarParametersBySymbol(string symbol, List<BarParameters> parameters, BarSubscriptionMode mode)
        {
            Symbol = symbol;
            Parameters = parameters;
            Mode = mode;
        }

        public override string ToString()
        {
            var strBuilder = new StringBuilder();
            strBuilder.AppendFormat("Symbol {0} (Mode {1}): ", Symbol, Mode);
            // Each entry is followed by ", ", so the text ends with a separator; an empty list
            // leaves only the header, and a null list throws.
            foreach (var param in Parameters)
            {
                strBuilder.AppendFormat("{0}, ", param.ToString());
            }
            return strBuilder.ToString();
        }
    }
}
