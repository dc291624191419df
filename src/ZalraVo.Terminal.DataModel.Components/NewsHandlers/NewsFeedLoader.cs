/*
 * Fetches news feeds and an economic calendar over HTTP on thread-pool tasks, turns JSON or HTML
 * replies into item lists, and hands them to subscribers through events. Every download passes
 * through GetStringAsync and Deserialize, which log a failure and return null, so each caller
 * falls back to an empty list instead of throwing. The crypto feed items, the calendar items and
 * the alert window are shared between request tasks and a periodic timer, all guarded by one lock,
 * and events are raised after the lock is released. Calendar alerts only start after
 * InitEconomicCalendar has created the timer. Favorites live in the configuration's news profile
 * and are saved after each change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components.NewsHandlers
{
    /// <summary>
    /// Loads news articles, crypto news and the economic calendar over http and reports each load
    /// through its event; a failed load reports an empty list, so a waiting view stops loading.
    /// The calendar is also watched: when an event's time comes, EconomicCalendarEvent fires once
    /// for it.
    /// </summary>
    public class NewsFeedLoader : INewsFeedLoader
    {
        /// <summary>
        /// Each event starts with an empty handler, so it always has at least one target before any
        /// view subscribes.
        /// </summary>
        public event RssFeedItemsEventHandler LiveNewsUpdateEvent = a => { };
        public event RssFeedItemsEventHandler LiveCryptoNewsUpdateEvent = a => { };
        public event CryptoPanicRssFeedItemsEventHandler CryptoPanicNewsUpdateEvent = (a, b) => { };
        public event RssFeedItemsEventHandler ForexAnalyticsUpdateEvent = a => { };
        public event EconomicCalendarItemsEventHandler EconomicCalendarUpdateEvent = a => { };
        public event EconomicCalendarEventHandler EconomicCalendarEvent = a => { };

        /// <summary>
        /// How often the timer looks for due calendar events, so an alert can come up to this long
        /// after the event's time.
        /// </summary>
        private static readonly TimeSpan EconomicCalendarCheckPeriod = TimeSpan.FromSeconds(30);

        /// <summary>
        /// One client is shared by all requests, which may run at the same time on different tasks.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient(HttpClientExtensions.CreatePooledConnectionHandler());
        private readonly object _locker = new object();
        /// <summary>
        /// Replaced as a whole on each calendar load; only IsAlertTriggered is changed in place,
        /// under _locker, and callers receive clones.
        /// </summary>
        private List<EconomicCalendarItem> _economicCalendarItems = new List<EconomicCalendarItem>();
        /// <summary>
        /// Newly seen items come first, and the list is capped at MaxCryptoPanicFeedItemsCount.
        /// </summary>
        private List<RssFeedItem> _cryptoPanicItems = new List<RssFeedItem>();
        /// <summary>
        /// The full url of the last crypto load, language included; a different url on the next
        /// load means a full replacement.
        /// </summary>
        private string _cryptoPanicUrl;
        private Timer _economicCalendarTimer;
        /// <summary>
        /// Exclusive lower bound of the time window the next check scans.
        /// </summary>
        private DateTime _lastEconomicCalendarCheckUtc;

        #region News

        public void LiveNewsRequest(string url, CultureInfo cultureInfo)
        {
            RequestArticles(url, cultureInfo, items => LiveNewsUpdateEvent?.Invoke(items));
        }

        public void LiveCryptoNewsRequest(string url, CultureInfo cultureInfo)
        {
            RequestArticles(url, cultureInfo, items => LiveCryptoNewsUpdateEvent?.Invoke(items));
        }

        public void ForexAnalyticsRequest(string url, CultureInfo cultureInfo)
        {
            RequestArticles(url, cultureInfo, items => ForexAnalyticsUpdateEvent?.Invoke(items));
        }

        /// <summary>
        /// Returns at once; report runs on a thread-pool thread, not on the UI thread, so handlers
        /// must marshal to the UI themselves.
        /// </summary>
        private void RequestArticles(string url, CultureInfo cultureInfo, Action<List<RssFeedItem>> report)
        {
            Task.Run(async () =>
            {
                var json = await GetStringAsync(url.ToUrlWithCulture(cultureInfo?.Name ?? string.Empty));
                var collection = Deserialize<SpotfxNewsCollection>(json);
                // Null entries in the reply are dropped; a failed download or a bad reply reports
                // an empty list.
                report(collection?.Articles?.Where(a => a != null).ToList() ?? new List<RssFeedItem>());
            });
        }

        /// <summary>
        /// The first load, or a load in another language, replaces the list (isAllItemsUpdated);
        /// a later one reports only the items not seen yet.
        /// </summary>
        public void CryptoPanicNewsRequest(string url, CultureInfo cultureInfo)
        {
            var requestUrl = url.ToCryptoPanicUrlWithCulture(cultureInfo?.TwoLetterISOLanguageName ?? "en");
            Task.Run(async () =>
            {
                var response = Deserialize<CryptoPanicNewsFeedResponse>(await GetStringAsync(requestUrl));
                var items = response?.Results?.Where(i => i != null).Select(i => i.ToRssFeedItem()).ToList() ?? new List<RssFeedItem>();

                List<RssFeedItem> result;
                bool isAllItemsUpdated;
                lock (_locker)
                {
                    // Example: the first load of url A is full; the next load of A is incremental;
                    // a load of B after a language change is full again. If the held list is
                    // empty, as after a reply with no items, the next load is also full.
                    isAllItemsUpdated = _cryptoPanicUrl != requestUrl || _cryptoPanicItems.Count == 0;
                    if (isAllItemsUpdated)
                    {
                        result = items.Take(NewsConstants.MaxCryptoPanicFeedItemsCount).ToList();
                        _cryptoPanicItems = result.ToList();
                    }
                    else
                    {
                        var known = new HashSet<string>(_cryptoPanicItems.Select(i => i.Guid));
                        // Example: held [x, y] and reply [z, x, y] give the result [z], and the
                        // held list becomes [z, x, y] before the cap is applied.
                        result = items.Where(i => !known.Contains(i.Guid)).ToList();
                        _cryptoPanicItems = result.Concat(_cryptoPanicItems).Take(NewsConstants.MaxCryptoPanicFeedItemsCount).ToList();
                    }
                    // Recorded even when the load failed, so a later load of the same url is full
                    // only if nothing is held.
                    _cryptoPanicUrl = requestUrl;
                }

                // Raised outside the lock, so a handler may call back into this loader without
                // deadlocking.
                CryptoPanicNewsUpdateEvent?.Invoke(result, isAllItemsUpdated);
            });
        }

        public void AddFavoriteRssFeedItem(RssFeedItem feedItem, NewsType newsType)
        {
            var favorites = GetFavorites(newsType);
            // An item already held, matched by Guid, is ignored and nothing is saved.
            if (feedItem == null || favorites == null || favorites.Any(f => f.Guid == feedItem.Guid))
                return;

            favorites.Add(feedItem);
            Config.Instance.SaveFavoriteNewsProfile(Config.Instance.NewsConfig.FavoriteNews);
        }

        public void RemoveFavoriteRssFeedItem(RssFeedItem feedItem, NewsType newsType)
        {
            var favorites = GetFavorites(newsType);
            // RemoveAll returns the count removed; the profile is saved only when something was
            // removed.
            if (feedItem == null || favorites == null || favorites.RemoveAll(f => f.Guid == feedItem.Guid) == 0)
                return;

            Config.Instance.SaveFavoriteNewsProfile(Config.Instance.NewsConfig.FavoriteNews);
        }

        /// <summary>
        /// Other news types have no favorites list; null makes adding and removing do nothing.
        /// </summary>
        private static List<RssFeedItem> GetFavorites(NewsType newsType)
        {
            var profile = Config.Instance.NewsConfig.FavoriteNews;
            switch (newsType)
            {
                case NewsType.LiveNews:
                    return profile.FavoriteLiveNews;
                case NewsType.LiveCryptoNews:
                    return profile.FavoriteLiveCryptoNews;
                case NewsType.ForexAnalytics:
                    return profile.FavoriteForexAnalytics;
                default:
                    return null;
            }
        }

        #endregion

        #region Economic calendar

        /// <summary>
        /// Loads the calendar with the configured language and countries and starts watching it.
        /// </summary>
        public void InitEconomicCalendar()
        {
            var newsConfig = Config.Instance.NewsConfig;
            // The timer below starts even when the calendar is disabled; with no items held, its
            // checks find nothing due.
            if (newsConfig.EnableEconomicCalendar)
                EconomicCalendarRequest(NewsConstants.EconomicCalendarUrl, newsConfig.EconomicCalendarLanguage.GetCultureInfo(), newsConfig.CalendarCountryCodes);

            lock (_locker)
            {
                // Repeated calls keep the first timer instead of starting a second one.
                if (_economicCalendarTimer == null)
                {
                    // Events that were over before the calendar was watched raise nothing.
                    _lastEconomicCalendarCheckUtc = DateTime.UtcNow;
                    // The first check runs one period after start.
                    _economicCalendarTimer = new Timer(_ => CheckEconomicCalendarEvents(DateTime.UtcNow), null, EconomicCalendarCheckPeriod, EconomicCalendarCheckPeriod);
                }
            }
        }

        /// <summary>
        /// The calendar is an html table whose columns come in the order the url's "columns"
        /// parameter names them. Items of other countries than countryCodes are left out. An item
        /// that was already held keeps its triggered mark, unless the settings changed.
        /// </summary>
        public void EconomicCalendarRequest(string url, CultureInfo cultureInfo, IEnumerable<string> countryCodes, bool settingsChanged = false)
        {
            var requestUrl = url.ToUrlWithCulture(cultureInfo?.Name ?? string.Empty);
            // A null list means no country filter, while an empty list filters out every item;
            // codes are matched ignoring case.
            var codes = countryCodes == null ? null : new HashSet<string>(countryCodes, StringComparer.OrdinalIgnoreCase);
            Task.Run(async () =>
            {
                var html = await GetStringAsync(requestUrl);
                // The column order is read from the url as given, before culture is added, and a
                // null culture parses with the invariant one.
                var items = ParseEconomicCalendar(html, url.GetQueryParameter("columns"), cultureInfo ?? CultureInfo.InvariantCulture)
                    .Where(i => codes == null || (i.CountryCode != null && codes.Contains(i.CountryCode)))
                    .Take(NewsConstants.MaxEconomicCalendarItemsCount)
                    .ToList();

                List<EconomicCalendarItem> result;
                lock (_locker)
                {
                    // Marks are carried over by Id, so an event already alerted still shows as
                    // triggered after a reload; with settingsChanged every item starts unmarked.
                    if (!settingsChanged)
                    {
                        var triggered = new HashSet<string>(_economicCalendarItems.Where(i => i.IsAlertTriggered).Select(i => i.Id));
                        foreach (var item in items)
                            item.IsAlertTriggered = triggered.Contains(item.Id);
                    }
                    _economicCalendarItems = items;
                    // Subscribers get clones, so changes they make never reach the held items.
                    result = items.Select(i => (EconomicCalendarItem)i.Clone()).ToList();
                }

                EconomicCalendarUpdateEvent?.Invoke(result);
            });
        }

        public IEnumerable<EconomicCalendarItem> GetEconomicCalendarItems()
        {
            lock (_locker)
                return _economicCalendarItems.Select(i => (EconomicCalendarItem)i.Clone()).ToList();
        }

        public IEnumerable<EconomicCalendarCountry> GetEconomicCalendarCountries()
        {
            // Codes are grouped ignoring case, and each group's name and currency come from its
            // first item.
            lock (_locker)
                return _economicCalendarItems.Where(i => !string.IsNullOrEmpty(i.CountryCode))
                    .GroupBy(i => i.CountryCode, StringComparer.OrdinalIgnoreCase)
                    .Select(g => new EconomicCalendarCountry { Code = g.Key, Country = g.First().CountryName, Currency = g.First().CountryCurrency })
                    .ToList();
        }

        public IEnumerable<string> GetEconomicCalendarCurrencies()
        {
            lock (_locker)
                return _economicCalendarItems.Select(i => i.CountryCurrency).Where(c => !string.IsNullOrEmpty(c)).Distinct().OrderBy(c => c).ToList();
        }

        /// <summary>
        /// Each held item whose time came since the last check fires EconomicCalendarEvent once.
        /// </summary>
        private void CheckEconomicCalendarEvents(DateTime utcNow)
        {
            List<EconomicCalendarItem> due;
            lock (_locker)
            {
                // The window is (last check, now]. Example: last check 10:00:00 and now 10:00:30;
                // an event at 10:00:30 is due, but one at 10:00:00 was already covered by the
                // earlier window.
                due = _economicCalendarItems.Where(i => !i.IsAlertTriggered && i.DateTimeInUtc > _lastEconomicCalendarCheckUtc && i.DateTimeInUtc <= utcNow).ToList();
                // Moved forward even when nothing is due, so each moment is scanned only once.
                _lastEconomicCalendarCheckUtc = utcNow;
                foreach (var item in due)
                    item.IsAlertTriggered = true;
            }

            // Raised outside the lock, each with a clone of the item.
            foreach (var item in due)
                EconomicCalendarEvent?.Invoke((EconomicCalendarItem)item.Clone());
        }

        private static List<EconomicCalendarItem> ParseEconomicCalendar(string html, string columns, CultureInfo cultureInfo)
        {
            var items = new List<EconomicCalendarItem>();
            if (string.IsNullOrEmpty(html) || string.IsNullOrEmpty(columns))
                return items;

            // Example: "Date, Time, Country, Event" gives the names date, time, country and event
            // at indexes 0 to 3; lowercasing them lets the lookups below match.
            var names = columns.Split(',').Select(c => c.Trim().ToLowerInvariant()).ToList();
            string date = null;
            // Each table row is matched lazily up to its closing tag; rows with no td cells, such
            // as headers, give an empty cell list.
            foreach (Match row in Regex.Matches(html, @"<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                var cells = Regex.Matches(row.Groups[1].Value, @"<td[^>]*>(.*?)</td>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                    .Cast<Match>().Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", string.Empty)).Trim()).ToList();
                // Rows with fewer cells than named columns are skipped, so every index taken from
                // names is in range.
                if (cells.Count < names.Count)
                    continue;

                // A column the url does not name gives null.
                string Cell(string name) => names.IndexOf(name) is var index && index >= 0 ? cells[index] : null;

                var item = new EconomicCalendarItem
                {
                    CountryCode = Cell("country"),
                    CountryName = Cell("countryname") ?? Cell("country"),
                    CountryCurrency = Cell("countrycurrency"),
                    Event = Cell("event"),
                    Actual = Cell("actual"),
                    Consensus = Cell("consensus"),
                    Previous = Cell("previous")
                };
                if (int.TryParse(Cell("volatility"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var volatility))
                    item.Volatility = volatility;
                // The date is given on the first event of a day only; the table's time is UTC.
                if (!string.IsNullOrEmpty(Cell("date")))
                    date = Cell("date");
                // If parsing fails, DateTimeInUtc keeps its initial value.
                if (TryParseEventTime($"{date} {Cell("time")}", cultureInfo, out var dateTime))
                    item.DateTimeInUtc = dateTime;
                // The first href in the row, if any, becomes the item's link.
                var link = Regex.Match(row.Groups[1].Value, "href=[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase);
                if (link.Success)
                    item.Url = WebUtility.HtmlDecode(link.Groups[1].Value);
                // The round-trip time, country code and event text form the Id that carries alert
                // marks across loads.
                item.Id = $"{item.DateTimeInUtc:O}|{item.CountryCode}|{item.Event}";

                // Rows without event text are dropped.
                if (!string.IsNullOrEmpty(item.Event))
                    items.Add(item);
            }
            return items;
        }

        private static bool TryParseEventTime(string text, CultureInfo cultureInfo, out DateTime dateTime)
        {
            // Text with no offset is read as UTC, and the result is returned as UTC.
            const DateTimeStyles styles = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
            // Each date format is joined to the time format with a space, matching the "{date}
            // {time}" text built by the caller.
            var formats = new[] { NewsConstants.DateFormat, NewsConstants.DateFormat2, NewsConstants.DateFormat3 }
                .Select(f => f + " " + NewsConstants.TimeFormat).ToArray();
            // Tries the calendar's culture first, then the invariant culture, then a free-form
            // invariant parse.
            return DateTime.TryParseExact(text, formats, cultureInfo, styles, out dateTime)
                || DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, styles, out dateTime)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, styles, out dateTime);
        }

        #endregion

        /// <summary>
        /// Any exception, including the HttpRequestException HttpClient throws for a non-success
        /// status, is logged and turned into null.
        /// </summary>
        private async Task<string> GetStringAsync(string url)
        {
            try
            {
                return await _httpClient.GetStringAsync(url);
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel, "NewsFeedLoader: {0} failed: {1}", url, e.Message);
                return null;
            }
        }

        private static T Deserialize<T>(string json) where T : class
        {
            // Null or empty text returns null without logging.
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                LoggerClass.Instance.DebugFormat(LogSource.DataModel, "NewsFeedLoader: bad reply: {0}", e.Message);
                return null;
            }
        }
    }
}
