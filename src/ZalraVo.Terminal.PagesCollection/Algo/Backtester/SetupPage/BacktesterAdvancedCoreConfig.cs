/*
 * Holds the warm-up, emulated ping and journal settings of a backtest. The journal settings are a
 * single flag set, _journalFlags; each of the six bool properties reads and writes one flag of it.
 * Loading replaces the whole set and raises all six properties. Clone and
 * Load(BacktesterAdvancedCoreConfig) copy between the page's instance and the window's copy, while
 * Load(AlgoBacktesterAdvancedConfig) and Save go to and from the saved backtester config.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// The trade emulation settings of a backtest: warm-up, emulated server ping and what the
    /// journal records. Edited as a copy, like the account settings.
    /// </summary>
    public class BacktesterAdvancedCoreConfig : ViewModelBase
    {
        /// <summary>
        /// Start values of a new backtest: 10 bars of warm-up and 200 ms of emulated ping.
        /// </summary>
        private int _warmupValue = 10;
        private AlgoWarmupUnitTypes _warmupUnits = AlgoWarmupUnitTypes.Bars;
        private int _serverPingMs = 200;
        /// <summary>
        /// Holds every journal flag, including the write flags while the journal is off; Save is
        /// where they are dropped.
        /// </summary>
        private AlgoBacktesterJournalOptions _journalFlags = AlgoBacktesterJournalOptions.Default;

        public IReadOnlyList<AlgoWarmupUnitTypes> AvailableWarmupUnits { get; } = new[]
        {
            AlgoWarmupUnitTypes.Bars, AlgoWarmupUnitTypes.Ticks, AlgoWarmupUnitTypes.Days, AlgoWarmupUnitTypes.Hours, AlgoWarmupUnitTypes.Minutes
        };

        public int WarmupValue
        {
            get => _warmupValue;
            set { _warmupValue = value; RaisePropertyChanged(nameof(WarmupValue)); RaisePropertyChanged(nameof(IsValid)); }
        }

        public AlgoWarmupUnitTypes WarmupUnits
        {
            get => _warmupUnits;
            // Units take no part in validation, so only the property itself is raised.
            set { _warmupUnits = value; RaisePropertyChanged(nameof(WarmupUnits)); }
        }

        public int ServerPingMs
        {
            get => _serverPingMs;
            set { _serverPingMs = value; RaisePropertyChanged(nameof(ServerPingMs)); RaisePropertyChanged(nameof(IsValid)); }
        }

        public bool JournalEnabled
        {
            get => GetFlag(AlgoBacktesterJournalOptions.Enabled);
            set => SetFlag(AlgoBacktesterJournalOptions.Enabled, value, nameof(JournalEnabled));
        }

        public bool WriteInfo
        {
            get => GetFlag(AlgoBacktesterJournalOptions.WriteInfo);
            set => SetFlag(AlgoBacktesterJournalOptions.WriteInfo, value, nameof(WriteInfo));
        }

        public bool WriteCustom
        {
            get => GetFlag(AlgoBacktesterJournalOptions.WriteCustom);
            set => SetFlag(AlgoBacktesterJournalOptions.WriteCustom, value, nameof(WriteCustom));
        }

        public bool WriteTrade
        {
            get => GetFlag(AlgoBacktesterJournalOptions.WriteTrade);
            set => SetFlag(AlgoBacktesterJournalOptions.WriteTrade, value, nameof(WriteTrade));
        }

        public bool WriteOrderModifications
        {
            get => GetFlag(AlgoBacktesterJournalOptions.WriteOrderModifications);
            set => SetFlag(AlgoBacktesterJournalOptions.WriteOrderModifications, value, nameof(WriteOrderModifications));
        }

        public bool WriteAlert
        {
            get => GetFlag(AlgoBacktesterJournalOptions.WriteAlert);
            set => SetFlag(AlgoBacktesterJournalOptions.WriteAlert, value, nameof(WriteAlert));
        }

        /// <summary>
        /// Zero is allowed for both warm-up and ping; only negative values fail.
        /// </summary>
        public bool IsValid => WarmupValue >= 0 && ServerPingMs >= 0;

        public BacktesterAdvancedCoreConfig Clone()
        {
            var copy = new BacktesterAdvancedCoreConfig();
            copy.Load(this);
            return copy;
        }

        public void Load(BacktesterAdvancedCoreConfig other)
        {
            WarmupValue = other.WarmupValue;
            WarmupUnits = other.WarmupUnits;
            ServerPingMs = other.ServerPingMs;
            // Copied as the raw flag set rather than property by property.
            SetJournalFlags(other._journalFlags);
        }

        public void Load(AlgoBacktesterAdvancedConfig config)
        {
            WarmupValue = config.WarmupValue;
            WarmupUnits = config.WarmupUnits;
            ServerPingMs = config.ServerPingMs;
            SetJournalFlags(config.JournalFlags);
        }

        /// <summary>
        /// With the journal off no write flag is kept, so the engine records nothing.
        /// </summary>
        public void Save(AlgoBacktesterAdvancedConfig config)
        {
            config.WarmupValue = WarmupValue;
            config.WarmupUnits = WarmupUnits;
            config.ServerPingMs = ServerPingMs;
            config.JournalFlags = JournalEnabled ? _journalFlags : AlgoBacktesterJournalOptions.Disabled;
        }

        /// <summary>
        /// Every bit of the flag must be set. Example: with Enabled and WriteTrade set, WriteTrade
        /// reads true and WriteAlert reads false.
        /// </summary>
        private bool GetFlag(AlgoBacktesterJournalOptions flag) => (_journalFlags & flag) == flag;

        private void SetFlag(AlgoBacktesterJournalOptions flag, bool value, string propertyName)
        {
            // Sets or clears the flag's bits and leaves all others as they are; for example,
            // turning WriteInfo off on Enabled, WriteInfo and WriteTrade leaves Enabled and
            // WriteTrade.
            _journalFlags = value ? _journalFlags | flag : _journalFlags & ~flag;
            RaisePropertyChanged(propertyName);
        }

        private void SetJournalFlags(AlgoBacktesterJournalOptions flags)
        {
            // All six properties are raised, as any of them may differ in the new set.
            _journalFlags = flags;
            RaisePropertyChanged(nameof(JournalEnabled));
            RaisePropertyChanged(nameof(WriteInfo));
            RaisePropertyChanged(nameof(WriteCustom));
            RaisePropertyChanged(nameof(WriteTrade));
            RaisePropertyChanged(nameof(WriteOrderModifications));
            RaisePropertyChanged(nameof(WriteAlert));
        }
    }
}
