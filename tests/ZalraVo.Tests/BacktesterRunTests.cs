using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Algo.BacktesterApi;
using ZalraVo.Algo.Domain;
using ZalraVo.FeedStorage;
using ZalraVo.FeedStorage.Api;
using ZalraVo.SeriesStorage.Lmdb;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Tests
{
    /// <summary>
    /// A backtest of the sample moving average on bars imported into the custom feed storage.
    /// 025's converter and 033 read Config, which can't load here, so the config is made as 025
    /// makes it (the plugin and the symbol through the terminal's algo converter) and the results
    /// are read back through that converter where it loads here.
    /// </summary>
    public class BacktesterRunTests
    {
        private sealed class CsvImport : IImportSeriesSettings
        {
            public SeriesFileExtensionsOptions FileType => SeriesFileExtensionsOptions.Csv;
            public string FilePath { get; set; }
            public char Separator => ';';
            public string TimeFormat => null;
            public bool SkipHeaderLine => false;
        }

        [Fact]
        public async Task Backtest_OnImportedBars_ResultsHoldTheBarsAndTheIndicatorValues()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            StorageFactory.InitBinaryStorage((path, readOnly) => new LmdbManager(path, readOnly));
            var catalog = StorageFactory.BuildCatalog(null);
            await catalog.OpenCustomStorage(new CustomStorage { FolderPath = folder });

            // The symbol editor's defaults: commission per million and a money swap.
            var symbol = new Symbol { UniqueName = "NewSymbol", MarginCurrency = "EUR", ProfitCurrency = "USD", CommissionType = ClientCommissionType.PerMillion, SwapType = ClientSwapType.Money, IsSwapEnabled = true };
            Assert.True(await catalog.CustomCollection.TryAddSymbol(symbol.ToAlgo()));

            var start = new DateTime(2024, 3, 4, 10, 0, 0, DateTimeKind.Utc);
            var closes = Enumerable.Range(0, 20).Select(i => 1.1 + (i % 4) * 0.01 + i * 0.001).ToArray();
            var csv = Path.Combine(folder, "bars.csv");
            File.WriteAllLines(csv, closes.Select((c, i) => $"{start.AddMinutes(i):yyyy-MM-dd HH:mm:ss.fff};{c};{c + 0.01};{c - 0.01};{c};100"));
            var import = await catalog.CustomCollection.Symbols.Single().ImportBarSeriesToStorage(new CsvImport { FilePath = csv }, Feed.Types.Timeframe.M1, Feed.Types.MarketSide.Bid);
            while (await import.ReadNext())
            {
            }

            var plugin = new AlgoPluginConfig
            {
                Key = new AlgoPluginKey { PackageId = "local/SamplePackage", DescriptorId = "SamplePackage.MovingAverage" },
                InstanceId = "MA 1",
                Timeframe = AlgoTimeframe.M1,
                ModelTimeframe = AlgoTimeframe.M1,
                MainSymbol = new AlgoSymbolConfig { Name = "NewSymbol", Origin = AlgoSymbolOrigin.Custom },
            };
            var config = new BacktesterConfig();
            config.Core.MainSymbol = "NewSymbol";
            config.Core.MainTimeframe = config.Core.ModelTimeframe = AlgoTimeframe.M1.ToAlgo();
            config.Core.EmulateFrom = start.AddMinutes(1);
            config.Core.EmulateTo = start.AddHours(1);
            config.Core.JournalFlags = JournalOptions.CollectExecutionLog;
            config.Core.FeedConfig["NewSymbol"] = new FeedCacheKey("NewSymbol", Feed.Types.Timeframe.M1, SymbolConfig.Types.SymbolOrigin.Custom, Feed.Types.MarketSide.Bid).FullInfo;
            config.Account.InitialBalance = 10000;
            config.Env.CustomFeedCachePath = folder;
            config.Env.PackagePath = Path.Combine(AppContext.BaseDirectory, "SamplePackage.json");
            config.SetPluginConfig(plugin.ToAlgo());
            var configPath = Path.Combine(folder, "config.json");
            config.Validate();
            config.Save(configPath);

            BacktesterRunner.Instance.WorkDir = folder;
            using var run = await BacktesterRunner.Instance.NewInstance(configPath);
            await run.Start();
            await run.AwaitStop();
            var results = BacktesterResults.Load(run.GetResultsPath());

            Assert.Null(results.FormatReadErrors());
            Assert.False(results.ExecStatus.HasError, string.Join("; ", results.ExecStatus.Details));
            var bars = results.Feed["NewSymbol"].Select(b => b.ToTerminal(TradeTimeKind.UTC, false)).ToList();
            Assert.Equal(closes.Skip(1), bars.Select(b => b.Close));
            Assert.Equal((19, 10000.0, 10000.0), (results.Stats.BarsCount, results.Stats.InitialBalance, results.Stats.FinalBalance));
            Assert.Equal(AlgoPluginType.Indicator, results.PluginInfo.ToTerminal().Type);
            Assert.Single(results.Journal);
            // (The terminal's output point holds a WPF colour, so the points are read as they come.)
            var average = results.Outputs["MA"];
            Assert.Equal(bars.Select(b => b.Time), average.Select(p => p.Time.Value));
            // The sample's period is 14 by default; each average is of the bars' own closes.
            Assert.True(double.IsNaN(average[12].Value));
            Assert.Equal(closes.Skip(1).Take(14).Average(), average[13].Value, 12);
            Assert.Equal(closes.Skip(6).Take(14).Average(), average[18].Value, 12);
        }

        private sealed class CustomStorage : ICustomStorageSettings
        {
            public string FolderPath { get; set; }
        }
    }
}
