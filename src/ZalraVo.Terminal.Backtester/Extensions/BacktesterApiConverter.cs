/*
 * Translates backtester API messages (progress, state, configuration, results) into the terminal's
 * own objects, and translates terminal configuration back into API form. Configuration import
 * parses each feed entry from a string key. It builds the currency map before the symbols, because
 * symbols resolve currency names through an adapter over that map rather than through the
 * terminal-wide provider. Times move between UTC and the trade time kind read from the global
 * Config settings. Results import takes the already-converted configuration, attaches it, and uses
 * its symbol and currency maps to resolve trade history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using Api = ZalraVo.Algo.BacktesterApi;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.FeedStorage;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Backtester.Extensions
{
    /// <summary>
    /// Enum and flag mappings come in ToTerminal/ToApi pairs that must be edited together; a member
    /// added on one side only falls through to the other side's default branch.
    /// </summary>
    internal static class BacktesterApiConverter
    {
        public static AlgoBacktesterProgressUpdate ToTerminal(this Api.BacktesterProgressUpdate update)
        {
            // A null update converts to null rather than throwing, so callers must handle a null
            // result.
            if (update == null)
                return null;

            return new AlgoBacktesterProgressUpdate(update.Current, update.Total);
        }

        public static AlgoBacktesterStateUpdate ToTerminal(this Api.BacktesterStateUpdate update)
        {
            if (update == null)
                return null;

            return new AlgoBacktesterStateUpdate(update.NewState.ToTerminal());
        }

        /// <summary>
        /// Unknown engine states map to Stopped, so a state added only on the engine side shows as
        /// Stopped.
        /// </summary>
        public static AlgoBacktesterState ToTerminal(this Api.Emulator.Types.State state)
        {
            switch (state)
            {
                case Api.Emulator.Types.State.Idle: return AlgoBacktesterState.Stopped;
                case Api.Emulator.Types.State.Starting: return AlgoBacktesterState.Starting;
                case Api.Emulator.Types.State.Running: return AlgoBacktesterState.Running;
                case Api.Emulator.Types.State.Stopping: return AlgoBacktesterState.Stopping;
                case Api.Emulator.Types.State.Interrupted: return AlgoBacktesterState.Interrupted;
                default: return AlgoBacktesterState.Stopped;
            }
        }

        /// <summary>
        /// Only the top-level object, the dictionaries and PluginConfig are null-checked; Core,
        /// Account, TradeServer and Env are read directly. A null input returns null.
        /// </summary>
        public static AlgoBacktesterConfig ToTerminal(this Api.BacktesterConfig? backtesterConfig, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            if (backtesterConfig == null)
                return null;

            var cfg = new AlgoBacktesterConfig();
            // Both emulation bounds are shifted with this one time kind, and ToApi reads the same
            // setting to shift them back to UTC.
            var timeKind = Config.Instance.Trading.TradeTimeKind;

            cfg.Core.Mode = backtesterConfig.Core.Mode.ToTerminal();
            cfg.Core.EmulateFrom = backtesterConfig.Core.EmulateFrom.UtcToTimeKind(timeKind);
            cfg.Core.EmulateTo = backtesterConfig.Core.EmulateTo.UtcToTimeKind(timeKind);
            // Each value is a serialized key string; one unparsable entry makes ParseFeedSeriesKey
            // throw ArgumentException and aborts the whole conversion. A missing map becomes an
            // empty dictionary.
            var feedConfig = backtesterConfig.Core.FeedConfig?.ToDictionary(p => p.Key, p => ParseFeedSeriesKey(p.Value)) ?? new Dictionary<string, IFeedSeriesKey>();
            // Kept in a local because the symbol conversion below uses it to decide which symbols
            // are online.
            cfg.Core.FeedConfig = feedConfig;
            cfg.Core.MainSymbol = backtesterConfig.Core.MainSymbol;
            cfg.Core.MainTimeframe = backtesterConfig.Core.MainTimeframe.ToTerminal();
            cfg.Core.ModelTimeframe = backtesterConfig.Core.ModelTimeframe.ToTerminal();
            cfg.Core.Advanced.WarmupValue = backtesterConfig.Core.WarmupValue;
            cfg.Core.Advanced.WarmupUnits = backtesterConfig.Core.WarmupUnits.ToTerminal();
            cfg.Core.Advanced.ServerPingMs = backtesterConfig.Core.ServerPingMs;
            cfg.Core.Advanced.JournalFlags = backtesterConfig.Core.JournalFlags.ToTerminal();

            cfg.Account.Type = backtesterConfig.Account.Type.ToTerminal();
            cfg.Account.BalanceCurrency = backtesterConfig.Account.BalanceCurrency;
            cfg.Account.Leverage = backtesterConfig.Account.Leverage;
            cfg.Account.InitialBalance = backtesterConfig.Account.InitialBalance;
            cfg.Account.InitialAssets = backtesterConfig.Account.InitialAssets?.ToDictionary(p => p.Key, p => p.Value.ToTerminal()) ??  new Dictionary<string, Asset>();

            // Each currency starts from the provider's currency of the same name when one exists;
            // otherwise it is built from the custom data alone.
            var currencies = backtesterConfig.TradeServer.Currencies?.ToDictionary(p => p.Key, p => p.Value.ToTerminal(currencyProvider)) ?? new Dictionary<string, Currency>();

            cfg.TradeServer.Currencies = currencies;
            // Symbols resolve currency names through this adapter, so they see the test's own
            // currency settings rather than the terminal's. This is why currencies must be
            // converted first.
            var configCurrencyProvider = new CurrencyProviderAdapter(currencies);
            cfg.TradeServer.Symbols = backtesterConfig.TradeServer.Symbols?.ToDictionary(
                p => p.Key,
                p =>
                {
                    var symbol = p.Value;
                    // A symbol counts as online only when the feed config holds a key under the
                    // same name with Online origin. For example, "EURUSD" mapped to an Online key
                    // starts from the provider's symbol. A name with no feed entry gives a null
                    // key, so isOnline is false and the symbol is built from the custom info only.
                    var key = GetSeriesKeyBySymbolName(feedConfig, p.Key);
                    var isOnline = key?.Origin == AlgoSymbolOrigin.Online;
                    return symbol.ToTerminal(isOnline, symbolProvider, configCurrencyProvider);
                }) ?? new Dictionary<string, Symbol>();
            cfg.Env.PackagePath = backtesterConfig.Env.PackagePath;
            cfg.Env.FeedCachePath = backtesterConfig.Env.FeedCachePath;
            cfg.Env.CustomFeedCachePath = backtesterConfig.Env.CustomFeedCachePath;
            cfg.Env.WorkingFolderPath = backtesterConfig.Env.WorkingFolderPath;
            // With no plugin config, the new object keeps whatever plugin config it was
            // constructed with.
            if (backtesterConfig.PluginConfig != null)
                cfg.SetPluginConfig(backtesterConfig.PluginConfig.ToTerminal());

            return cfg;
        }

        /// <summary>
        /// Any value not listed falls back to File.
        /// </summary>
        public static AlgoBacktesterMode ToTerminal(this Api.BacktesterMode mode)
        {
            switch (mode)
            {
                case Api.BacktesterMode.File: return AlgoBacktesterMode.File;
                case Api.BacktesterMode.Server: return AlgoBacktesterMode.Server;
                case Api.BacktesterMode.ShortHistory: return AlgoBacktesterMode.ShortHistory;
                default: return AlgoBacktesterMode.File;
            }
        }

        /// <summary>
        /// Any value not listed falls back to Minutes.
        /// </summary>
        public static AlgoWarmupUnitTypes ToTerminal(this Api.WarmupUnitTypes type)
        {
            switch (type)
            {
                case Api.WarmupUnitTypes.Minutes: return AlgoWarmupUnitTypes.Minutes;
                case Api.WarmupUnitTypes.Days: return AlgoWarmupUnitTypes.Days;
                case Api.WarmupUnitTypes.Bars: return AlgoWarmupUnitTypes.Bars;
                case Api.WarmupUnitTypes.Ticks: return AlgoWarmupUnitTypes.Ticks;
                case Api.WarmupUnitTypes.Hours: return AlgoWarmupUnitTypes.Hours;
                default: return AlgoWarmupUnitTypes.Minutes;
            }
        }

        /// <summary>
        /// Starts from Disabled and ORs in one terminal flag per API flag found; API flags not
        /// listed are dropped. Two names differ: PrintTrades becomes WriteTrade and
        /// CollectExecutionLog becomes Enabled. For example, PrintTrades|CollectResults gives
        /// WriteTrade|CollectResults.
        /// </summary>
        public static AlgoBacktesterJournalOptions ToTerminal(this Api.JournalOptions options)
        {
            AlgoBacktesterJournalOptions flags = AlgoBacktesterJournalOptions.Disabled;
            if (options.HasFlagSet(Api.JournalOptions.PrintOpenOrders))
                flags |= AlgoBacktesterJournalOptions.PrintOpenOrders;
            if (options.HasFlagSet(Api.JournalOptions.PrintTrades))
                flags |= AlgoBacktesterJournalOptions.WriteTrade;
            if (options.HasFlagSet(Api.JournalOptions.PrintStats))
                flags |= AlgoBacktesterJournalOptions.PrintStats;
            if (options.HasFlagSet(Api.JournalOptions.CollectExecutionLog))
                flags |= AlgoBacktesterJournalOptions.Enabled;
            if (options.HasFlagSet(Api.JournalOptions.PrintTradingOperations))
                flags |= AlgoBacktesterJournalOptions.PrintTradingOperations;
            if (options.HasFlagSet(Api.JournalOptions.CollectResults))
                flags |= AlgoBacktesterJournalOptions.CollectResults;

            return flags;
        }

        /// <summary>
        /// Returns null for a null map, a null name, or a name with no entry, so callers treat all
        /// three as no feed key.
        /// </summary>
        public static IFeedSeriesKey GetSeriesKeyBySymbolName(this IReadOnlyDictionary<string, IFeedSeriesKey> feedConfig, string? symbolName)
        {
            if (feedConfig == null || symbolName == null)
                return null;
            return feedConfig.GetValueOrDefault(symbolName);
        }

        /// <summary>
        /// For online symbols, Update is applied to the result of Clone rather than to the instance
        /// the provider returned. The custom info path is used when the symbol is not online, when
        /// si is null, or when the provider has no symbol by that name.
        /// </summary>
        public static Symbol ToTerminal(this CustomSymbolInfo si, bool isOnline, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            if (isOnline && si != null)
            {
                var symbol = symbolProvider.GetSymbolOrNull(si.Name)?.Clone();
                if (symbol != null)
                {
                    symbol.Update(si, currencyProvider);
                    return symbol;
                }
            }

            return si.ToTerminal(currencyProvider);
        }

        /// <summary>
        /// A null input gives null. A known name starts from the provider's currency, so properties
        /// other than Name and Precision come from the provider. An unknown name gets a new
        /// Currency carrying only the custom values.
        /// </summary>
        public static Currency ToTerminal(this CustomCurrency? cc, ICurrencyProvider currencyProvider)
        {
            if (cc == null)
                return null;
            var currency = currencyProvider.GetCurrencyOrNull(cc.Name)?.Clone();
            if (currency != null)
            {
                currency.Update(cc);
                return currency;
            }
            else
            {
                currency = new Currency()
                {
                    Name = cc.Name,
                };
                currency.Update(cc);
                return currency;
            }
        }

        /// <summary>
        /// Overwrites only Name and Precision, taking Digits as Precision. The inverse is
        /// ToCustomCurrency. A null on either side makes this a no-op.
        /// </summary>
        private static void Update(this Currency currency, CustomCurrency cc)
        {
            if (currency == null || cc == null)
                return;
            currency.Name = cc.Name;
            currency.Precision = cc.Digits;
        }

        /// <summary>
        /// The passed config is attached to the results and serves as the lookup source for trade
        /// history. A null config is tolerated: lookups return null and the balance currency is
        /// null.
        /// </summary>
        public static AlgoBacktesterResults ToTerminal(this Api.BacktesterResults? results, AlgoBacktesterConfig config)
        {
            if (results == null)
                return null;

            var timeKind = Config.Instance.Trading.TradeTimeKind;

            var resultsObj =
                new AlgoBacktesterResults()
                {
                    ExecStatus = results.ExecStatus.ToTerminal(),
                    ReadErrors = results.FormatReadErrors(),
                    Stats = results.Stats.ToTerminal(),
                    PluginInfo = results.PluginInfo.ToTerminal(),
                    Config = config
                };

            // Decided once from the main timeframe, or from the default BarPeriod when config or
            // Core is null. It is applied to feed bars, outputs, equity and margin. Journal
            // records get no time conversion here, and trade history gets only the time kind.
            var isTimezoneAdjustmentRequired = (config?.Core?.MainTimeframe.ToChartBarPeriod() ?? default(BarPeriod)).IsTimezoneAdjustmentRequired();

            if (results.Feed != null)
            {
                // A null series under a key still stores an empty list, so every key reported by
                // the engine appears in the results.
                foreach (var feed in results.Feed)
                    resultsObj.Feed[feed.Key] = feed.Value?.Select(b => b.ToTerminal(timeKind, isTimezoneAdjustmentRequired)).ToList() ?? new List<EasyBar>();
            }

            if (results.Outputs != null)
            {
                foreach (var feed in results.Outputs)
                    resultsObj.Outputs[feed.Key] = feed.Value?.Select(p => p.ToTerminal(timeKind, isTimezoneAdjustmentRequired)).ToList() ?? new List<AlgoOutputPoint>();
            }

            // Appends to the collection the results object already holds instead of replacing it.
            if (results.Equity != null)
                resultsObj.Equity.AddRange(results.Equity.Select(b => b.ToTerminal(timeKind, isTimezoneAdjustmentRequired)).ToArray());

            if (results.Margin != null)
                resultsObj.Margin.AddRange(results.Margin.Select(b => b.ToTerminal(timeKind, isTimezoneAdjustmentRequired)).ToArray());

            if (results.Journal != null)
                resultsObj.Journal.AddRange(results.Journal.Select(r => r.ToTerminal()).ToArray());

            if (results.TradeHistory != null)
            {
                // Both callbacks read the config's own symbol and currency maps, so trades resolve
                // against the settings the test ran with rather than the live providers. A null
                // config, a null map or a null name yields null.
                var getSymbolByName = new GetSymbolByNameCallBackHandler(name =>
                {
                    if (config?.TradeServer?.Symbols == null || name == null)
                        return null;
                    return config.TradeServer.Symbols.GetOrDefault(name);
                });
                var getCurrencyByName = new GetCurrencyByNameCallBackHandler(name =>
                {
                    if (config?.TradeServer?.Currencies == null || name == null)
                        return null;
                    return config.TradeServer.Currencies.GetOrDefault(name);
                });

                var balanceCurrency = config?.Account?.BalanceCurrency;

                resultsObj.TradeHistory.AddRange(results.TradeHistory.Select(r => r.ToTerminal(balanceCurrency, timeKind, getSymbolByName, getCurrencyByName)).ToArray());
            }

            return resultsObj;
        }

        /// <summary>
        /// A missing status is read as a failed run whose results are corrupted, with no details.
        /// It is not read as success.
        /// </summary>
        public static BacktesterExecutionStatus ToTerminal(this Api.ExecutionStatus execStatus)
        {
            if (execStatus == null)
                return new BacktesterExecutionStatus(true, false, Array.Empty<string>());
            return new BacktesterExecutionStatus(execStatus.HasError, execStatus.ResultsNotCorrupted, execStatus.Details);
        }

        /// <summary>
        /// A null input yields default statistics. The hourly and weekday arrays are replaced with
        /// empty arrays when null, so consumers can iterate them without null checks.
        /// </summary>
        public static BacktesterTestingStatistics ToTerminal(this Api.TestingStatistics statistics)
        {
            if (statistics == null)
                return new BacktesterTestingStatistics();

            return new BacktesterTestingStatistics()
            {
                BarsCount = statistics.BarsCount,
                TicksCount = statistics.TicksCount,
                OrdersOpened = statistics.OrdersOpened,
                OrdersRejected = statistics.OrdersRejected,
                OrderModifications = statistics.OrderModifications,
                OrderModificationRejected = statistics.OrderModificationRejected,
                ElapsedMs = statistics.ElapsedMs,
                GrossProfit = statistics.GrossProfit,
                GrossLoss = statistics.GrossLoss,
                InitialBalance = statistics.InitialBalance,
                FinalBalance = statistics.FinalBalance,
                TotalComission = statistics.TotalComission,
                TotalSwap = statistics.TotalSwap,
                AccBalanceDigits = statistics.AccBalanceDigits,
                ProfitByHours = statistics.ProfitByHours ?? Array.Empty<double>(),
                LossByHours = statistics.LossByHours ?? Array.Empty<double>(),
                ProfitByWeekDays = statistics.ProfitByWeekDays ?? Array.Empty<double>(),
                LossByWeekDays = statistics.LossByWeekDays ?? Array.Empty<double>()
            };
        }

        /// <summary>
        /// A null market side stays null and is passed to FeedSeriesKey as is.
        /// </summary>
        public static IFeedSeriesKey ToTerminal(this FeedCacheKey seriesKey)
        {
            if (seriesKey == null)
                return null;

            return new FeedSeriesKey(seriesKey.Symbol, seriesKey.TimeFrame.ToTerminal(), seriesKey.MarketSide?.ToTerminal(), seriesKey.Origin.ToTerminal());
        }

        /// <summary>
        /// Throws instead of returning null, so bad keys surface during configuration import. The
        /// message includes the raw string.
        /// </summary>
        public static IFeedSeriesKey ParseFeedSeriesKey(this string stringKey)
        {
            if (FeedCacheKey.TryParse(stringKey, out var feedKey))
                return feedKey.ToTerminal();
            throw new ArgumentException($"Failed to parse symbol key '{stringKey}'");
        }

        /// <summary>
        /// Mirrors ToTerminal. Times go back to UTC with the same time kind, and feed keys become
        /// FullInfo strings that ParseFeedSeriesKey reads on the way back in. Whether a symbol is
        /// online is not stored; import recomputes it from the feed config.
        /// </summary>
        public static Api.BacktesterConfig? ToApi(this AlgoBacktesterConfig config)
        {
            if (config == null)
                return null;
            var cfg = new Api.BacktesterConfig();

            var timeKind = Config.Instance.Trading.TradeTimeKind;

            cfg.Core.Mode = config.Core.Mode.ToApi();
            cfg.Core.EmulateFrom = config.Core.EmulateFrom.TimeKindToUtc(timeKind);
            cfg.Core.EmulateTo = config.Core.EmulateTo.TimeKindToUtc(timeKind);
            // A null series key gives a null string value here, which would fail to parse when
            // converted back.
            cfg.Core.FeedConfig = config.Core.FeedConfig?.ToDictionary(p => p.Key, p => p.Value.ToAlgoFullInfo()) ?? new Dictionary<string, string>();
            cfg.Core.MainSymbol = config.Core.MainSymbol;
            cfg.Core.MainTimeframe = config.Core.MainTimeframe.ToAlgo();
            cfg.Core.ModelTimeframe = config.Core.ModelTimeframe.ToAlgo();
            cfg.Core.WarmupValue = config.Core.Advanced.WarmupValue;
            cfg.Core.WarmupUnits = config.Core.Advanced.WarmupUnits.ToApi();
            cfg.Core.ServerPingMs = config.Core.Advanced.ServerPingMs;
            cfg.Core.JournalFlags = config.Core.Advanced.JournalFlags.ToApi();

            cfg.Account.Type = config.Account.Type.ToAlgo();
            cfg.Account.BalanceCurrency = config.Account.BalanceCurrency;
            cfg.Account.Leverage = config.Account.Leverage;
            cfg.Account.InitialBalance = config.Account.InitialBalance;
            cfg.Account.InitialAssets = config.Account.InitialAssets?.ToDictionary(p => p.Key, p => p.Value.ToAlgo()) ?? new Dictionary<string, AssetInfo>();

            cfg.TradeServer.Symbols = config.TradeServer.Symbols?.ToDictionary(p => p.Key, p => p.Value.ToCustomSymbolInfo()) ?? new Dictionary<string, CustomSymbolInfo>();
            cfg.TradeServer.Currencies = config.TradeServer.Currencies?.ToDictionary(p => p.Key, p => p.Value.ToCustomCurrency()) ?? new Dictionary<string, CustomCurrency>();

            cfg.Env.PackagePath = config.Env.PackagePath;
            cfg.Env.FeedCachePath = config.Env.FeedCachePath;
            cfg.Env.CustomFeedCachePath = config.Env.CustomFeedCachePath;
            cfg.Env.WorkingFolderPath = config.Env.WorkingFolderPath;

            if (config.PluginConfig != null)
                cfg.SetPluginConfig(config.PluginConfig.ToAlgo());

            return cfg;
        }

        /// <summary>
        /// Any value not listed falls back to File.
        /// </summary>
        public static Api.BacktesterMode ToApi(this AlgoBacktesterMode mode)
        {
            switch (mode)
            {
                case AlgoBacktesterMode.File: return Api.BacktesterMode.File;
                case AlgoBacktesterMode.Server: return Api.BacktesterMode.Server;
                case AlgoBacktesterMode.ShortHistory: return Api.BacktesterMode.ShortHistory;
                default: return Api.BacktesterMode.File;
            }
        }

        /// <summary>
        /// Any value not listed falls back to Minutes.
        /// </summary>
        public static Api.WarmupUnitTypes ToApi(this AlgoWarmupUnitTypes type)
        {
            switch (type)
            {
                case AlgoWarmupUnitTypes.Minutes: return Api.WarmupUnitTypes.Minutes;
                case AlgoWarmupUnitTypes.Days: return Api.WarmupUnitTypes.Days;
                case AlgoWarmupUnitTypes.Bars: return Api.WarmupUnitTypes.Bars;
                case AlgoWarmupUnitTypes.Ticks: return Api.WarmupUnitTypes.Ticks;
                case AlgoWarmupUnitTypes.Hours: return Api.WarmupUnitTypes.Hours;
                default: return Api.WarmupUnitTypes.Minutes;
            }
        }

        /// <summary>
        /// Exact inverse of the flag mapping in ToTerminal: WriteTrade becomes PrintTrades and
        /// Enabled becomes CollectExecutionLog. Terminal flags not listed are dropped.
        /// </summary>
        public static Api.JournalOptions ToApi(this AlgoBacktesterJournalOptions options)
        {
            Api.JournalOptions flags = Api.JournalOptions.None;
            if (options.HasFlagSet(AlgoBacktesterJournalOptions.PrintOpenOrders))
                flags |= Api.JournalOptions.PrintOpenOrders;
            if (options.HasFlagSet(AlgoBacktesterJournalOptions.WriteTrade))
                flags |= Api.JournalOptions.PrintTrades;
            if (options.HasFlagSet(AlgoBacktesterJournalOptions.PrintStats))
                flags |= Api.JournalOptions.PrintStats;
            if (options.HasFlagSet(AlgoBacktesterJournalOptions.Enabled))
                flags |= Api.JournalOptions.CollectExecutionLog;
            if (options.HasFlagSet(AlgoBacktesterJournalOptions.PrintTradingOperations))
                flags |= Api.JournalOptions.PrintTradingOperations;
            if (options.HasFlagSet(AlgoBacktesterJournalOptions.CollectResults))
                flags |= Api.JournalOptions.CollectResults;

            return flags;
        }

        /// <summary>
        /// Goes through the symbol's algo form, then CustomSymbolInfo.ToData. A null input gives
        /// null, which the config dictionary stores as the value.
        /// </summary>
        public static CustomSymbolInfo ToCustomSymbolInfo(this Symbol? symbol)
        {
            if (symbol == null)
                return null;
            return CustomSymbolInfo.ToData(symbol.ToAlgo());
        }

        /// <summary>
        /// Writes Precision back as Digits, the reverse of the private Update.
        /// </summary>
        public static CustomCurrency ToCustomCurrency(this Currency? currency)
        {
            if (currency == null)
                return null;
            return new CustomCurrency()
            {
                Name = currency.Name,
                Digits = currency.Precision
            };
        }

        /// <summary>
        /// The constructor takes origin before side, unlike FeedSeriesKey. The side stays null when
        /// the series key has none.
        /// </summary>
        public static FeedCacheKey? ToFeedCacheKey(this IFeedSeriesKey? seriesKey)
        {
            if (seriesKey == null)
                return null;
            return new FeedCacheKey(seriesKey.Symbol, seriesKey.TimeFrame.ToAlgo(), seriesKey.Origin.ToAlgo(), seriesKey.Side?.ToAlgo());
        }

        /// <summary>
        /// Returns null when the key is null, because ToFeedCacheKey then returns null.
        /// </summary>
        public static string ToAlgoFullInfo(this IFeedSeriesKey? seriesKey)
        {
            return seriesKey.ToFeedCacheKey()?.FullInfo;
        }

        /// <summary>
        /// A lookup-only ICurrencyProvider over the given dictionary. It keeps a reference to the
        /// dictionary, so it reflects the map built during configuration import.
        /// </summary>
        private class CurrencyProviderAdapter : ICurrencyProvider
        {
            private readonly IReadOnlyDictionary<string, Currency> _currencies;

            public CurrencyProviderAdapter(IReadOnlyDictionary<string, Currency> currencies)
            {
                _currencies = currencies;
            }

            public Currency? GetCurrencyOrNull(string? currencyName)
            {
                // A null or empty name returns null without a lookup. A missing name also returns
                // null, because GetValueOrDefault returns the default.
                if (string.IsNullOrEmpty(currencyName))
                    return null;
                return _currencies.GetValueOrDefault(currencyName);
            }
        }
    }
}
