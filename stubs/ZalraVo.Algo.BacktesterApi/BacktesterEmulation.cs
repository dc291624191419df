// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.BacktesterApi), which is not part of this commit: one run of a backtest. It reads the main symbol's series from the feed storage within the emulation range and writes what the results hold: the feed, the statistics, the plugin's descriptor, a journal record and, for an indicator, the sample package's moving average of those bars. No trade is made.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using ZalraVo.Algo.Domain;
using ZalraVo.Algo.IndicatorHost;
using ZalraVo.FeedStorage;

namespace ZalraVo.Algo.BacktesterApi
{
    internal class BacktesterEmulation
    {
        private readonly BacktesterConfig _config;
        private readonly Stopwatch _watch = Stopwatch.StartNew();
        private readonly List<string> _errors = new List<string>();
        private List<BarData> _bars = new List<BarData>();
        private PluginDescriptor _plugin;

        public BacktesterEmulation(BacktesterConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Reads the feed and the plugin; what could not be read is told in the status.
        /// </summary>
        public void Run(Action<long, long> progress)
        {
            var core = _config.Core;
            if (!core.FeedConfig.TryGetValue(core.MainSymbol, out var keyText) || !FeedCacheKey.TryParse(keyText, out var key))
                _errors.Add($"No feed is configured for {core.MainSymbol}");
            else if (key.TimeFrame == Feed.Types.Timeframe.Ticks || key.TimeFrame == Feed.Types.Timeframe.TicksLevel2 || key.TimeFrame == Feed.Types.Timeframe.TicksVwap)
                _errors.Add("This backtester emulates bar series only");
            else
            {
                var folder = key.Origin == SymbolConfig.Types.SymbolOrigin.Custom ? _config.Env.CustomFeedCachePath : _config.Env.FeedCachePath;
                _bars = SeriesReader.ReadBars(folder, key, core.EmulateFrom, core.EmulateTo);
                if (_bars.Count == 0)
                    _errors.Add($"No bars of {key.FullInfo} from {core.EmulateFrom:u} to {core.EmulateTo:u}");
            }
            _plugin = ReadDescriptor();
            if (_plugin == null)
                _errors.Add($"Plugin {_config.PluginConfig?.Key?.DescriptorId} is not in {_config.Env.PackagePath}");
            progress(_bars.Count, _bars.Count);
        }

        public void WriteResults(string configPath, string resultsPath)
        {
            var status = new ExecutionStatus { HasError = _errors.Count > 0, ResultsNotCorrupted = true, Details = _errors.ToArray() };
            var stats = new TestingStatistics
            {
                BarsCount = _bars.Count,
                ElapsedMs = _watch.ElapsedMilliseconds,
                InitialBalance = _config.Account.InitialBalance,
                FinalBalance = _config.Account.InitialBalance,
                AccBalanceDigits = _config.TradeServer.Currencies.GetValueOrDefault(_config.Account.BalanceCurrency ?? string.Empty)?.Digits ?? 2,
            };
            using (var zip = ZipFile.Open(resultsPath, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(configPath, BacktesterResults.ConfigFileName);
                WriteText(zip, BacktesterResults.StatusFileName, JsonConvert.SerializeObject(status, Formatting.Indented));
                WriteText(zip, BacktesterResults.StatsFileName, JsonConvert.SerializeObject(stats, Formatting.Indented));
                WriteMessages(zip, BacktesterResults.FeedPrefix + _config.Core.MainSymbol, _bars);
                if (_plugin == null)
                    return;
                WriteMessages(zip, BacktesterResults.PluginInfoFileName, new[] { _plugin });
                if (_config.Core.JournalFlags.HasFlag(JournalOptions.CollectExecutionLog))
                {
                    var record = new PluginLogRecord { TimeUtc = Timestamp.FromDateTime(DateTime.UtcNow), Severity = PluginLogRecord.Types.LogSeverity.Info, Message = $"{_plugin.DisplayName} emulated on {_bars.Count} bars of {_config.Core.MainSymbol}" };
                    WriteMessages(zip, BacktesterResults.JournalFileName, new[] { record });
                }
                if (_plugin.Type == Metadata.Types.PluginType.Indicator)
                {
                    var values = SampleIndicator.MovingAverage(_bars, GetReduction(), SampleIndicator.GetInt(_config.PluginConfig, _plugin, "Period"), SampleIndicator.GetInt(_config.PluginConfig, _plugin, "Shift"));
                    var points = _bars.Select((b, i) => new OutputPointWire { Time = b.OpenTimeRaw, Value = values[i] }).ToList();
                    foreach (var output in _plugin.Outputs)
                        WriteMessages(zip, BacktesterResults.OutputPrefix + output.Id, points);
                }
            }
        }

        /// <summary>
        /// The package file is the package's description (as the local package storage reads it).
        /// </summary>
        private PluginDescriptor ReadDescriptor()
        {
            var path = _config.Env.PackagePath;
            var key = _config.PluginConfig?.Key;
            if (key == null || string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            try
            {
                var package = JsonParser.Default.Parse<PackageInfo>(File.ReadAllText(path));
                return package.Plugins.Select(p => p.Descriptor_).FirstOrDefault(d => d?.Id == key.DescriptorId);
            }
            catch (InvalidProtocolBufferException)
            {
                return null;
            }
        }

        /// <summary>
        /// The value reduction of the first bar-to-double input (Close, Median, ...).
        /// </summary>
        private string GetReduction()
        {
            var input = _config.PluginConfig.Properties.Where(p => p.Is(BarToDoubleInputConfig.Descriptor)).Select(p => p.Unpack<BarToDoubleInputConfig>()).FirstOrDefault();
            return input?.SelectedMapping?.SecondaryReduction?.DescriptorId;
        }

        private static void WriteText(ZipArchive zip, string name, string text)
        {
            using var writer = new StreamWriter(zip.CreateEntry(name).Open());
            writer.Write(text);
        }

        private static void WriteMessages(ZipArchive zip, string name, IEnumerable<IMessage> messages)
        {
            using var stream = zip.CreateEntry(name).Open();
            foreach (var message in messages)
                message.WriteDelimitedTo(stream);
        }
    }
}
