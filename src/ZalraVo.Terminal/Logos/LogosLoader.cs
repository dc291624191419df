/*
 * Keeps two sets of logos, asset icons and country flags, loaded and current, through two loader
 * clients that share one static HttpClient. The constructor builds both clients and forwards their
 * update events. It then subscribes to the controller's symbol-list and visibility notifications,
 * starts a daily timer and loads flags at once if they are enabled. Asset icons load when a symbol
 * list arrives or when icons are switched on. Each timer tick asks every enabled client to compare
 * versions and re-download. The ShowAssetIcons and ShowCountryFlags settings gate every load path,
 * and background faults are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Media.Imaging;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Logos
{
    internal class LogosLoader
    {
        /// <summary>
        /// Source of symbol-list and visibility notifications, and of the currencies and calendar
        /// countries whose logos are wanted.
        /// </summary>
        private readonly IController _controller;

        private readonly AssetLogosLoaderClient _assetLogosLoader;
        private readonly LogosLoaderClient _countryFlagsLoader;
        /// <summary>
        /// Stays null until InitTimer runs, and ResetTimer sets it back to null.
        /// </summary>
        private Timer _assetsTimer;

        /// <summary>
        /// One instance serves both clients and every LogosLoader, so connections are pooled rather
        /// than opened per loader.
        /// </summary>
        private static readonly HttpClient _httpClient;

        private const string AssetsFolerRelativeAddress = "assets";
        private const string CountriesFolerRelativeAddress = "countries";

        private const int UpdatePeriodInHours = 24;

        public event AssetLogosLoaderClient.LogosUpdatedEventHandler AssetLogosUpdated;
        public event LogosLoaderClient.LogosUpdatedEventHandler CountryFlagsUpdated;

        static LogosLoader()
        {
            _httpClient = new HttpClient(HttpClientExtensions.CreatePooledConnectionHandler());
            // Sends Cache-Control: no-cache on every request, so caches between here and the CDN
            // must revalidate instead of answering from a stored copy.
            _httpClient.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true };

            // Any failure here is swallowed, which leaves BaseAddress unset; the clients still
            // receive the address as a string from the constructor.
            try
            {
                var logosCdnAddress = GetLogosCdnAddress();

                _httpClient.BaseAddress = new Uri(logosCdnAddress);
                LoggerClass.Instance.Debug(LogSource.Internal, "Initializing LogosLoader with CDN address " + logosCdnAddress);
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Uses the configured address only if it parses as a well-formed absolute URI; an empty,
        /// relative or malformed value falls back to the built-in default.
        /// </summary>
        private static string GetLogosCdnAddress()
        {
            if (Uri.IsWellFormedUriString(AppInfoLoader.Instance.LogosCdnAddress, UriKind.Absolute))
                return AppInfoLoader.Instance.LogosCdnAddress;
            else
                return AppInfo.DefaultLogosCdnAddress;
        }

        public LogosLoader(IController controller)
        {
            // Computed the same way as in the static constructor, so both clients get the address
            // the shared HttpClient was set up with.
            var baseLogosAddress = GetLogosCdnAddress();

            _assetLogosLoader = new AssetLogosLoaderClient(
                clientName: "Asset Logos Loader",
                httpClient: _httpClient,
                baseAddress: baseLogosAddress,
                relativeAddress: AssetsFolerRelativeAddress,
                versionFileName: Config.AssetLogosVersionFileName,
                localFolerPath: Config.AssetLogosDirectory,
                localVersionFilePath: Config.AssetLogosVersionFilePath);

            // The internal handler filters out null results before anything reaches this class's
            // subscribers.
            _assetLogosLoader.LogosUpdated += AssetLogosLoaderOnLogosUpdated;

            _countryFlagsLoader = new LogosLoaderClient(
                clientName: "Country Flags Loader",
                httpClient: _httpClient,
                baseAddress: baseLogosAddress,
                relativeAddress: CountriesFolerRelativeAddress,
                versionFileName: Config.CountryFlagsVersionFileName,
                localFolerPath: Config.CountryFlagsDirectory,
                localVersionFilePath: Config.CountryFlagsVersionFilePath);

            _countryFlagsLoader.LogosUpdated += CountryFlagsLoaderOnLogosUpdated;

            _controller = controller;
            // These handlers are the only way asset logos get loaded; nothing in the constructor
            // loads them directly.
            _controller.SubscribeOnSymbolsUpdate(OnSymbolsUpdateEvent);
            _controller.SubscribeOnAssetLogosVisibilityChanged(OnAssetLogosVisibilityChanged);
            _controller.SubscribeOnCountryFlagsVisibilityChanged(OnCountryFlagsVisibilityChanged);
            // Starts the daily refresh no matter what the visibility settings are; each tick
            // re-checks those settings itself.
            InitTimer();

            try
            {
                // Flags need only the calendar country list, so they can load now, whereas asset
                // logos must wait for a symbol list.
                if (Config.Instance.MiscellaneousConfig.ShowCountryFlags)
                    InitCountryFlags(_controller?.GetNewsFeedLoader()?.GetEconomicCalendarCountries());
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"Unexpected error occurred: {ex}");
            }
        }

        /// <summary>
        /// Passes the client's three values through unchanged; a null logos dictionary is dropped,
        /// so subscribers never get one.
        /// </summary>
        private void AssetLogosLoaderOnLogosUpdated(Dictionary<string, BitmapSource> logos,
            Dictionary<string, BitmapSource> logosByMappedAssetType, BitmapSource defaultLogo)
        {
            if (logos != null)
            {
                AssetLogosUpdated?.Invoke(logos, logosByMappedAssetType, defaultLogo);
            }
        }

        private void CountryFlagsLoaderOnLogosUpdated(Dictionary<string, BitmapSource> logos)
        {
            if (logos != null)
            {
                CountryFlagsUpdated?.Invoke(logos);
            }
        }

        /// <summary>
        /// The null check stops a second call from adding a second timer and a duplicate Elapsed
        /// handler.
        /// </summary>
        private void InitTimer()
        {
            if (_assetsTimer == null)
            {
                _assetsTimer = new Timer();
                _assetsTimer.Elapsed += TimerOnTick;  // Will raise event every Interval
                // 24 × 3,600,000 ms = 86,400,000 ms, one day, which still fits in an int before it
                // is widened to the double Interval.
                _assetsTimer.Interval = UpdatePeriodInHours * 3600_000;
                _assetsTimer.Start();
            }
        }

        /// <summary>
        /// Stops the timer and unhooks the handler before dropping the reference, so a later
        /// InitTimer starts from a clean state.
        /// </summary>
        private void ResetTimer()
        {
            if (_assetsTimer != null)
            {
                _assetsTimer.Stop();
                _assetsTimer.Elapsed -= TimerOnTick;
            }
            _assetsTimer = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread, because no SynchronizingObject is set on the timer. The
        /// try/catch only covers synchronous failures; async faults reach the OnlyOnFaulted
        /// continuations and are logged there.
        /// </summary>
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            try
            {
                if (Config.Instance.MiscellaneousConfig.ShowAssetIcons)
                    _assetLogosLoader.CheckVersionAndUpdateLogosAsync().ContinueWith(t => LoggerClass.Instance.Debug(LogSource.UI, $"{_assetLogosLoader.ClientName}: Unexpected error occurred while updating logos to the latest version. Exception: {t?.Exception}"),
                        TaskContinuationOptions.OnlyOnFaulted);

                if (Config.Instance.MiscellaneousConfig.ShowCountryFlags)
                    _countryFlagsLoader.CheckVersionAndUpdateLogosAsync().ContinueWith(t => LoggerClass.Instance.Debug(LogSource.UI, $"{_countryFlagsLoader.ClientName}: Unexpected error occurred while updating logos to the latest version. Exception: {t?.Exception}"),
                        TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"Unexpected error occurred: {ex}");
            }
        }

        /// <summary>
        /// A null report or a null Currencies list is ignored, which leaves the logos already
        /// loaded in place.
        /// </summary>
        private void OnSymbolsUpdateEvent(Common.Reports.SymbolListReport symbolsListReport)
        {
            try
            {
                if (Config.Instance.MiscellaneousConfig.ShowAssetIcons)
                {
                    if (symbolsListReport?.Currencies != null)
                    {
                        InitAssetLogos(symbolsListReport.Currencies);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"Unexpected error occurred: {ex}");
            }
        }

        private void OnAssetLogosVisibilityChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                if (Config.Instance.MiscellaneousConfig.ShowAssetIcons)
                {
                    // Takes the currencies the controller already holds; OfType both keeps
                    // Currency instances and drops null entries.
                    InitAssetLogos(_controller?.GetCurrenciesDataStorage().Values.OfType<Currency>());
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"Unexpected error occurred: {ex}");
            }
        }

        private void OnCountryFlagsVisibilityChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                if (Config.Instance.MiscellaneousConfig.ShowCountryFlags)
                {
                    InitCountryFlags(_controller?.GetNewsFeedLoader()?.GetEconomicCalendarCountries());
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"Unexpected error occurred: {ex}");
            }
        }

        private void InitAssetLogos(IEnumerable<Currency> currencies)
        {
            // Builds a map from lower-cased TypeId to lower-cased names. For example, BTC/Crypto,
            // ETH/Crypto and EUR/Forex give {"crypto": ["btc","eth"], "forex": ["eur"]}. When two
            // TypeIds differ only in case they produce the same key, and SafeToDictionary decides
            // what happens.
            var asssetNamesByTypeName = currencies
                .Where(c => c != null)
                .GroupBy(c => c.TypeId)
                .SafeToDictionary(gr => gr.Key.ToLowerInvariant(),
                    gr => (IEnumerable<string>)gr.Select(c => c.Name.ToLowerInvariant()).ToList());
            // Not awaited, so the caller returns at once; the continuation runs only if the task
            // faults.
            _assetLogosLoader.InitAndLoadLogosAsync(asssetNamesByTypeName).ContinueWith(t =>
                    LoggerClass.Instance.Debug(LogSource.UI, $"{_assetLogosLoader.ClientName}: Unexpected error occured while loading logos. Exception: {t?.Exception}"),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private void InitCountryFlags(IEnumerable<EconomicCalendarCountry> calendarCountries)
        {
            // A null country list still leads to a LoadLogosAsync call with an empty list, so the
            // remote version check still runs.
            var countryFlagsNames = new List<string>();

            if (calendarCountries != null)
            {
                // Codes are lower-cased, so "US" and "GB" become "us" and "gb" and match the
                // lower-case keys used elsewhere.
                countryFlagsNames = calendarCountries
                    .Select(c => c.Code.ToLowerInvariant())
                    .ToList();
            }

            _countryFlagsLoader.LoadLogosAsync(countryFlagsNames).ContinueWith(t =>
                    LoggerClass.Instance.Debug(LogSource.UI, $"{_countryFlagsLoader.ClientName}: Unexpected error occured while loading logos. Exception: {t?.Exception}"),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
