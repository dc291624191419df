// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.BacktesterApi), which is not part of this commit: a backtest's settings, saved to and loaded from a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using Newtonsoft.Json;
using ZalraVo.Algo.Domain;
using ZalraVo.FeedStorage;

namespace ZalraVo.Algo.BacktesterApi
{
    public enum BacktesterMode
    {
        File,
        Server,
        ShortHistory,
    }

    public enum WarmupUnitTypes
    {
        Minutes,
        Days,
        Bars,
        Ticks,
        Hours,
    }

    [Flags]
    public enum JournalOptions
    {
        None = 0,
        PrintOpenOrders = 1,
        PrintTrades = 2,
        PrintStats = 4,
        CollectExecutionLog = 8,
        PrintTradingOperations = 16,
        CollectResults = 32,
    }

    /// <summary>
    /// The outcome of an operation that reports failure instead of throwing.
    /// </summary>
    public class Result<T>
    {
        public Result(T resultValue)
        {
            ResultValue = resultValue;
        }

        public Result(Exception exception)
        {
            Exception = exception;
        }

        public T ResultValue { get; }

        public Exception Exception { get; }

        public static implicit operator bool(Result<T> result) => result?.Exception == null;
    }

    public class BacktesterConfig
    {
        public CoreConfig Core { get; set; } = new CoreConfig();
        public AccountConfig Account { get; set; } = new AccountConfig();
        public TradeServerConfig TradeServer { get; set; } = new TradeServerConfig();
        public EnvConfig Env { get; set; } = new EnvConfig();

        [JsonConverter(typeof(MessageJsonConverter))]
        public PluginConfig PluginConfig { get; set; }

        public void SetPluginConfig(PluginConfig pluginConfig)
        {
            PluginConfig = pluginConfig;
        }

        /// <summary>
        /// Throws when the settings can't make a run.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrEmpty(Core.MainSymbol))
                throw new InvalidOperationException("Main symbol is not set");
            if (Core.EmulateFrom > Core.EmulateTo)
                throw new InvalidOperationException("The emulation starts after it ends");
            if (PluginConfig == null)
                throw new InvalidOperationException("Plugin config is not set");
        }

        public void Save(string filePath)
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }

        public static Result<BacktesterConfig> TryLoad(string filePath) => TryRead(() => File.ReadAllText(filePath));

        internal static Result<BacktesterConfig> TryRead(Func<string> readJson)
        {
            try
            {
                return new Result<BacktesterConfig>(JsonConvert.DeserializeObject<BacktesterConfig>(readJson()));
            }
            catch (Exception ex)
            {
                return new Result<BacktesterConfig>(ex);
            }
        }

        public class CoreConfig
        {
            public BacktesterMode Mode { get; set; }
            public DateTime EmulateFrom { get; set; }
            public DateTime EmulateTo { get; set; }
            /// <summary>
            /// Symbol name to the FullInfo of the FeedCacheKey it is fed from.
            /// </summary>
            public Dictionary<string, string> FeedConfig { get; set; } = new Dictionary<string, string>();
            public string MainSymbol { get; set; }
            public Feed.Types.Timeframe MainTimeframe { get; set; }
            public Feed.Types.Timeframe ModelTimeframe { get; set; }
            public int WarmupValue { get; set; }
            public WarmupUnitTypes WarmupUnits { get; set; }
            public int ServerPingMs { get; set; }
            public JournalOptions JournalFlags { get; set; }
        }

        public class AccountConfig
        {
            public AccountInfo.Types.Type Type { get; set; }
            public string BalanceCurrency { get; set; }
            public int Leverage { get; set; }
            public double InitialBalance { get; set; }

            [JsonProperty(ItemConverterType = typeof(MessageJsonConverter))]
            public Dictionary<string, AssetInfo> InitialAssets { get; set; } = new Dictionary<string, AssetInfo>();
        }

        public class TradeServerConfig
        {
            public Dictionary<string, CustomSymbolInfo> Symbols { get; set; } = new Dictionary<string, CustomSymbolInfo>();
            public Dictionary<string, CustomCurrency> Currencies { get; set; } = new Dictionary<string, CustomCurrency>();
        }

        public class EnvConfig
        {
            public string PackagePath { get; set; }
            public string FeedCachePath { get; set; }
            public string CustomFeedCachePath { get; set; }
            public string WorkingFolderPath { get; set; }
        }
    }

    /// <summary>
    /// A protobuf message in JSON as the base64 of its binary form.
    /// </summary>
    internal class MessageJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IMessage).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(Convert.ToBase64String(((IMessage)value).ToByteArray()));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var parser = (MessageParser)objectType.GetProperty("Parser").GetValue(null);
            return parser.ParseFrom(Convert.FromBase64String((string)reader.Value));
        }
    }
}
