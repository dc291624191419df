// Stand-in for the ZalraVo AlgoServer, which is not part of this commit: what the server holds, in memory (a sample package with two plugins and its file, an account with its credentials and a bot to start with, the bots' logs), and the update streams of its sessions with what each session subscribed to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Channels;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using ZalraVo.Algo.Server.PublicAPI;
using Action = ZalraVo.Algo.Server.PublicAPI.Update.Types.Action;

namespace ZalraVo.Algo.Server
{
    public sealed class ServerState
    {
        private const string SamplePackageId = "local/SampleBots.dll";

        private readonly string _login;
        private readonly string _password;
        private readonly string _oneTimeCode;
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly List<(string Token, Channel<UpdateInfo> Channel)> _subscribers = new List<(string, Channel<UpdateInfo>)>();

        /// <summary>
        /// A login with a one-time code asks for it after its password.
        /// </summary>
        public ServerState(string login, string password, string oneTimeCode = null)
        {
            _login = login;
            _password = password;
            _oneTimeCode = oneTimeCode;

            var package = new PackageInfo
            {
                PackageId = SamplePackageId,
                Identity = new PackageIdentity { FileName = "SampleBots.dll", FilePath = "SampleBots.dll", CreatedUtc = Timestamp.FromDateTime(DateTime.UtcNow), LastModifiedUtc = Timestamp.FromDateTime(DateTime.UtcNow) },
                IsValid = true,
            };
            package.Plugins.Add(Plugin("MovingAverageBot", "Moving Average Bot", PluginDescriptor.Types.PluginType.Robot));
            package.Plugins.Add(Plugin("BollingerBands", "Bollinger Bands", PluginDescriptor.Types.PluginType.Indicator));
            // The stand-in reads no assemblies: the package's file is its description.
            PackageFiles[package.PackageId] = Encoding.UTF8.GetBytes(JsonFormatter.Default.Format(package));
            package.Identity.Size = PackageFiles[package.PackageId].Length;
            Packages[package.PackageId] = package;

            var account = new AccountModelInfo { AccountId = "localhost/100001", DisplayName = "Demo 100001", LastError = new ConnectionErrorInfo() };
            Accounts[account.AccountId] = account;
            AccountCreds[account.AccountId] = new AccountCreds("demo");

            var bot = package.Plugins[0];
            var config = new PluginConfig
            {
                Key = bot.Key,
                Timeframe = Feed.Types.Timeframe.M1,
                ModelTimeframe = Feed.Types.Timeframe.M1,
                MainSymbol = new SymbolConfig { Name = "EURUSD", Origin = SymbolConfig.Types.SymbolOrigin.Online },
                InstanceId = "Moving Average Bot 1",
                Permissions = new PluginPermissions { TradeAllowed = true },
            };
            Bots[config.InstanceId] = new PluginModelInfo { InstanceId = config.InstanceId, AccountId = account.AccountId, Config = config, Descriptor_ = bot.Descriptor_ };
        }

        public object Sync { get; } = new object();
        public Dictionary<string, PackageInfo> Packages { get; } = new Dictionary<string, PackageInfo>();
        public Dictionary<string, byte[]> PackageFiles { get; } = new Dictionary<string, byte[]>();
        public Dictionary<string, AccountModelInfo> Accounts { get; } = new Dictionary<string, AccountModelInfo>();
        public Dictionary<string, AccountCreds> AccountCreds { get; } = new Dictionary<string, AccountCreds>();
        public Dictionary<string, PluginModelInfo> Bots { get; } = new Dictionary<string, PluginModelInfo>();
        /// <summary>
        /// Files of each bot folder, by "botId/folderId".
        /// </summary>
        public Dictionary<string, Dictionary<string, byte[]>> BotFiles { get; } = new Dictionary<string, Dictionary<string, byte[]>>();
        /// <summary>
        /// Each bot's log records, oldest first.
        /// </summary>
        public Dictionary<string, List<LogRecordInfo>> BotLogs { get; } = new Dictionary<string, List<LogRecordInfo>>();
        /// <summary>
        /// The sessions subscribed to each bot's status and to its logs, by bot id.
        /// </summary>
        public Dictionary<string, HashSet<string>> StatusSubscribers { get; } = new Dictionary<string, HashSet<string>>();
        public Dictionary<string, HashSet<string>> LogSubscribers { get; } = new Dictionary<string, HashSet<string>>();

        public bool CheckCredentials(string login, string password) => login == _login && password == _password;

        public bool CheckOneTimeCode(string code) => _oneTimeCode == null || code == _oneTimeCode;

        public string OpenSession()
        {
            var token = Guid.NewGuid().ToString("N");
            lock (_sessions)
                _sessions.Add(token);
            return token;
        }

        public bool HasSession(string token)
        {
            lock (_sessions)
                return token != null && _sessions.Contains(token);
        }

        public void CloseSession(string token)
        {
            lock (_sessions)
                _sessions.Remove(token);
        }

        public PluginInfo FindPlugin(PluginKey key)
        {
            return Packages.Values.SelectMany(p => p.Plugins).FirstOrDefault(p => p.Key.Equals(key));
        }

        /// <summary>
        /// A new session's stream: the server's snapshots, then every update published after.
        /// </summary>
        public ChannelReader<UpdateInfo> Subscribe(string token)
        {
            var channel = Channel.CreateUnbounded<UpdateInfo>();
            lock (Sync)
            {
                var mappings = new MappingCollectionInfo();
                var setupContext = new SetupContextInfo { DefaultTimeFrame = Feed.Types.Timeframe.M1, DefaultSymbol = new SymbolConfig { Name = "EURUSD", Origin = SymbolConfig.Types.SymbolOrigin.Online } };
                var packages = new PackageListSnapshot();
                packages.Packages.Add(Packages.Values);
                var accounts = new AccountListSnapshot();
                accounts.Accounts.Add(Accounts.Values);
                var bots = new PluginListSnapshot();
                bots.Plugins.Add(Bots.Values);
                foreach (var snapshot in new IMessage[] { ApiMetadata(), mappings, setupContext, packages, accounts, bots })
                    channel.Writer.TryWrite(new UpdateInfo { Payload = Any.Pack(snapshot) });
                _subscribers.Add((token, channel));
            }
            return channel.Reader;
        }

        public void Unsubscribe(ChannelReader<UpdateInfo> reader)
        {
            lock (Sync)
                _subscribers.RemoveAll(s => s.Channel.Reader == reader);
        }

        public void Publish(IMessage update) => Publish(token => true, update);

        /// <summary>
        /// To the streams of the given sessions, if any.
        /// </summary>
        public void PublishTo(ICollection<string> tokens, IMessage update) => Publish(token => tokens?.Contains(token) == true, update);

        private void Publish(Func<string, bool> toSession, IMessage update)
        {
            lock (Sync)
            {
                foreach (var subscriber in _subscribers.Where(s => toSession(s.Token)))
                    subscriber.Channel.Writer.TryWrite(new UpdateInfo { Payload = Any.Pack(update) });
            }
        }

        public void PublishAccount(Action action, AccountModelInfo account) => Publish(new AccountModelUpdate { Id = account.AccountId, Action = action, Account = account });

        public void PublishBot(Action action, PluginModelInfo bot) => Publish(new PluginModelUpdate { Id = bot.InstanceId, Action = action, Plugin = bot });

        public void PublishPackage(Action action, PackageInfo package) => Publish(new PackageUpdate { Id = package.PackageId, Action = action, Package = package });

        private static PluginInfo Plugin(string id, string displayName, PluginDescriptor.Types.PluginType type)
        {
            var descriptor = new PluginDescriptor
            {
                ApiVersionStr = "1.0",
                Id = "SampleBots." + id,
                DisplayName = displayName,
                Type = type,
                UiDisplayName = displayName,
                Category = "Samples",
                Version = "1.0",
                SetupMainSymbol = true,
            };
            return new PluginInfo { Key = new PluginKey { PackageId = SamplePackageId, DescriptorId = descriptor.Id }, Descriptor_ = descriptor };
        }

        private static ApiMetadataInfo ApiMetadata()
        {
            var metadata = new ApiMetadataInfo();
            metadata.TimeFrames.Add(System.Enum.GetValues<Feed.Types.Timeframe>());
            metadata.LineStyles.Add(new[] { Metadata.Types.LineStyle.Solid, Metadata.Types.LineStyle.Dot, Metadata.Types.LineStyle.Dash, Metadata.Types.LineStyle.DashDot });
            metadata.Thicknesses.Add(new[] { 1, 2, 3, 4, 5 });
            metadata.MarkerSizes.Add(new[] { Metadata.Types.MarkerSize.Small, Metadata.Types.MarkerSize.Normal, Metadata.Types.MarkerSize.Big });
            return metadata;
        }
    }
}
