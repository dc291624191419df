/*
 * Groups a backtest's settings into core, account, trade server and environment sections. The
 * section properties are read-only, so callers change a backtest by editing those objects in place
 * rather than swapping them. The plugin config is the only part replaced as a whole.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Everything a backtest runs with. The sections always exist; the plugin config is set
    /// through SetPluginConfig.
    /// </summary>
    public class AlgoBacktesterConfig
    {
        public AlgoBacktesterCoreConfig Core { get; } = new AlgoBacktesterCoreConfig();

        public AlgoBacktesterAccountConfig Account { get; } = new AlgoBacktesterAccountConfig();

        public AlgoBacktesterTradeServerConfig TradeServer { get; } = new AlgoBacktesterTradeServerConfig();

        public AlgoBacktesterEnvConfig Env { get; } = new AlgoBacktesterEnvConfig();

        /// <summary>
        /// Unset until SetPluginConfig is called; each later call replaces the previous value.
        /// </summary>
        public AlgoPluginConfig PluginConfig { get; private set; }


        public void SetPluginConfig(AlgoPluginConfig pluginConfig)
        {
            PluginConfig = pluginConfig;
        }
    }

    public class AlgoBacktesterCoreConfig
    {
        public AlgoBacktesterMode Mode { get; set; }

        /// <summary>
        /// The emulated range, in the user's trade time kind.
        /// </summary>
        public DateTime EmulateFrom { get; set; }

        /// <summary>
        /// The end of the emulated range, in the same time kind as EmulateFrom.
        /// </summary>
        public DateTime EmulateTo { get; set; }

        /// <summary>
        /// The feed series of each symbol, by symbol name.
        /// </summary>
        public Dictionary<string, IFeedSeriesKey> FeedConfig { get; set; } = new Dictionary<string, IFeedSeriesKey>();

        public string MainSymbol { get; set; }

        public AlgoTimeframe MainTimeframe { get; set; }

        public AlgoTimeframe ModelTimeframe { get; set; }

        /// <summary>
        /// Read-only like the top-level sections, so the advanced settings are also edited in
        /// place.
        /// </summary>
        public AlgoBacktesterAdvancedConfig Advanced { get; } = new AlgoBacktesterAdvancedConfig();
    }

    public class AlgoBacktesterAdvancedConfig
    {
        /// <summary>
        /// A count read together with WarmupUnits, which says what the count measures.
        /// </summary>
        public int WarmupValue { get; set; }

        public AlgoWarmupUnitTypes WarmupUnits { get; set; }

        public int ServerPingMs { get; set; }

        public AlgoBacktesterJournalOptions JournalFlags { get; set; }
    }

    public class AlgoBacktesterAccountConfig
    {
        public AccountingType Type { get; set; }

        public string BalanceCurrency { get; set; }

        public int Leverage { get; set; }

        public double InitialBalance { get; set; }

        /// <summary>
        /// Starts empty but has a setter, so unlike the sections it can be swapped for a new
        /// dictionary.
        /// </summary>
        public Dictionary<string, Asset> InitialAssets { get; set; } = new Dictionary<string, Asset>();
    }

    public class AlgoBacktesterTradeServerConfig
    {
        /// <summary>
        /// Symbols and Currencies both start empty and are keyed by string, and each can be
        /// replaced through its setter.
        /// </summary>
        public Dictionary<string, Symbol> Symbols { get; set; } = new Dictionary<string, Symbol>();

        public Dictionary<string, Currency> Currencies { get; set; } = new Dictionary<string, Currency>();
    }

    public class AlgoBacktesterEnvConfig
    {
        public string PackagePath { get; set; }

        public string FeedCachePath { get; set; }

        public string CustomFeedCachePath { get; set; }

        public string WorkingFolderPath { get; set; }
    }
}
