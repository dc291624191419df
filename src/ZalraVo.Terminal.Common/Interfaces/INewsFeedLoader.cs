/*
 * Declares a loader that takes a URL and a culture for each news kind: live news, crypto news,
 * crypto-panic news, forex analytics and the economic calendar. Each Request method returns void,
 * and the declared events carry the item collections. Favorites are added and removed per
 * NewsType, and the economic calendar's items, countries and currencies can be read back as
 * enumerables.
 */
using System.Collections.Generic;
using System.Globalization;

using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Miscellaneous;

namespace ZalraVo.Terminal.Common.Interfaces
{
	public interface INewsFeedLoader
    {   
        event RssFeedItemsEventHandler LiveNewsUpdateEvent;
        event RssFeedItemsEventHandler LiveCryptoNewsUpdateEvent;
        event CryptoPanicRssFeedItemsEventHandler CryptoPanicNewsUpdateEvent;
        event RssFeedItemsEventHandler ForexAnalyticsUpdateEvent;        
        event EconomicCalendarItemsEventHandler EconomicCalendarUpdateEvent;

        void LiveNewsRequest(string url, CultureInfo cultureInfo);
        void LiveCryptoNewsRequest(string url, CultureInfo cultureInfo);
        void ForexAnalyticsRequest(string url, CultureInfo cultureInfo);
        /// <summary>
        /// Also takes country codes, and settingsChanged is false when the caller omits it.
        /// </summary>
        void EconomicCalendarRequest(string url, CultureInfo cultureInfo, IEnumerable<string> countryCodes, bool settingsChanged = false);
        void CryptoPanicNewsRequest(string url, CultureInfo cultureInfo);

        void AddFavoriteRssFeedItem(RssFeedItem feedItem, NewsType newsType);
        void RemoveFavoriteRssFeedItem(RssFeedItem feedItem, NewsType newsType);

        IEnumerable<EconomicCalendarItem> GetEconomicCalendarItems();
        IEnumerable<EconomicCalendarCountry> GetEconomicCalendarCountries();
        IEnumerable<string> GetEconomicCalendarCurrencies();
    }
}
