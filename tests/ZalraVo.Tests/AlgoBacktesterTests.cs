using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The backtester's account and trade emulation settings, as they go into the backtester config.
    /// </summary>
    public class AlgoBacktesterTests
    {
        [Fact]
        public void AccountConfig_CashAccountTradesItsAssets_MarginAccountItsBalance()
        {
            var account = new BacktesterAccountConfig { BalanceCurrency = "EUR", Leverage = 50, InitialBalance = 5000 };
            Assert.True(account.IsValid);
            account.InitialBalance = 0;
            Assert.False(account.IsValid);

            account.Load(new AlgoBacktesterAccountConfig { Type = AccountingType.Cash, BalanceCurrency = "EUR", Leverage = 50, InitialBalance = 5000 });
            Assert.False(account.IsValid);
            account.Load(new AlgoBacktesterAccountConfig { Type = AccountingType.Cash, BalanceCurrency = "EUR", Leverage = 50, InitialAssets = new Dictionary<string, Asset> { ["BTC"] = new Asset { Currency = "BTC" } } });
            Assert.True(account.IsValid);

            var saved = new AlgoBacktesterAccountConfig();
            account.Save(saved);
            Assert.Equal(AccountingType.Cash, saved.Type);
            Assert.Null(saved.BalanceCurrency);
            Assert.Equal(0, saved.InitialBalance);
            Assert.Equal(new[] { "BTC" }, saved.InitialAssets.Keys);
        }

        [Fact]
        public void TradeEmulation_JournalOffWritesNoFlags_AndACopyKeepsTheWriteFlags()
        {
            var emulation = new BacktesterAdvancedCoreConfig();
            emulation.Load(new AlgoBacktesterAdvancedConfig { WarmupValue = 5, WarmupUnits = AlgoWarmupUnitTypes.Days, ServerPingMs = 50, JournalFlags = AlgoBacktesterJournalOptions.Enabled | AlgoBacktesterJournalOptions.WriteTrade });
            var copy = emulation.Clone();
            copy.JournalEnabled = false;

            var saved = new AlgoBacktesterAdvancedConfig();
            copy.Save(saved);
            Assert.Equal(AlgoBacktesterJournalOptions.Disabled, saved.JournalFlags);
            Assert.Equal(AlgoWarmupUnitTypes.Days, saved.WarmupUnits);

            copy.JournalEnabled = true;
            copy.Save(saved);
            Assert.Equal(AlgoBacktesterJournalOptions.Enabled | AlgoBacktesterJournalOptions.WriteTrade, saved.JournalFlags);
            emulation.Save(saved);
            Assert.Equal(AlgoBacktesterJournalOptions.Enabled | AlgoBacktesterJournalOptions.WriteTrade, saved.JournalFlags);
        }
    }
}
