/*
 * Lookup contract mapping a currency name to a Currency object.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ICurrencyProvider
    {
        Currency GetCurrencyOrNull(string currencyName);
    }
}
