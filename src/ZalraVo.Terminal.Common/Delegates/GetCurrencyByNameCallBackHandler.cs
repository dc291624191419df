/*
 * Callback mapping a currency name to an instance of the BusinessObjects Currency type.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate BusinessObjects.Currency GetCurrencyByNameCallBackHandler(string currencyName);
}
