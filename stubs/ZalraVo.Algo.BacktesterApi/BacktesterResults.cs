// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.BacktesterApi), which is not part of this commit: the results zip of a run, read back: its config, execution status, statistics, plugin descriptor, feed, outputs and journal (no equity, margin or trades, since the stand-in's run makes no trade).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Google.Protobuf;
using Newtonsoft.Json;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.BacktesterApi
{
    public class ExecutionStatus
    {
        public bool HasError { get; set; }
        public bool ResultsNotCorrupted { get; set; }
        public string[] Details { get; set; } = Array.Empty<string>();
    }

    public class TestingStatistics
    {
        public long BarsCount { get; set; }
        public long TicksCount { get; set; }
        public long OrdersOpened { get; set; }
        public long OrdersRejected { get; set; }
        public long OrderModifications { get; set; }
        public long OrderModificationRejected { get; set; }
        public long ElapsedMs { get; set; }
        public double GrossProfit { get; set; }
        public double GrossLoss { get; set; }
        public double InitialBalance { get; set; }
        public double FinalBalance { get; set; }
        public double TotalComission { get; set; }
        public double TotalSwap { get; set; }
        public int AccBalanceDigits { get; set; }
        public double[] ProfitByHours { get; set; }
        public double[] LossByHours { get; set; }
        public double[] ProfitByWeekDays { get; set; }
        public double[] LossByWeekDays { get; set; }
    }

    public class BacktesterResults
    {
        internal const string ConfigFileName = "config.json";
        internal const string StatusFileName = "status.json";
        internal const string StatsFileName = "stats.json";
        internal const string PluginInfoFileName = "plugin-info.bin";
        internal const string JournalFileName = "journal.bin";
        /// <summary>
        /// One entry a symbol's feed and one an output's points, named by the symbol and the output's id.
        /// </summary>
        internal const string FeedPrefix = "feed/";
        internal const string OutputPrefix = "outputs/";

        private readonly Result<BacktesterConfig> _config;
        private readonly List<string> _readErrors = new List<string>();

        private BacktesterResults(Result<BacktesterConfig> config)
        {
            _config = config;
        }

        public ExecutionStatus ExecStatus { get; private set; }
        public TestingStatistics Stats { get; private set; } = new TestingStatistics();
        public PluginDescriptor PluginInfo { get; private set; }
        public Dictionary<string, List<BarData>> Feed { get; } = new Dictionary<string, List<BarData>>();
        public Dictionary<string, List<OutputPoint>> Outputs { get; } = new Dictionary<string, List<OutputPoint>>();
        public List<BarData> Equity { get; } = new List<BarData>();
        public List<BarData> Margin { get; } = new List<BarData>();
        public List<PluginLogRecord> Journal { get; } = new List<PluginLogRecord>();
        public List<TradeReportInfo> TradeHistory { get; } = new List<TradeReportInfo>();

        public static BacktesterResults Load(string path)
        {
            using var zip = ZipFile.OpenRead(path);
            var results = new BacktesterResults(BacktesterConfig.TryRead(() => ReadEntry(zip, ConfigFileName)));
            results.Read(StatusFileName, () => results.ExecStatus = JsonConvert.DeserializeObject<ExecutionStatus>(ReadEntry(zip, StatusFileName)));
            results.Read(StatsFileName, () => results.Stats = JsonConvert.DeserializeObject<TestingStatistics>(ReadEntry(zip, StatsFileName)));
            if (zip.GetEntry(PluginInfoFileName) != null)
                results.Read(PluginInfoFileName, () => results.PluginInfo = ReadMessages(zip.GetEntry(PluginInfoFileName), PluginDescriptor.Parser).FirstOrDefault());
            if (zip.GetEntry(JournalFileName) != null)
                results.Read(JournalFileName, () => results.Journal.AddRange(ReadMessages(zip.GetEntry(JournalFileName), PluginLogRecord.Parser)));
            foreach (var entry in zip.Entries)
            {
                if (entry.FullName.StartsWith(FeedPrefix))
                    results.Read(entry.FullName, () => results.Feed[entry.FullName.Substring(FeedPrefix.Length)] = ReadMessages(entry, BarData.Parser));
                else if (entry.FullName.StartsWith(OutputPrefix))
                    results.Read(entry.FullName, () => results.Outputs[entry.FullName.Substring(OutputPrefix.Length)] = ReadMessages(entry, OutputPointWire.Parser).Select(p => p.Unpack()).ToList());
            }
            return results;
        }

        private void Read(string entryName, Action read)
        {
            try
            {
                read();
            }
            catch (Exception ex)
            {
                _readErrors.Add($"{entryName}: {ex.Message}");
            }
        }

        private static List<T> ReadMessages<T>(ZipArchiveEntry entry, MessageParser<T> parser) where T : IMessage<T>
        {
            using var bytes = new MemoryStream();
            using (var stream = entry.Open())
                stream.CopyTo(bytes);
            bytes.Position = 0;
            var messages = new List<T>();
            while (bytes.Position < bytes.Length)
                messages.Add(parser.ParseDelimitedFrom(bytes));
            return messages;
        }

        public Result<BacktesterConfig> TryGetConfig()
        {
            return _config;
        }

        /// <summary>
        /// The parts of the results that could not be read, one a line; null when all were read.
        /// </summary>
        public string FormatReadErrors()
        {
            return _readErrors.Count == 0 ? null : string.Join(Environment.NewLine, _readErrors);
        }

        private static string ReadEntry(ZipArchive zip, string name)
        {
            var entry = zip.GetEntry(name) ?? throw new FileNotFoundException($"No {name} in the results", name);
            using var reader = new StreamReader(entry.Open());
            return reader.ReadToEnd();
        }
    }
}
