/*
 * Holds the emulated account's type, currency, leverage, initial balance and initial assets; each
 * setter also raises IsValid. Clone and Load(BacktesterAccountConfig) move values between the
 * page's instance and the window's copy. Load(AlgoBacktesterAccountConfig) and Save go to and from
 * the saved backtester config. Each of these copies the assets dictionary itself rather than
 * sharing it.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// The emulated account of a backtest. The settings window edits a copy, so the setup page
    /// keeps its values until the window hands the copy back.
    /// </summary>
    public class BacktesterAccountConfig : ViewModelBase
    {
        /// <summary>
        /// Start values; the setup page replaces type, currency and leverage from the terminal's
        /// account when it knows one.
        /// </summary>
        private AccountingType _type = AccountingType.Gross;
        private string _balanceCurrency = "USD";
        private int _leverage = 100;
        private double _initialBalance = 10000;

        public IReadOnlyList<AccountingType> AvailableTypes { get; } = new[] { AccountingType.Gross, AccountingType.Net, AccountingType.Cash };

        public AccountingType Type
        {
            get => _type;
            set { _type = value; RaisePropertyChanged(nameof(Type)); RaisePropertyChanged(nameof(IsMarginAccount)); RaisePropertyChanged(nameof(IsValid)); }
        }

        /// <summary>
        /// Balance, currency and leverage only mean something on a margin account; a cash account
        /// trades its initial assets.
        /// </summary>
        public bool IsMarginAccount => Type != AccountingType.Cash;

        public string BalanceCurrency
        {
            get => _balanceCurrency;
            set { _balanceCurrency = value; RaisePropertyChanged(nameof(BalanceCurrency)); RaisePropertyChanged(nameof(IsValid)); }
        }

        public int Leverage
        {
            get => _leverage;
            set { _leverage = value; RaisePropertyChanged(nameof(Leverage)); RaisePropertyChanged(nameof(IsValid)); }
        }

        public double InitialBalance
        {
            get => _initialBalance;
            set { _initialBalance = value; RaisePropertyChanged(nameof(InitialBalance)); RaisePropertyChanged(nameof(IsValid)); }
        }

        public Dictionary<string, Asset> InitialAssets { get; private set; } = new Dictionary<string, Asset>();

        /// <summary>
        /// Example: a Gross account with leverage 0 is invalid, and so is a Cash account with no
        /// assets, whatever its balance.
        /// </summary>
        public bool IsValid => IsMarginAccount
            ? !string.IsNullOrWhiteSpace(BalanceCurrency) && Leverage >= 1 && InitialBalance > 0
            : InitialAssets.Count > 0;

        public BacktesterAccountConfig Clone()
        {
            var copy = new BacktesterAccountConfig();
            copy.Load(this);
            return copy;
        }

        public void Load(BacktesterAccountConfig other)
        {
            Type = other.Type;
            BalanceCurrency = other.BalanceCurrency;
            Leverage = other.Leverage;
            InitialBalance = other.InitialBalance;
            InitialAssets = new Dictionary<string, Asset>(other.InitialAssets);
            // InitialAssets has no notifying setter, so IsValid is raised once more after it is
            // replaced.
            RaisePropertyChanged(nameof(IsValid));
        }

        public void Load(AlgoBacktesterAccountConfig config)
        {
            Type = config.Type;
            BalanceCurrency = config.BalanceCurrency;
            Leverage = config.Leverage;
            InitialBalance = config.InitialBalance;
            // A config without assets gives an empty dictionary.
            InitialAssets = new Dictionary<string, Asset>(config.InitialAssets ?? new Dictionary<string, Asset>());
            RaisePropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// A cash account has no balance of its own; only its assets go to the config.
        /// </summary>
        public void Save(AlgoBacktesterAccountConfig config)
        {
            config.Type = Type;
            config.BalanceCurrency = IsMarginAccount ? BalanceCurrency : null;
            // A cash account is saved with leverage 1, balance 0 and no currency; a margin account
            // is saved with an empty asset dictionary.
            config.Leverage = IsMarginAccount ? Leverage : 1;
            config.InitialBalance = IsMarginAccount ? InitialBalance : 0;
            config.InitialAssets = IsMarginAccount ? new Dictionary<string, Asset>() : InitialAssets.ToDictionary(p => p.Key, p => p.Value);
        }
    }
}
