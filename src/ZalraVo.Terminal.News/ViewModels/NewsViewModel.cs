/*
 * Drives the news tab: it owns child view models for three RSS feeds, an economic calendar, and
 * upcoming/recent tables for splits, dividends, mergers and acquisitions, IPOs and earnings, plus
 * a combined corporate-actions table. Requests go out through the controller or the news feed
 * loader that the controller supplies, and results come back through subscribed callbacks that
 * hand the work to the WPF dispatcher. Corporate-action results are stored in lists guarded by
 * _lockerUpdate, filtered by the configured symbol filter (all symbols, market watch, portfolio)
 * and pushed to the matching tables, so filter and symbol changes can re-filter without new
 * requests. A DispatcherTimer refreshes the selected news type while the tab is selected, and tab
 * changes, sub-tab changes and refresh events restart its countdown. The constructor subscribes to
 * the controller, and UnsubscribeOfControllerEvents removes those same handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// Anything that touches a child view model is routed through the WPF dispatcher, with either
    /// Invoke or BeginInvoke. The stored corporate-action lists and symbol sets are also guarded by
    /// _lockerUpdate, because the filter-change handlers run on whichever thread raised them rather
    /// than on the dispatcher.
    /// </summary>
    public class NewsViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Obtained from the controller in the constructor. It performs the live news, crypto,
        /// forex analytics and economic-calendar requests, stores favorites, and reports results
        /// through the five update events wired in the constructor. The favorite handlers and
        /// UpdateNews check it for null before use.
        /// </summary>
        private INewsFeedLoader _newsFeedLoader;

        /// <summary>
        /// Wraps MovePastStockEvents with a five-second span. Stock-event trade notifications and
        /// new-day events both go through this helper instead of calling the move directly. It is
        /// readonly and assigned once in the constructor.
        /// </summary>
        private readonly ThrottleActionHelper<object> _movePastStockEventsHelper;

        /// <summary>
        /// Source of corporate-action data and of the language, filter, portfolio, market watch and
        /// new-day events. The subscribe helpers and the *Request methods check it for null. The
        /// constructor calls GetNewsFeedLoader on it directly, so it must be non-null at
        /// construction.
        /// </summary>
        private IController _controller;
        /// <summary>
        /// Periodic refresh timer. InitTimer creates it and ResetTimer tears it down, and it is
        /// null between the two. Its interval is read from the news config only when the timer is
        /// created.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer;
        #endregion

        #region ViewModels

        /// <summary>
        /// Each child view model is created once in the constructor and not reassigned afterwards.
        /// The three RSS feeds share one type and differ only by the ToolBox config section passed
        /// in. The corporate-action types come in upcoming/recent pairs, plus the combined
        /// CorpActionsViewModel that mirrors all of them.
        /// </summary>
        private RssNewsFeedViewModel _liveNewsViewModel;
        private RssNewsFeedViewModel _liveCryptoNewsViewModel;
        private RssNewsFeedViewModel _forexAnalyticsViewModel;
        private EconomicCalendarViewModel _economicCalendarViewModel;
        private RecentSplitsViewModel _recentSplitsViewModel;
        private UpcomingSplitsViewModel _upcomingSplitsViewModel;
        private UpcomingDividendsViewModel _upcomingDividendsViewModel;
        private RecentDividendsViewModel _recentDividendsViewModel;
        private UpcomingMergerAndAcquisitionsViewModel _upcomingMergerAndAcquisitionsViewModel;
        private RecentMergerAndAcquisitionsViewModel _recentMergerAndAcquisitionsViewModel;
        private UpcomingIposViewModel _upcomingIposViewModel;
        private RecentIposViewModel _recentIposViewModel;
        private UpcomingEarningsViewModel _upcomingEarningsViewModel;
        private RecentEarningsViewModel _recentEarningsViewModel;
        private CorpActionsViewModel _corpActionsViewModel;

        /// <summary>
        /// Read-only accessors. This class also reads several of them itself, in
        /// MovePastStockEvents and in the Update* methods, and those code paths rely on the
        /// constructor having set every child.
        /// </summary>
        public RssNewsFeedViewModel LiveNewsViewModel => _liveNewsViewModel;
        public RssNewsFeedViewModel LiveCryptoNewsViewModel => _liveCryptoNewsViewModel;
        public RssNewsFeedViewModel ForexAnalyticsViewModel => _forexAnalyticsViewModel;
        public EconomicCalendarViewModel EconomicCalendarViewModel => _economicCalendarViewModel;
        public RecentSplitsViewModel RecentSplitsViewModel => _recentSplitsViewModel;
        public UpcomingSplitsViewModel UpcomingSplitsViewModel => _upcomingSplitsViewModel;
        public UpcomingDividendsViewModel UpcomingDividendsViewModel => _upcomingDividendsViewModel;
        public RecentDividendsViewModel RecentDividendsViewModel => _recentDividendsViewModel;
        public UpcomingMergerAndAcquisitionsViewModel UpcomingMergerAndAcquisitionsViewModel => _upcomingMergerAndAcquisitionsViewModel;
        public RecentMergerAndAcquisitionsViewModel RecentMergerAndAcquisitionsViewModel => _recentMergerAndAcquisitionsViewModel;
        public UpcomingIposViewModel UpcomingIposViewModel => _upcomingIposViewModel;
        public RecentIposViewModel RecentIposViewModel => _recentIposViewModel;
        public UpcomingEarningsViewModel UpcomingEarningsViewModel => _upcomingEarningsViewModel;
        public RecentEarningsViewModel RecentEarningsViewModel => _recentEarningsViewModel;
        public CorpActionsViewModel CorpActionsViewModel => _corpActionsViewModel;


        #endregion


        #region Controller Events

        /// <summary>
        /// Registers fourteen handlers on the controller: the language event through += and the
        /// other thirteen through Subscribe* methods. Nothing is registered when the controller is
        /// null.
        /// </summary>
        private void SubscribeToControllerEvents()
        {
            if (_controller != null)
            {
                _controller.LanguageChanged += OnControllerLanguageChanged;
                _controller.SubscribeOnSplitsEvent(OnSplitsEvent);
                _controller.SubscribeOnDividendsEvent(OnDividendsEvent);
                _controller.SubscribeOnTradeNotification(OnTradeNotification);
                _controller.SubscribeOnSymbolsUpdate(OnSymbolsUpdate);
                _controller.SubscribeOnMergerAndAcquisitionsEvent(OnMergerAndAcquisitionsEvent);
                _controller.SubscribeOnUpcomingIposEvent(OnUpcomingIposEvent);
                _controller.SubscribeOnRecentIposEvent(OnRecentIposEvent);
                _controller.SubscribeOnUpcomingEarningsEvent(OnUpcomingEarningsEvent);
                _controller.SubscribeOnRecentEarningsEvent(OnRecentEarningsEvent);
                _controller.SubscribeOnFdsFilterChanged(OnFdsFilterChanged);
                _controller.SubscribeOnPortfolioSymbolsUpdate(OnController_PortfolioSymbolsEvent);
                _controller.SubscribeOnMarketWatchChanged(OnController_MarketWatchChanged);
                _controller.SubscribeOnNewDayEvent(OnNewDayEvent);
            }
        }

        /// <summary>
        /// Mirrors SubscribeToControllerEvents, removing the same fourteen handlers with the same
        /// method groups. Any handler added there needs a matching removal here. The loader events,
        /// the child view model events and the timer are not touched by this method.
        /// </summary>
        public void UnsubscribeOfControllerEvents()
        {
            if (_controller != null)
            {
                _controller.LanguageChanged -= OnControllerLanguageChanged;
                _controller.UnsubscribeOnSplitsEvent(OnSplitsEvent);
                _controller.UnsubscribeOnDividendsEvent(OnDividendsEvent);
                _controller.UnsubscribeOnTradeNotification(OnTradeNotification);
                _controller.UnsubscribeOnSymbolsUpdate(OnSymbolsUpdate);
                _controller.UnsubscribeOnMergerAndAcquisitionsEvent(OnMergerAndAcquisitionsEvent);
                _controller.UnsubscribeOnUpcomingIposEvent(OnUpcomingIposEvent);
                _controller.UnsubscribeOnRecentIposEvent(OnRecentIposEvent);
                _controller.UnsubscribeOnUpcomingEarningsEvent(OnUpcomingEarningsEvent);
                _controller.UnsubscribeOnRecentEarningsEvent(OnRecentEarningsEvent);
                _controller.UnsubscribeOnFdsFilterChanged(OnFdsFilterChanged);
                _controller.UnsubscribeOnPortfolioSymbolsUpdate(OnController_PortfolioSymbolsEvent);
                _controller.UnsubscribeOnMarketWatchChanged(OnController_MarketWatchChanged);
                _controller.UnsubscribeOnNewDayEvent(OnNewDayEvent);
            }
        }

        #endregion

        #region Init and update

        /// <summary>
        /// Wiring order: controller events first, then the timer is cleared, then the move helper,
        /// the child view models and their handlers, then the loader with its update events, and
        /// the timer is started last.
        /// </summary>
        public NewsViewModel(IController controller)
        {
            _controller = controller;

            SubscribeToControllerEvents();

            // At construction _timer is still null, so this call only sets it to null. InitTimer
            // at the end creates the real timer.
            ResetTimer();
           
            // The controller subscriptions above are already in place when this assignment runs,
            // which is why OnTradeNotification and OnNewDayEvent reach the helper through ?.
            _movePastStockEventsHelper = new ThrottleActionHelper<object>(TimeSpan.FromSeconds(5), MovePastStockEvents);
            // Favorite toggles go to per-feed handlers so that the loader gets the matching
            // NewsType. Open and refresh events go to shared handlers.
            _liveNewsViewModel = new RssNewsFeedViewModel(controller, Config.Instance.ToolBox.LiveNews);
            _liveNewsViewModel.SaveRemoveFavoriteRssFeedItem += OnLiveNews_SaveRemoveFavoriteRssFeedItem;
            _liveNewsViewModel.OpenRssFeedItemEvent += OnRssNewsFeedVm_OpenRssFeedItem;
            _liveNewsViewModel.RefreshEvent += VmOnRefreshEvent;

            _liveCryptoNewsViewModel = new RssNewsFeedViewModel(controller, Config.Instance.ToolBox.LiveCryptoNews);
            _liveCryptoNewsViewModel.SaveRemoveFavoriteRssFeedItem += OnLiveCryptoNews_SaveRemoveFavoriteRssFeedItem;
            // Crypto news has its own open handler, which can start the link directly instead of
            // raising OpenRssFeedItemEvent.
            _liveCryptoNewsViewModel.OpenRssFeedItemEvent += OnLiveCryptoNewsViewModel_OpenRssFeedItem;
            _liveCryptoNewsViewModel.RefreshEvent += VmOnRefreshEvent;

            _forexAnalyticsViewModel = new RssNewsFeedViewModel(controller, Config.Instance.ToolBox.ForexAnalytics);
            _forexAnalyticsViewModel.SaveRemoveFavoriteRssFeedItem += OnForexAnalytics_SaveRemoveFavoriteRssFeedItem;
            _forexAnalyticsViewModel.OpenRssFeedItemEvent += OnRssNewsFeedVm_OpenRssFeedItem;
            _forexAnalyticsViewModel.RefreshEvent += VmOnRefreshEvent;

            // Calendar refreshes share VmOnRefreshEvent with the RSS feeds. Its settings and alert
            // events are forwarded outward unchanged.
            _economicCalendarViewModel = new EconomicCalendarViewModel(controller, true);
            _economicCalendarViewModel.RefreshEvent += VmOnRefreshEvent;
            _economicCalendarViewModel.OpenSettingsEvent += OnEconomicCalendar_OpenSettingsEvent;
            _economicCalendarViewModel.EconomicCalendarAlertEvent += OnEconomicCalendar_EconomicCalendarAlertEvent;

            // Both split tables share one refresh handler because a single controller request
            // serves both of them. Dividends and mergers and acquisitions follow the same pattern
            // below.
            _recentSplitsViewModel = new RecentSplitsViewModel(controller);
            _recentSplitsViewModel.RefreshEvent += OnSplitsViewModel_RefreshEvent;
            _recentSplitsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            _upcomingSplitsViewModel = new UpcomingSplitsViewModel(controller);
            _upcomingSplitsViewModel.RefreshEvent += OnSplitsViewModel_RefreshEvent;
            _upcomingSplitsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            _upcomingDividendsViewModel = new UpcomingDividendsViewModel(controller);
            _upcomingDividendsViewModel.RefreshEvent += OnDividendsViewModel_RefreshEvent;
            _upcomingDividendsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;
            _recentDividendsViewModel = new RecentDividendsViewModel(controller);
            _recentDividendsViewModel.RefreshEvent += OnDividendsViewModel_RefreshEvent;
            _recentDividendsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            // Every loader update event gets its own handler, and each handler marshals the result
            // to the dispatcher before touching its view model.
            _newsFeedLoader = _controller.GetNewsFeedLoader();
            _newsFeedLoader.LiveNewsUpdateEvent += OnNewsFeedLoader_LiveNewsUpdateEvent;
            _newsFeedLoader.LiveCryptoNewsUpdateEvent += OnNewsFeedLoader_LiveCryptoNewsUpdateEvent;
            _newsFeedLoader.ForexAnalyticsUpdateEvent += OnNewsFeedLoader_ForexAnalyticsUpdateEvent;
            _newsFeedLoader.EconomicCalendarUpdateEvent += OnNewsFeedLoader_EconomicCalendarUpdateEvent;
            _newsFeedLoader.CryptoPanicNewsUpdateEvent += OnNewsFeedLoader_CryptoPanicNewsUpdateEvent;

            // Seeds the calendar with whatever items the loader currently returns, so it can show
            // data before the first tab-driven or timed request.
            var items = _newsFeedLoader.GetEconomicCalendarItems();
            _economicCalendarViewModel.UpdateItems(items);

            // The M&A, IPO and earnings tables are built after the loader is wired. Their data
            // comes through controller events, not loader events.
            _upcomingMergerAndAcquisitionsViewModel = new UpcomingMergerAndAcquisitionsViewModel(controller);
            _upcomingMergerAndAcquisitionsViewModel.RefreshEvent += OnMergerAndAcquisitionsViewModel_RefreshEvent;
            _upcomingMergerAndAcquisitionsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;
            _recentMergerAndAcquisitionsViewModel = new RecentMergerAndAcquisitionsViewModel(controller);
            _recentMergerAndAcquisitionsViewModel.RefreshEvent += OnMergerAndAcquisitionsViewModel_RefreshEvent;
            _recentMergerAndAcquisitionsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            _upcomingIposViewModel = new UpcomingIposViewModel(controller);
            _upcomingIposViewModel.RefreshEvent += OnUpcomingIposViewModel_RefreshEvent;
            _upcomingIposViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;
            _recentIposViewModel = new RecentIposViewModel(controller);
            _recentIposViewModel.RefreshEvent += OnRecentIposViewModel_RefreshEvent;
            _recentIposViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            _upcomingEarningsViewModel = new UpcomingEarningsViewModel(controller);
            _upcomingEarningsViewModel.RefreshEvent += OnUpcomingEarningsViewModel_RefreshEvent;
            _upcomingEarningsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;
            _recentEarningsViewModel = new RecentEarningsViewModel(controller);
            _recentEarningsViewModel.RefreshEvent += OnRecentEarningsViewModel_RefreshEvent;
            _recentEarningsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            // The combined table has its own refresh handler, which re-requests every
            // corporate-action kind at once.
            _corpActionsViewModel = new CorpActionsViewModel(controller);
            _corpActionsViewModel.RefreshEvent += OnCorpActionsViewModel_RefreshEvent;
            _corpActionsViewModel.OpenFdsSettingsEvent += OnOpenFdsSettingsEvent;

            // Started after all child view models and loader handlers exist, because every tick
            // can end in UpdateNews, which reads them.
            InitTimer();
        }
        /// <summary>
        /// Creates and starts a timer only when none exists. A second call while a timer is live
        /// keeps the old timer and its old interval.
        /// </summary>
        private void InitTimer()
        {
            if (_timer == null)
            {
                _timer = new System.Windows.Threading.DispatcherTimer();
                _timer.Tick += TimerOnTick;
                // The interval is fixed at creation. For example, a configured period of 5 gives
                // one tick every five minutes until UpdateTimerPeriod rebuilds the timer.
                _timer.Interval = TimeSpan.FromMinutes(Config.Instance.NewsConfig.UpdateNewsPeriodInMinutes);
                _timer.Start();
            }
        }

        /// <summary>
        /// Stops the timer and detaches TimerOnTick before dropping the reference, so the discarded
        /// timer no longer calls back into this view model.
        /// </summary>
        private void ResetTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= TimerOnTick;
            }

            _timer = null;
        }

        /// <summary>
        /// Ticks keep arriving while the tab is hidden and do nothing until IsSelected is true.
        /// Timed refreshes pass showLoadingAnyway, so the loading indicator appears even over items
        /// that are already shown.
        /// </summary>
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            if(IsSelected)
                UpdateNews(true);
        }

        /// <summary>
        /// Stop followed by Start restarts the interval countdown, so a manual or tab-driven
        /// refresh pushes the next automatic one a full period away. With a 5-minute period and a
        /// refresh at minute 3, the next tick comes at minute 8 instead of 5. Nothing happens while
        /// the timer is null.
        /// </summary>
        private void RestartTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Start();
            }
        }

        /// <summary>
        /// InitTimer does nothing while a timer exists, so the old timer has to be reset first for
        /// a changed UpdateNewsPeriodInMinutes to take effect.
        /// </summary>
        public void UpdateTimerPeriod()
        {
            ResetTimer();
            InitTimer();
        }

        /// <summary>
        /// Favorite toggle from the live news feed. True adds the item under NewsType.LiveNews and
        /// false removes it. Nothing happens while the loader is not set.
        /// </summary>
        private void OnLiveNews_SaveRemoveFavoriteRssFeedItem(RssFeedItem rssFeedItem, bool saveInFavorite)
        {
            if (_newsFeedLoader != null)
            {
                if (saveInFavorite)
                {
                    _newsFeedLoader.AddFavoriteRssFeedItem(rssFeedItem, NewsType.LiveNews);

                }
                else
                {
                    _newsFeedLoader.RemoveFavoriteRssFeedItem(rssFeedItem, NewsType.LiveNews);
                }
            }
        }

        /// <summary>
        /// Same toggle as the live news handler, stored under NewsType.LiveCryptoNews.
        /// </summary>
        private void OnLiveCryptoNews_SaveRemoveFavoriteRssFeedItem(RssFeedItem rssFeedItem, bool saveInFavorite)
        {
            if (_newsFeedLoader != null)
            {
                if (saveInFavorite)
                {
                    _newsFeedLoader.AddFavoriteRssFeedItem(rssFeedItem, NewsType.LiveCryptoNews);

                }
                else
                {
                    _newsFeedLoader.RemoveFavoriteRssFeedItem(rssFeedItem, NewsType.LiveCryptoNews);
                }
            }
        }

        /// <summary>
        /// Same toggle, stored under NewsType.ForexAnalytics.
        /// </summary>
        private void OnForexAnalytics_SaveRemoveFavoriteRssFeedItem(RssFeedItem rssFeedItem, bool saveInFavorite)
        {
            if (_newsFeedLoader != null)
            {
                if (saveInFavorite)
                {
                    _newsFeedLoader.AddFavoriteRssFeedItem(rssFeedItem, NewsType.ForexAnalytics);

                }
                else
                {
                    _newsFeedLoader.RemoveFavoriteRssFeedItem(rssFeedItem, NewsType.ForexAnalytics);
                }
            }
        }

        /// <summary>
        /// Shared by live news and forex analytics. Null items are dropped, and opening is left to
        /// whoever subscribes to OpenRssFeedItemEvent.
        /// </summary>
        private void OnRssNewsFeedVm_OpenRssFeedItem(RssFeedItem rssFeedItem)
        {
            if (rssFeedItem != null)
                OpenRssFeedItemEvent?.Invoke(rssFeedItem);
        }

        /// <summary>
        /// When Constants.UseCryptoPanicNews is set, the link is started through shell execution,
        /// which opens it in the system's default handler. Otherwise the item goes outward the same
        /// way as the other feeds.
        /// </summary>
        private void OnLiveCryptoNewsViewModel_OpenRssFeedItem(RssFeedItem rssFeedItem)
        {
            if (Constants.UseCryptoPanicNews)
            {
                try
                {
                    // Missing or empty links are skipped. new Uri with UriKind.Absolute throws on
                    // a relative or malformed link, the catch below swallows that exception, and
                    // nothing opens.
                    if (!string.IsNullOrEmpty(rssFeedItem?.Link))
                    {
                        var uri = new Uri(rssFeedItem.Link, UriKind.Absolute);
                        // Only the http and https schemes are started. A link with, for example,
                        // the ftp or file scheme parses fine but is ignored here.
                        if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                    }
                }
                catch (Exception) { }
            }
            else
            {
                if (rssFeedItem != null)
                    OpenRssFeedItemEvent?.Invoke(rssFeedItem);
            }
        }

        /// <summary>
        /// Shared refresh for the three RSS feeds and the calendar. It refreshes the currently
        /// selected NewsType, which is not necessarily the feed that raised the event, and it does
        /// nothing while the tab is hidden.
        /// </summary>
        private void VmOnRefreshEvent()
        {
            if (IsSelected)
            {
                RestartTimer();
                UpdateNews(true);
            }
        }

        /// <summary>
        /// Forwarded outward unchanged; the view model has no settings UI of its own.
        /// </summary>
        private void OnEconomicCalendar_OpenSettingsEvent()
        {
            OpenEconomicCalendarSettingsEvent?.Invoke();
        }

        /// <summary>
        /// Passes the alerted calendar items through unchanged to the outward event.
        /// </summary>
        private void OnEconomicCalendar_EconomicCalendarAlertEvent(List<EconomicCalendarItem> items)
        {
            EconomicCalendarAlertEvent?.Invoke(items);
        }

        /// <summary>
        /// Refresh requests from the corporate-action tables bypass both the IsSelected check and
        /// the timer. Each one goes straight to its *Request method, which sets the loading flags
        /// and always contacts the controller.
        /// </summary>
        private void OnSplitsViewModel_RefreshEvent()
        {
            SplitsRequest();
        }

        private void OnDividendsViewModel_RefreshEvent()
        {
            DividendsRequest();
        }

        private void OnMergerAndAcquisitionsViewModel_RefreshEvent()
        {
            MergerAndAcquisitionsRequest();
        }

        private void OnUpcomingIposViewModel_RefreshEvent()
        {
            UpcomingIposRequest();
        }

        private void OnRecentIposViewModel_RefreshEvent()
        {
            RecentIposRequest();
        }

        private void OnUpcomingEarningsViewModel_RefreshEvent()
        {
            UpcomingEarningsRequest();
        }

        private void OnRecentEarningsViewModel_RefreshEvent()
        {
            RecentEarningsRequest();
        }

        private void OnCorpActionsViewModel_RefreshEvent()
        {
            CorpActionsRequest();
        }

        /// <summary>
        /// The settings request from every corporate-action table ends here and is forwarded as one
        /// outward event.
        /// </summary>
        private void OnOpenFdsSettingsEvent()
        {
            OpenFdsSettingsEvent?.Invoke();
        }

        /// <summary>
        /// Outward events raised by the forwarding handlers above. They are invoked with ?., so
        /// leaving one unassigned just drops that request.
        /// </summary>
        public Action<RssFeedItem> OpenRssFeedItemEvent;
        public Action OpenEconomicCalendarSettingsEvent;
        public Action OpenFdsSettingsEvent;
        public EconomicCalendarItemsEventHandler EconomicCalendarAlertEvent;


        #region Selected Tab

        /// <summary>
        /// Backing field for IsSelected. It starts false, so nothing is fetched until the tab is
        /// first shown.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Tab visibility flag. Setting it to true restarts the timer and runs a non-forced
        /// UpdateNews, so the loading indicator appears only for views with nothing loaded yet.
        /// Setting it to false raises the change notification but sends no request; the timer keeps
        /// running and its ticks are ignored.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Unchanged values return early, so setting true again does not restart the timer
                // or send another request.
                if (_isSelected == value)
                    return;
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
                if (value)
                {
                    RestartTimer();
                    UpdateNews(false);
                }
            }
        }

        private NewsType _newsTypeSelected;

        /// <summary>
        /// Switching the sub-tab fetches the newly chosen type only while the whole tab is
        /// selected. Otherwise the fetch waits until IsSelected turns true, which calls UpdateNews
        /// with the type stored here.
        /// </summary>
        public NewsType NewsTypeSelected
        {
            get => _newsTypeSelected;
            set
            {
                if (_newsTypeSelected == value)
                    return;
                _newsTypeSelected = value;
                RaisePropertyChanged(nameof(NewsTypeSelected));
                if (IsSelected)
                {
                    RestartTimer();
                    UpdateNews(false);
                }
            }
        }

        /// <summary>
        /// Sends the request for NewsTypeSelected only. showLoadingAnyway forces the spinner even
        /// over existing items; without it, the spinner appears only when the target reports no
        /// items loaded. updateEconomicCalendar false skips the calendar case entirely. For
        /// example, a timer tick on EconomicCalendar passes (true, true) and always shows the
        /// spinner, while UpdateLiveNewsAndAnalytics passes (false, false) and leaves the calendar
        /// alone.
        /// </summary>
        private void UpdateNews(bool showLoadingAnyway = false, bool updateEconomicCalendar = true)
        {
            // Dispatcher.Invoke runs the body synchronously on the UI thread, inline when the
            // caller is already on it. Nothing happens when Application.Current is null.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (_newsFeedLoader == null)
                    return;

                switch (NewsTypeSelected)
                {
                    case NewsType.LiveNews:
                        // The request is sent only when the feeds are enabled in config and a
                        // request URL is available. If TryGetLiveNewsRequestUrl fails, neither the
                        // spinner nor the request happens.
                        if (_liveNewsViewModel != null && Config.Instance.NewsConfig.EnableLiveNewsAnalytics && NewsFeedLoaderExtensions.TryGetLiveNewsRequestUrl(out var liveNewsRequestUrl))
                        {

                            if (showLoadingAnyway || !_liveNewsViewModel.GetIsAnyItemsLoaded())
                                _liveNewsViewModel.IsLoading = true;

                            _newsFeedLoader.LiveNewsRequest(liveNewsRequestUrl, Config.Instance.NewsConfig.LiveNewsAnalyticsLanguage.GetCultureInfo());
                        }
                        break;
                    case NewsType.LiveCryptoNews:
                        // Crypto news uses the same EnableLiveNewsAnalytics switch as live news.
                        // The spinner is set before the source is chosen.
                        if (_liveCryptoNewsViewModel != null && Config.Instance.NewsConfig.EnableLiveNewsAnalytics)
                        {

                            if (showLoadingAnyway || !_liveCryptoNewsViewModel.GetIsAnyItemsLoaded())
                                _liveCryptoNewsViewModel.IsLoading = true;

                            // Chooses between a fixed public posts endpoint, with its language
                            // taken from CryptoPanicNewsLanguage, and the configured crypto URL,
                            // with its language taken from LiveCryptoNewsLanguage. The loader has
                            // a separate update event for each, and both are handled below.
                            if (Constants.UseCryptoPanicNews)
                            {
                                var cryptoPanicNewsRequestUrl = "https://cryptopanic.com/api/posts/?public=true";
                                _newsFeedLoader.CryptoPanicNewsRequest(cryptoPanicNewsRequestUrl, Config.Instance.NewsConfig.CryptoPanicNewsLanguage.GetCultureInfo());
                            }
                            else
                            {
                                if (NewsFeedLoaderExtensions.TryGetLiveCryptoRequestUrl(out var liveCryptoNewsRequestUrl))
                                    _newsFeedLoader.LiveCryptoNewsRequest(liveCryptoNewsRequestUrl, Config.Instance.NewsConfig.LiveCryptoNewsLanguage.GetCultureInfo());
                            }
                        }
                        break;
                    case NewsType.ForexAnalytics:
                        // Forex analytics reuses LiveNewsAnalyticsLanguage rather than a language
                        // setting of its own.
                        if (_forexAnalyticsViewModel != null && Config.Instance.NewsConfig.EnableLiveNewsAnalytics && NewsFeedLoaderExtensions.TryGetForexAnalyticsRequestUrl(out var forexAnalyticsRequestUrl))
                        {

                            if (showLoadingAnyway || !_forexAnalyticsViewModel.GetIsAnyItemsLoaded())
                                _forexAnalyticsViewModel.IsLoading = true;

                            _newsFeedLoader.ForexAnalyticsRequest(forexAnalyticsRequestUrl, Config.Instance.NewsConfig.LiveNewsAnalyticsLanguage.GetCultureInfo());
                        }
                        break;
                    case NewsType.EconomicCalendar:
                        // Uses a fixed request URL plus the configured language and
                        // CalendarCountryCodes. OnEconomicCalendarSettingChanged builds the same
                        // request.
                        if (updateEconomicCalendar && _economicCalendarViewModel != null && Config.Instance.NewsConfig.EnableEconomicCalendar)
                        {

                            if (showLoadingAnyway || !_economicCalendarViewModel.GetIsAnyItemsLoaded())
                                _economicCalendarViewModel.IsLoading = true;

                            _newsFeedLoader.EconomicCalendarRequest("https://calendar.fxstreet.com/EventDateWidget/GetMini?showcountryname=false&showcurrencyname=true&isfree=false&css=mini&timezone=UTC&pastevents=5&hoursbefore=24&columns=date,time,country,countrycurrency,event,consensus,previous,volatility,actual&_=1528371542825", Config.Instance.NewsConfig.EconomicCalendarLanguage.GetCultureInfo(), Config.Instance.NewsConfig.CalendarCountryCodes);
                        }
                        break;
                    // The combined view requests five groups but not splits or dividends; those
                    // tables are filled through OnSplitsEvent and OnDividendsEvent or through the
                    // refresh handlers. Each RequestXBySelectTab call skips groups that are
                    // already loaded. CorpActionUpdateIsLoading runs last so that the combined
                    // spinner reflects the flags just set.
                    case NewsType.CorpActions:
                        RequestMergerAndAcquisitionsBySelectTab(showLoadingAnyway);
                        RequestUpcomingIposBySelectTab(showLoadingAnyway);
                        RequestRecentIposBySelectTab(showLoadingAnyway);
                        RequestUpcomingEarningsBySelectTab(showLoadingAnyway);
                        RequestRecentEarningsBySelectTab(showLoadingAnyway);
                        CorpActionUpdateIsLoading();
                        break;
                    // Both M&A tabs share one request that covers upcoming and recent items.
                    case NewsType.UpcomingMergerAndAcquisitions:
                    case NewsType.RecentMergerAndAcquisitions:
                        RequestMergerAndAcquisitionsBySelectTab(showLoadingAnyway);
                        break;
                    case NewsType.UpcomingIpos:
                        RequestUpcomingIposBySelectTab(showLoadingAnyway);
                        break;
                    case NewsType.RecentIpos:
                        RequestRecentIposBySelectTab(showLoadingAnyway);
                        break;
                    case NewsType.UpcomingEarnings:
                        RequestUpcomingEarningsBySelectTab(showLoadingAnyway);
                        break;
                    case NewsType.RecentEarnings:
                        RequestRecentEarningsBySelectTab(showLoadingAnyway);
                        break;
                }
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// One controller request serves both tables, so it is sent when either table reports
        /// IsItemsLoaded as false. For example, with upcoming loaded and recent not loaded, the
        /// request is still sent. Spinners are set per table with the same showLoadingAnyway rule
        /// as UpdateNews. This path passes false to MergerAndAcquisitionsRequest, while the
        /// explicit refresh path passes true.
        /// </summary>
        private void RequestMergerAndAcquisitionsBySelectTab(bool showLoadingAnyway)
        {
            if(!_upcomingMergerAndAcquisitionsViewModel.IsItemsLoaded || !_recentMergerAndAcquisitionsViewModel.IsItemsLoaded)
            {
                if (showLoadingAnyway || !_upcomingMergerAndAcquisitionsViewModel.GetIsAnyItemsLoaded())
                    _upcomingMergerAndAcquisitionsViewModel.IsLoading = true;
                if (showLoadingAnyway || !_recentMergerAndAcquisitionsViewModel.GetIsAnyItemsLoaded())
                    _recentMergerAndAcquisitionsViewModel.IsLoading = true;
                _controller.MergerAndAcquisitionsRequest(false);
            }
        }

        /// <summary>
        /// Requests only until the table reports IsItemsLoaded, so once data is in, repeated tab
        /// switches send nothing more. An explicit refresh goes through UpcomingIposRequest
        /// instead. The other RequestXBySelectTab methods below follow the same pattern.
        /// </summary>
        private void RequestUpcomingIposBySelectTab(bool showLoadingAnyway)
        {
            if (!_upcomingIposViewModel.IsItemsLoaded)
            {
                if (showLoadingAnyway || !_upcomingIposViewModel.GetIsAnyItemsLoaded())
                    _upcomingIposViewModel.IsLoading = true;
                _controller.UpcomingIposRequest();
            }
        }

        private void RequestRecentIposBySelectTab(bool showLoadingAnyway)
        {
            if (!_recentIposViewModel.IsItemsLoaded)
            {
                if (showLoadingAnyway || !_recentIposViewModel.GetIsAnyItemsLoaded())
                    _recentIposViewModel.IsLoading = true;
                _controller.RecentIposRequest();
            }
        }

        private void RequestUpcomingEarningsBySelectTab(bool showLoadingAnyway)
        {
            if (!_upcomingEarningsViewModel.IsItemsLoaded)
            {
                if (showLoadingAnyway || !_upcomingEarningsViewModel.GetIsAnyItemsLoaded())
                    _upcomingEarningsViewModel.IsLoading = true;
                _controller.UpcomingEarningsRequest();
            }
        }

        private void RequestRecentEarningsBySelectTab(bool showLoadingAnyway)
        {
            if (!_recentEarningsViewModel.IsItemsLoaded)
            {
                if (showLoadingAnyway || !_recentEarningsViewModel.GetIsAnyItemsLoaded())
                    _recentEarningsViewModel.IsLoading = true;
                _controller.RecentEarningsRequest();
            }
        }

        /// <summary>
        /// The combined table counts as loading while any of the ten child tables is loading. For
        /// example, if only recent earnings is still loading, the combined spinner stays on. The
        /// flag is recomputed from the children after each data event and after bulk requests,
        /// rather than being set directly.
        /// </summary>
        private void CorpActionUpdateIsLoading()
        {
            _corpActionsViewModel.IsLoading = 
                _recentDividendsViewModel.IsLoading ||
                _upcomingDividendsViewModel.IsLoading ||
                _recentSplitsViewModel.IsLoading ||
                _upcomingSplitsViewModel.IsLoading ||
                _recentMergerAndAcquisitionsViewModel.IsLoading ||
                _upcomingMergerAndAcquisitionsViewModel.IsLoading ||
                _recentIposViewModel.IsLoading ||
                _upcomingIposViewModel.IsLoading ||
                _recentEarningsViewModel.IsLoading ||
                _upcomingEarningsViewModel.IsLoading;
        }

        /// <summary>
        /// The result is queued with BeginInvoke, so the handler works on whatever thread the
        /// loader raises it from. The items replace the list, and the spinner is cleared whether
        /// the list is empty or not.
        /// </summary>
        private void OnNewsFeedLoader_LiveNewsUpdateEvent(List<RssFeedItem> itemsList)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_liveNewsViewModel != null)
                {
                    _liveNewsViewModel.UpdateItems(itemsList);
                    _liveNewsViewModel.IsLoading = false;
                }
            }));
        }

        /// <summary>
        /// Replaces the crypto list outright; the append path exists only in the other crypto
        /// handler.
        /// </summary>
        private void OnNewsFeedLoader_LiveCryptoNewsUpdateEvent(List<RssFeedItem> itemsList)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_liveCryptoNewsViewModel != null)
                {
                    _liveCryptoNewsViewModel.UpdateItems(itemsList);
                    _liveCryptoNewsViewModel.IsLoading = false;
                }
            }));
        }

        /// <summary>
        /// Same replace-then-clear-spinner step as live news, for the forex analytics view model.
        /// </summary>
        private void OnNewsFeedLoader_ForexAnalyticsUpdateEvent(List<RssFeedItem> itemsList)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_forexAnalyticsViewModel != null)
                {
                    _forexAnalyticsViewModel.UpdateItems(itemsList);
                    _forexAnalyticsViewModel.IsLoading = false;
                }
            }));
        }

        /// <summary>
        /// Replaces the calendar items and clears the calendar spinner on the dispatcher.
        /// </summary>
        private void OnNewsFeedLoader_EconomicCalendarUpdateEvent(List<EconomicCalendarItem> itemsList)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_economicCalendarViewModel != null)
                {
                    _economicCalendarViewModel.UpdateItems(itemsList);
                    _economicCalendarViewModel.IsLoading = false;
                }
            }));
        }

        /// <summary>
        /// When isAllItemsUpdated is true, the crypto list is replaced. When it is false, the items
        /// go through AddNewItems; for example, an update with two items and the flag false adds
        /// those two to the items already shown.
        /// </summary>
        private void OnNewsFeedLoader_CryptoPanicNewsUpdateEvent(List<RssFeedItem> itemsList, bool isAllItemsUpdated)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_liveCryptoNewsViewModel != null)
                {
                    if(isAllItemsUpdated)
                        _liveCryptoNewsViewModel.UpdateItems(itemsList);
                    else
                        _liveCryptoNewsViewModel.AddNewItems(itemsList);
                    _liveCryptoNewsViewModel.IsLoading = false;
                }
            }));
        }

        /// <summary>
        /// Public refresh for the feed types. It passes updateEconomicCalendar as false so the
        /// calendar case does nothing, and it runs only while the tab is selected. It restarts the
        /// timer, so the next automatic refresh is a full period later.
        /// </summary>
        public void UpdateLiveNewsAndAnalytics()
        {
            if (IsSelected)
            {
                RestartTimer();
                UpdateNews(false, false);
            }
        }

        /// <summary>
        /// Sends the calendar request whenever the calendar is enabled, regardless of tab
        /// selection. It uses the same fixed URL as UpdateNews plus an extra trailing true
        /// argument, and it does not set the calendar's loading flag.
        /// </summary>
        public void OnEconomicCalendarSettingChanged()
        {
            if (Config.Instance.NewsConfig.EnableEconomicCalendar)
            {
                _newsFeedLoader.EconomicCalendarRequest("https://calendar.fxstreet.com/EventDateWidget/GetMini?showcountryname=false&showcurrencyname=true&isfree=false&css=mini&timezone=UTC&pastevents=5&hoursbefore=24&columns=date,time,country,countrycurrency,event,consensus,previous,volatility,actual&_=1528371542825", Config.Instance.NewsConfig.EconomicCalendarLanguage.GetCultureInfo(), Config.Instance.NewsConfig.CalendarCountryCodes, true);
            }
        }

        #endregion

        #region Stock events

        /// <summary>
        /// Runs on the controller's calling thread and only hands off to the helper. The actual
        /// move is dispatched to the UI thread inside MovePastStockEvents.
        /// </summary>
        private void OnTradeNotification(TradeNotification info)
        {
            if (info != null)
            {
                if (info.Type == NotificationType.StockEventUpdate)
                {
                    // Only stock event notifications (paid splits or dividends) trigger the move;
                    // other notification types are ignored.
                    _movePastStockEventsHelper?.Invoke(DateTime.UtcNow, null);
                }
            }
        }

        /// <summary>
        /// For splits, dividends, and mergers and acquisitions, takes what RemovePastEvents returns
        /// from the upcoming table, adds it to the recent table and moves it inside the combined
        /// table. A null or empty result skips both steps for that kind. IPOs and earnings have
        /// separate recent requests and are not moved here.
        /// </summary>
        private void MovePastStockEvents(object args)
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                // Removal comes first because its return value is exactly what is added to recent.
                // For example, if RemovePastEvents returns one split, that one split is added to
                // recent and moved in the combined table.
                var pastSplits = UpcomingSplitsViewModel?.RemovePastEvents();
                if (pastSplits?.Count > 0)
                {
                    RecentSplitsViewModel?.AddPastEvents(pastSplits);
                    CorpActionsViewModel.MoveUpcomingSplitsToRecent(pastSplits);
                }

                var pastDividends = UpcomingDividendsViewModel?.RemovePastEvents();
                if (pastDividends?.Count > 0)
                {
                    RecentDividendsViewModel?.AddPastEvents(pastDividends);
                    CorpActionsViewModel.MoveUpcomingDividendsToRecent(pastDividends);
                }

                var pastMergerAndAcquisitions = UpcomingMergerAndAcquisitionsViewModel?.RemovePastEvents();
                if (pastMergerAndAcquisitions?.Count > 0)
                {
                    RecentMergerAndAcquisitionsViewModel?.AddPastEvents(pastMergerAndAcquisitions);
                    CorpActionsViewModel.MoveUpcomingMergerAndAcquisitionsToRecent(pastMergerAndAcquisitions);
                }

            }));
        }

        #endregion

        #region Splits

        /// <summary>
        /// Explicit refresh for both split tables. It is queued on the dispatcher, sets both
        /// spinners, and passes true to the controller's SplitsRequest.
        /// </summary>
        private void SplitsRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (RecentSplitsViewModel != null)
                        RecentSplitsViewModel.IsLoading = true;
                    if (UpcomingSplitsViewModel != null)
                        UpcomingSplitsViewModel.IsLoading = true;
                    _controller.SplitsRequest(true);
                }
            }));
        }

        /// <summary>
        /// Each incoming item goes through Clone into a new list before dispatch, so the stored
        /// list is a different List object from the controller's. A null list becomes empty, which
        /// clears both tables.
        /// </summary>
        private void OnSplitsEvent(List<Split> splits)
        {
            List<Split> splitsCopy = splits?.Select(s => (Split)s.Clone()).ToList() ?? new List<Split>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                // Replacing _splits, re-filtering and clearing the spinners happen under
                // _lockerUpdate, the lock the filter-change handlers also take, so a filter
                // refresh on another thread cannot run UpdateSplits at the same time.
                lock (_lockerUpdate)
                {
                    _splits = splitsCopy;
                    UpdateSplits();
                    RecentSplitsViewModel.IsLoading = false;
                    UpcomingSplitsViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// Both split tables receive the same filtered list and select their own items. The
        /// combined table gets two slices, each chosen with the matching table's
        /// IncomingItemsFilter. A split is kept when any of its Symbols is in the filter set: with
        /// {A, B}, a split on {B, X} is kept and a split on {X} is dropped.
        /// </summary>
        private void UpdateSplits()
        {
            HashSet<string> symbolNames;
            List<Split> splitsToShow;
            if (GetSymbolsToShow(out symbolNames))
                splitsToShow = _splits;
            else
                splitsToShow = _splits.Where(item => symbolNames.Intersect(item.Symbols).Any()).ToList();

            RecentSplitsViewModel.UpdateItems(splitsToShow);
            UpcomingSplitsViewModel.UpdateItems(splitsToShow);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.RecentSplit, splitsToShow.Where(RecentSplitsViewModel.IncomingItemsFilter));
            CorpActionsViewModel.UpdateItems(CorpActionTypes.UpcomingSplit, splitsToShow.Where(UpcomingSplitsViewModel.IncomingItemsFilter));
        }

        #endregion

        #region Dividends

        /// <summary>
        /// Explicit refresh for both dividend tables; it sets both spinners and passes true to the
        /// controller.
        /// </summary>
        private void DividendsRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (UpcomingDividendsViewModel != null)
                        UpcomingDividendsViewModel.IsLoading = true;
                    if (RecentDividendsViewModel != null)
                        RecentDividendsViewModel.IsLoading = true;
                    _controller.DividendsRequest(true);
                }
            }));
        }

        /// <summary>
        /// Same copy-then-dispatch pattern as OnSplitsEvent: the data is replaced and filtered
        /// under the lock, then both dividend spinners are cleared.
        /// </summary>
        private void OnDividendsEvent(List<Dividend> dividends)
        {
            List<Dividend> dividendsCopy = dividends?.Select(d => (Dividend)d.Clone()).ToList() ?? new List<Dividend>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_lockerUpdate)
                {
                    _dividends = dividendsCopy;
                    UpdateDividends();
                    UpcomingDividendsViewModel.IsLoading = false;
                    RecentDividendsViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// Dividends match on the single Symbol.UniqueName rather than a symbol list. Apart from
        /// that, the flow matches UpdateSplits, including the per-table filters for the combined
        /// table.
        /// </summary>
        private void UpdateDividends()
        {
            HashSet<string> symbolNames;
            List<Dividend> dividendsToShow;
            if (GetSymbolsToShow(out symbolNames))
                dividendsToShow = _dividends;
            else
                dividendsToShow = _dividends.Where(item => symbolNames.Any(s => s == item.Symbol.UniqueName)).ToList();

            UpcomingDividendsViewModel.UpdateItems(dividendsToShow);
            RecentDividendsViewModel.UpdateItems(dividendsToShow);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.UpcomingDividend, dividendsToShow.Where(UpcomingDividendsViewModel.IncomingItemsFilter));
            CorpActionsViewModel.UpdateItems(CorpActionTypes.RecentDividend, dividendsToShow.Where(RecentDividendsViewModel.IncomingItemsFilter));
        }

        #endregion

        #region MergerAndAcquisitions

        /// <summary>
        /// Explicit refresh for both M&amp;A tables. It passes true, unlike
        /// RequestMergerAndAcquisitionsBySelectTab, which passes false.
        /// </summary>
        private void MergerAndAcquisitionsRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (_upcomingMergerAndAcquisitionsViewModel != null)
                        _upcomingMergerAndAcquisitionsViewModel.IsLoading = true;
                    if (_recentMergerAndAcquisitionsViewModel != null)
                        _recentMergerAndAcquisitionsViewModel.IsLoading = true;
                    _controller.MergerAndAcquisitionsRequest(true);
                }
            }));
        }

        /// <summary>
        /// Passes true as isItemsLoaded because this is a delivered load. Filter-driven and
        /// symbol-driven refreshes pass false.
        /// </summary>
        private void OnMergerAndAcquisitionsEvent(List<MergerAndAcquisition> mergerAndAcquisitions)
        {
            List<MergerAndAcquisition> mergerAndAcquisitionsCopy = mergerAndAcquisitions?.Select(ma => (MergerAndAcquisition)ma.Clone()).ToList() ?? new List<MergerAndAcquisition>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_lockerUpdate)
                {
                    _mergerAndAcquisitions = mergerAndAcquisitionsCopy;
                    UpdateMergerAndAcquisitions(true);
                    UpcomingMergerAndAcquisitionsViewModel.IsLoading = false;
                    RecentMergerAndAcquisitionsViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// A deal is shown when either the acquirer or the target is in the filter set. For
        /// example, with {A}, a deal with acquirer A and target Z is kept. isItemsLoaded is handed
        /// to both tables unchanged.
        /// </summary>
        private void UpdateMergerAndAcquisitions(bool isItemsLoaded)
        {
            HashSet<string> symbolNames;
            List<MergerAndAcquisition> mergerAndAcquisitionsToShow;
            if (GetSymbolsToShow(out symbolNames))
                mergerAndAcquisitionsToShow = _mergerAndAcquisitions;
            else
                mergerAndAcquisitionsToShow = _mergerAndAcquisitions.Where(item => symbolNames.Any(s => s == item.AcquirerSymbol.UniqueName || s == item.TargetSymbol.UniqueName)).ToList();

            UpcomingMergerAndAcquisitionsViewModel.UpdateItems(mergerAndAcquisitionsToShow, isItemsLoaded);
            RecentMergerAndAcquisitionsViewModel.UpdateItems(mergerAndAcquisitionsToShow, isItemsLoaded);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.UpcomingMnA, mergerAndAcquisitionsToShow.Where(UpcomingMergerAndAcquisitionsViewModel.IncomingItemsFilter));
            CorpActionsViewModel.UpdateItems(CorpActionTypes.RecentMnA, mergerAndAcquisitionsToShow.Where(RecentMergerAndAcquisitionsViewModel.IncomingItemsFilter));
        }

        #endregion

        #region UpcomingIpos

        /// <summary>
        /// Explicit refresh of upcoming IPOs. Unlike RequestUpcomingIposBySelectTab, it ignores
        /// IsItemsLoaded and always sends the request.
        /// </summary>
        private void UpcomingIposRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (_upcomingIposViewModel != null)
                        _upcomingIposViewModel.IsLoading = true;
                    _controller.UpcomingIposRequest();
                }
            }));
        }

        /// <summary>
        /// Copies the list, then on the dispatcher stores it, re-filters it with isItemsLoaded
        /// true, and clears only this table's spinner before recomputing the combined flag.
        /// </summary>
        private void OnUpcomingIposEvent(List<IpoV2> upcomingIpos)
        {
            List<IpoV2> upcomingIposCopy = upcomingIpos?.Select(ipo => (IpoV2)ipo.Clone()).ToList() ?? new List<IpoV2>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_lockerUpdate)
                {
                    _upcomingIpos = upcomingIposCopy;
                    UpdateUpcomingIpos(true);
                    UpcomingIposViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// Upcoming and recent IPOs arrive as separate lists, so the whole filtered list goes to
        /// the combined table without an IncomingItemsFilter split.
        /// </summary>
        private void UpdateUpcomingIpos(bool isItemsLoaded)
        {
            HashSet<string> symbolNames;
            List<IpoV2> upcomingIposToShow;
            if (GetSymbolsToShow(out symbolNames))
                upcomingIposToShow = _upcomingIpos;
            else
                upcomingIposToShow = _upcomingIpos.Where(item => symbolNames.Any(s => s == item.Symbol.UniqueName)).ToList();

            UpcomingIposViewModel.UpdateItems(upcomingIposToShow, isItemsLoaded);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.UpcomingIpo, upcomingIposToShow);
        }

        #endregion

        #region RecentIpos

        /// <summary>
        /// Explicit refresh of recent IPOs; it always requests, whatever IsItemsLoaded says.
        /// </summary>
        private void RecentIposRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (_recentIposViewModel != null)
                        _recentIposViewModel.IsLoading = true;
                    _controller.RecentIposRequest();
                }
            }));
        }

        /// <summary>
        /// Same handling as upcoming IPOs, applied to the recent list and its own spinner.
        /// </summary>
        private void OnRecentIposEvent(List<IpoV2> recentIpos)
        {
            List<IpoV2> recentIposCopy = recentIpos?.Select(ipo => (IpoV2)ipo.Clone()).ToList() ?? new List<IpoV2>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_lockerUpdate)
                {
                    _recentIpos = recentIposCopy;
                    UpdateRecentIpos(true);
                    RecentIposViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// Filters recent IPOs by Symbol.UniqueName and sends the whole result to the combined
        /// table under RecentIpo.
        /// </summary>
        private void UpdateRecentIpos(bool isItemsLoaded)
        {
            HashSet<string> symbolNames;
            List<IpoV2> recentIposToShow;
            if (GetSymbolsToShow(out symbolNames))
                recentIposToShow = _recentIpos;
            else
                recentIposToShow = _recentIpos.Where(item => symbolNames.Any(s => s == item.Symbol.UniqueName)).ToList();

            RecentIposViewModel.UpdateItems(recentIposToShow, isItemsLoaded);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.RecentIpo, recentIposToShow);
        }

        #endregion

        #region UpcomingEarnings

        /// <summary>
        /// Explicit refresh of upcoming earnings; it always requests, whatever IsItemsLoaded says.
        /// </summary>
        private void UpcomingEarningsRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (_upcomingEarningsViewModel != null)
                        _upcomingEarningsViewModel.IsLoading = true;
                    _controller.UpcomingEarningsRequest();
                }
            }));
        }

        /// <summary>
        /// Copies the list, then on the dispatcher stores it, re-filters it as loaded, and clears
        /// the upcoming earnings spinner.
        /// </summary>
        private void OnUpcomingEarningsEvent(List<UpcomingEarning> upcomingEarnings)
        {
            List<UpcomingEarning> upcomingEarningsCopy = upcomingEarnings?.Select(e => (UpcomingEarning)e.Clone()).ToList() ?? new List<UpcomingEarning>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_lockerUpdate)
                {
                    _upcomingEarnings = upcomingEarningsCopy;
                    UpdateUpcomingEarnings(true);
                    UpcomingEarningsViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// Same filter rule as the IPO tables. The full filtered list goes to the combined table
        /// under UpcomingEarning.
        /// </summary>
        private void UpdateUpcomingEarnings(bool isItemsLoaded)
        {
            HashSet<string> symbolNames;
            List<UpcomingEarning> upcomingEarningsToShow;
            if (GetSymbolsToShow(out symbolNames))
                upcomingEarningsToShow = _upcomingEarnings;
            else
                upcomingEarningsToShow = _upcomingEarnings.Where(item => symbolNames.Any(s => s == item.Symbol.UniqueName)).ToList();

            UpcomingEarningsViewModel.UpdateItems(upcomingEarningsToShow, isItemsLoaded);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.UpcomingEarning, upcomingEarningsToShow);
        }

        #endregion

        #region RecentEarnings

        /// <summary>
        /// Explicit refresh of recent earnings; it always requests, whatever IsItemsLoaded says.
        /// </summary>
        private void RecentEarningsRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    if (_recentEarningsViewModel != null)
                        _recentEarningsViewModel.IsLoading = true;
                    _controller.RecentEarningsRequest();
                }
            }));
        }

        /// <summary>
        /// Same handling as upcoming earnings, applied to the recent list and its own spinner.
        /// </summary>
        private void OnRecentEarningsEvent(List<RecentEarning> recentEarnings)
        {
            List<RecentEarning> recentEarningsCopy = recentEarnings?.Select(e => (RecentEarning)e.Clone()).ToList() ?? new List<RecentEarning>();
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                lock (_lockerUpdate)
                {
                    _recentEarnings = recentEarningsCopy;
                    UpdateRecentEarnings(true);
                    RecentEarningsViewModel.IsLoading = false;
                    CorpActionUpdateIsLoading();
                }
            }));
        }

        /// <summary>
        /// Filters recent earnings by Symbol.UniqueName and sends the result to the combined table
        /// under RecentEarning.
        /// </summary>
        private void UpdateRecentEarnings(bool isItemsLoaded)
        {
            HashSet<string> symbolNames;
            List<RecentEarning> recentEarningsToShow;
            if (GetSymbolsToShow(out symbolNames))
                recentEarningsToShow = _recentEarnings;
            else
                recentEarningsToShow = _recentEarnings.Where(item => symbolNames.Any(s => s == item.Symbol.UniqueName)).ToList();

            RecentEarningsViewModel.UpdateItems(recentEarningsToShow, isItemsLoaded);
            CorpActionsViewModel.UpdateItems(CorpActionTypes.RecentEarning, recentEarningsToShow);
        }

        #endregion

        #region CorpAction

        /// <summary>
        /// Refreshes every corporate-action kind at once. It sets each table's spinner and then
        /// sends that kind's request, seven requests in total, and finally recomputes the combined
        /// flag from the children.
        /// </summary>
        private void CorpActionsRequest()
        {
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                if (_controller != null)
                {
                    RecentSplitsViewModel.IsLoading = true;
                    UpcomingSplitsViewModel.IsLoading = true;
                    _controller.SplitsRequest(true);
                    UpcomingDividendsViewModel.IsLoading = true;
                    RecentDividendsViewModel.IsLoading = true;
                    _controller.DividendsRequest(true);
                    UpcomingMergerAndAcquisitionsViewModel.IsLoading = true;
                    RecentMergerAndAcquisitionsViewModel.IsLoading = true;
                    _controller.MergerAndAcquisitionsRequest(true);
                    UpcomingIposViewModel.IsLoading = true;
                    _controller.UpcomingIposRequest();
                    RecentIposViewModel.IsLoading = true;
                    _controller.RecentIposRequest();
                    UpcomingEarningsViewModel.IsLoading = true;
                    _controller.UpcomingEarningsRequest();
                    RecentEarningsViewModel.IsLoading = true;
                    _controller.RecentEarningsRequest();
                    CorpActionUpdateIsLoading();
                }
            }));
        }


        #endregion

        #region Fds filter

        /// <summary>
        /// Raised by the controller when the symbol filter settings change. It re-filters stored
        /// data only and sends no requests.
        /// </summary>
        private void OnFdsFilterChanged(object sender, EventArgs e)
        {
            UpdateTablesByFdsFilter();
        }

        /// <summary>
        /// Re-filters all seven stored lists and pushes them to the tables without new requests.
        /// isItemsLoaded is false, so these pushes are not reported as fresh loads. It runs on
        /// whichever thread called it and takes _lockerUpdate, so it cannot interleave with the
        /// dispatched data handlers.
        /// </summary>
        private void UpdateTablesByFdsFilter()
        {
            const bool isItemsLoaded = false;

            lock (_lockerUpdate)
            {
                UpdateSplits();
                UpdateDividends();
                UpdateMergerAndAcquisitions(isItemsLoaded);
                UpdateUpcomingIpos(isItemsLoaded);
                UpdateRecentIpos(isItemsLoaded);
                UpdateUpcomingEarnings(isItemsLoaded);
                UpdateRecentEarnings(isItemsLoaded);
            }
        }

        /// <summary>
        /// Stores the new portfolio set only when its contents differ. A refresh follows only on
        /// such a change, and only when the filter shows portfolio symbols with FdsShowAllSymbols
        /// off.
        /// </summary>
        private void OnController_PortfolioSymbolsEvent(HashSet<string> portfolioSymbols)
        {
            bool equals;
            lock (_lockerUpdate)
            {
                // The sets are equal when they have the same count and every old symbol is in the
                // new set. For example, {A, B} followed by {B, A} counts as equal and changes
                // nothing.
                equals = _portfolioSymbols.Count == portfolioSymbols.Count && _portfolioSymbols.All(portfolioSymbols.Contains);
                // The incoming set is copied through the HashSet constructor, so later changes to
                // the caller's set do not alter the filter.
                if (!equals)
                    _portfolioSymbols = new HashSet<string>(portfolioSymbols);
            }

            if (!equals && !Config.Instance.MiscellaneousConfig.FdsShowAllSymbols && Config.Instance.MiscellaneousConfig.FdsShowPortfolioSymbols)
                UpdateTablesByFdsFilter();
        }

        /// <summary>
        /// Replaces the stored market watch set, as a copy, when its contents differ. Unlike the
        /// portfolio handler, the table refresh does not depend on a change: it runs whenever the
        /// filter shows market watch symbols with FdsShowAllSymbols off.
        /// </summary>
        private void OnController_MarketWatchChanged(object sender, SymbolNamesEventArgs e)
        {
            lock (_lockerUpdate)
            {
                if (!(_marketWatchSymbols.Count == e.SymbolNames.Count && e.SymbolNames.All(_marketWatchSymbols.Contains)))
                    _marketWatchSymbols = new HashSet<string>(e.SymbolNames);
            }

            if (!Config.Instance.MiscellaneousConfig.FdsShowAllSymbols && Config.Instance.MiscellaneousConfig.FdsShowMarketWatchSymbols)
                UpdateTablesByFdsFilter();
        }

        /// <summary>
        /// Returns true when no filtering applies (FdsShowAllSymbols). Otherwise it returns false
        /// together with the allowed names. Market watch mode collects the market watch names and
        /// adds the portfolio names when that option is also on, so {A, B} and {B, C} give {A, B,
        /// C}. Portfolio-only mode hands back the stored _portfolioSymbols set itself. With neither
        /// option the set is empty, and the callers then show nothing.
        /// </summary>
        private bool GetSymbolsToShow(out HashSet<string> symbolNames)
        {
            symbolNames = new HashSet<string>();
            if (Config.Instance.MiscellaneousConfig.FdsShowAllSymbols)
                return true;
            else if (Config.Instance.MiscellaneousConfig.FdsShowMarketWatchSymbols)
            {
                foreach (var symbolName in _marketWatchSymbols)
                {
                    if (!symbolNames.Contains(symbolName))
                        symbolNames.Add(symbolName);
                }

                if (Config.Instance.MiscellaneousConfig.FdsShowPortfolioSymbols)
                {
                    foreach (var symbolName in _portfolioSymbols)
                    {
                        if (!symbolNames.Contains(symbolName))
                            symbolNames.Add(symbolName);
                    }
                }

                return false;
            }
            else if (Config.Instance.MiscellaneousConfig.FdsShowPortfolioSymbols)
            {
                symbolNames = _portfolioSymbols;
                return false;
            }

            return false;
        }

        #endregion


        #region OnSymbolsEvents

        /// <summary>
        /// Refreshes the symbol-derived properties of the stored IPOs and earnings from the
        /// controller's symbol and currency storages. It then re-filters those four tables with
        /// isItemsLoaded false. Splits, dividends and mergers and acquisitions are not refreshed
        /// here. Exceptions are logged at debug level and not rethrown.
        /// </summary>
        private void OnSymbolsUpdate(SymbolListReport symbolslistreport)
        {
            Application.Current?.Dispatcher?.BeginInvoke(() =>
            {
                try
                {
                    SymbolsDataStorage symbolsDs = _controller?.GetSymbolsDataStorage();
                    CurrenciesDataStorage currenciesDs = _controller?.GetCurrenciesDataStorage();
                    lock (_lockerUpdate)
                    {
                        _recentEarnings?.ForEach(earning => earning.UpdateSymbolProperties((ISymbolProvider)symbolsDs));
                        // Upcoming earnings also take currency data, which is why the currency
                        // provider is passed; the other three lists update only their symbol
                        // properties.
                        _upcomingEarnings?.ForEach(earning => earning.UpdateProperties((ISymbolProvider)symbolsDs, (ICurrencyProvider)currenciesDs));
                        _recentIpos?.ForEach(ipo => ipo.UpdateSymbolProperties((ISymbolProvider)symbolsDs));
                        _upcomingIpos?.ForEach(ipo => ipo.UpdateSymbolProperties((ISymbolProvider)symbolsDs));
                        UpdateUpcomingIpos(false);
                        UpdateRecentIpos(false);
                        UpdateUpcomingEarnings(false);
                        UpdateRecentEarnings(false);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.DebugFormat(LogSource.FinancialDataService, "Error updating symbols: {0}", ex);
                }
            });
        }

        #endregion

        /// <summary>
        /// A language change pushes all stored lists through the filter again, without new
        /// requests.
        /// </summary>
        void OnControllerLanguageChanged(object sender, EventArgs e)
        {
            UpdateTablesByFdsFilter();
        }

        /// <summary>
        /// A new day can turn upcoming events into past ones, so it triggers the same move through
        /// the helper as stock-event notifications do.
        /// </summary>
        private void OnNewDayEvent(DateTime day)
        {
            _movePastStockEventsHelper?.Invoke(DateTime.UtcNow, null);
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Guards the seven stored lists and the two symbol sets. The data handlers take it on the
        /// dispatcher, and the filter handlers take it on the caller's thread.
        /// </summary>
        private object _lockerUpdate = new object();
        /// <summary>
        /// The last received data for each kind, held as the copies built in the event handlers.
        /// Filtering always starts from these lists. Because they start empty, filter refreshes can
        /// run before any data arrives.
        /// </summary>
        private List<Split> _splits = new List<Split>();
        private List<Dividend> _dividends = new List<Dividend>();
        private List<MergerAndAcquisition> _mergerAndAcquisitions = new List<MergerAndAcquisition>();
        private List<IpoV2> _upcomingIpos = new List<IpoV2>();
        private List<IpoV2> _recentIpos = new List<IpoV2>();
        private List<UpcomingEarning> _upcomingEarnings = new List<UpcomingEarning>();
        private List<RecentEarning> _recentEarnings = new List<RecentEarning>();

        // Portfolio symbols
        private HashSet<string> _portfolioSymbols = new HashSet<string>();

        // Market watch symbols
        private HashSet<string> _marketWatchSymbols = new HashSet<string>();

        #endregion

    }
}
