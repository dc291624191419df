/*
 * Wraps a currency name for a list, with a separate item that stands for any currency.
 */
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public class CurrencyItemViewModel : ViewModelBase
    {
        public static CurrencyItemViewModel CreateCurrencyItem(string currency)
        {
            return new CurrencyItemViewModel {IsAnyCurrency = false, Currency = currency};
        }
        /// <summary>
        /// Currency holds a localized label here, not a currency name, so callers must test
        /// IsAnyCurrency rather than the text.
        /// </summary>
        public static CurrencyItemViewModel CreateAnyCurrencyItem()
        {
            var cuurencyItem = new CurrencyItemViewModel
            {
                IsAnyCurrency = true,
                Currency = WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "anyCurrency")
            };

            return cuurencyItem;
        }

        public bool IsAnyCurrency { get; private set; }

        public string Currency { get; private set; }
    }
}
