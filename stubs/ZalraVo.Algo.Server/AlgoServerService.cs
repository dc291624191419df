// Stand-in for the ZalraVo AlgoServer, which is not part of this commit: the public API over the server's in-memory state. No bot runs here: a started bot only changes its state (its status and a log record tell so). An account is checked by logging in to the trade server it names (the trading stand-in) and goes online when its credentials are taken.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using ZalraVo.Algo.Server.PublicAPI;
using Action = ZalraVo.Algo.Server.PublicAPI.Update.Types.Action;
using AccountState = ZalraVo.Algo.Server.PublicAPI.AccountModelInfo.Types.ConnectionState;
using ErrorCode = ZalraVo.Algo.Server.PublicAPI.ConnectionErrorInfo.Types.ErrorCode;
using FolderId = ZalraVo.Algo.Server.PublicAPI.PluginFolderInfo.Types.PluginFolderId;
using PluginState = ZalraVo.Algo.Server.PublicAPI.PluginModelInfo.Types.PluginState;
using Status = ZalraVo.Algo.Server.PublicAPI.RequestResult.Types.RequestStatus;

namespace ZalraVo.Algo.Server
{
    public class AlgoServerService : AlgoServerPublic.AlgoServerPublicBase
    {
        private const int MajorVersion = 1;
        private const int MinorVersion = 0;
        private const int ExecResultField = 101;
        /// <summary>
        /// The trading stand-in's first port (its quote feed), where an account names no port.
        /// </summary>
        private const int TradeServerPort = 5041;

        private readonly ServerState _state;

        public AlgoServerService(ServerState state)
        {
            _state = state;
        }

        public override Task<LoginResponse> Login(LoginRequest request, ServerCallContext context)
        {
            var response = new LoginResponse { MajorVersion = MajorVersion, MinorVersion = MinorVersion, ExecResult = new RequestResult() };
            if (request.MajorVersion != MajorVersion)
                response.Error = LoginResponse.Types.LoginError.VersionMismatch;
            else if (!_state.CheckCredentials(request.Login, request.Password))
                response.Error = LoginResponse.Types.LoginError.InvalidCredentials;
            else if (!_state.CheckOneTimeCode(request.OneTimePassword))
                response.Error = LoginResponse.Types.LoginError.Invalid2FaCode;
            else
            {
                response.AccessToken = _state.OpenSession();
                response.SessionId = response.AccessToken;
                response.AccessLevel = ClientClaims.Types.AccessLevel.Admin;
                List<AccountModelInfo> accounts;
                lock (_state.Sync)
                    accounts = _state.Accounts.Values.ToList();
                Task.Run(() => accounts.ForEach(a => Connect(a)));
            }
            return Task.FromResult(response);
        }

        public override Task<LogoutResponse> Logout(LogoutRequest request, ServerCallContext context)
        {
            _state.CloseSession(GetToken(context));
            return Task.FromResult(new LogoutResponse { Reason = LogoutResponse.Types.LogoutReason.ClientRequest, ExecResult = new RequestResult() });
        }

        public override async Task SubscribeToUpdates(SubscribeToUpdatesRequest request, IServerStreamWriter<UpdateInfo> responseStream, ServerCallContext context)
        {
            if (!_state.HasSession(GetToken(context)))
                throw new RpcException(new Grpc.Core.Status(StatusCode.Unauthenticated, "Not logged in"));

            var updates = _state.Subscribe(GetToken(context));
            try
            {
                await foreach (var update in updates.ReadAllAsync(context.CancellationToken))
                    await responseStream.WriteAsync(update);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                _state.Unsubscribe(updates);
            }
        }

        public override Task<AccountMetadataResponse> GetAccountMetadata(AccountMetadataRequest request, ServerCallContext context)
        {
            var response = new AccountMetadataResponse();
            return Reply(response, context, () =>
            {
                if (!_state.Accounts.ContainsKey(request.AccountId))
                    return Fail(Status.Reject, "Unknown account");
                var metadata = new AccountMetadataInfo { AccountId = request.AccountId, DefaultSymbol = new SymbolConfig { Name = "EURUSD" } };
                metadata.Symbols.Add(new[] { "EURUSD", "GBPUSD", "USDJPY" }.Select(s => new SymbolConfig { Name = s }));
                response.AccountMetadata = metadata;
                return null;
            });
        }

        public override Task<AddAccountResponse> AddAccount(AddAccountRequest request, ServerCallContext context)
        {
            return Reply(new AddAccountResponse(), context, () =>
            {
                var account = new AccountModelInfo { AccountId = request.Server + "/" + request.UserId, DisplayName = request.DisplayName, LastError = new ConnectionErrorInfo() };
                if (!_state.Accounts.TryAdd(account.AccountId, account))
                    return Fail(Status.Reject, "The account exists");
                _state.AccountCreds[account.AccountId] = request.Creds;
                _state.PublishAccount(Action.Add, account);
                Task.Run(() => Connect(account));
                return null;
            });
        }

        public override Task<ChangeAccountResponse> ChangeAccount(ChangeAccountRequest request, ServerCallContext context)
        {
            return Reply(new ChangeAccountResponse(), context, () =>
            {
                if (!_state.Accounts.TryGetValue(request.AccountId, out var account))
                    return Fail(Status.Reject, "Unknown account");
                account.DisplayName = request.DisplayName ?? account.DisplayName;
                _state.AccountCreds[account.AccountId] = request.Creds ?? _state.AccountCreds[account.AccountId];
                _state.PublishAccount(Action.Replace, account);
                Task.Run(() => Connect(account));
                return null;
            });
        }

        public override Task<RemoveAccountResponse> RemoveAccount(RemoveAccountRequest request, ServerCallContext context)
        {
            return Reply(new RemoveAccountResponse(), context, () =>
            {
                if (!_state.Accounts.TryGetValue(request.AccountId, out var account))
                    return Fail(Status.Reject, "Unknown account");
                if (_state.Bots.Values.Any(b => b.AccountId == request.AccountId))
                    return Fail(Status.Reject, "The account has bots");
                _state.Accounts.Remove(request.AccountId);
                _state.AccountCreds.Remove(request.AccountId);
                _state.PublishAccount(Action.Remove, account);
                return null;
            });
        }

        public override Task<TestAccountResponse> TestAccount(TestAccountRequest request, ServerCallContext context)
        {
            var response = new TestAccountResponse();
            return Reply(response, context, () =>
            {
                if (!_state.Accounts.TryGetValue(request.AccountId, out var account))
                    return Fail(Status.Reject, "Unknown account");
                response.ErrorInfo = Connect(account);
                return null;
            });
        }

        public override Task<TestAccountCredsResponse> TestAccountCreds(TestAccountCredsRequest request, ServerCallContext context)
        {
            var response = new TestAccountCredsResponse();
            return Reply(response, context, () =>
            {
                response.ErrorInfo = CheckOnTradeServer(request.Server, request.UserId, request.Creds);
                return null;
            });
        }

        public override Task<AddPluginResponse> AddPlugin(AddPluginRequest request, ServerCallContext context)
        {
            return Reply(new AddPluginResponse(), context, () =>
            {
                var plugin = request.Config?.Key == null ? null : _state.FindPlugin(request.Config.Key);
                if (plugin == null || !_state.Accounts.ContainsKey(request.AccountId))
                    return Fail(Status.Reject, "Unknown plugin or account");
                if (string.IsNullOrEmpty(request.Config.InstanceId) || _state.Bots.ContainsKey(request.Config.InstanceId))
                    return Fail(Status.Reject, "The bot's id is empty or taken");
                var bot = new PluginModelInfo { InstanceId = request.Config.InstanceId, AccountId = request.AccountId, Config = request.Config, Descriptor_ = plugin.Descriptor_ };
                _state.Bots.Add(bot.InstanceId, bot);
                _state.PublishBot(Action.Add, bot);
                return null;
            });
        }

        public override Task<RemovePluginResponse> RemovePlugin(RemovePluginRequest request, ServerCallContext context)
        {
            return Reply(new RemovePluginResponse(), context, () =>
            {
                if (!_state.Bots.TryGetValue(request.PluginId ?? string.Empty, out var bot))
                    return Fail(Status.Reject, "Unknown bot");
                if (bot.State == PluginState.Running)
                    return Fail(Status.Reject, "The bot is running");
                _state.Bots.Remove(bot.InstanceId);
                foreach (var folder in _state.BotFiles.Keys.Where(k => k.StartsWith(bot.InstanceId + "/")).ToList())
                    _state.BotFiles.Remove(folder);
                _state.BotLogs.Remove(bot.InstanceId);
                _state.StatusSubscribers.Remove(bot.InstanceId);
                _state.LogSubscribers.Remove(bot.InstanceId);
                _state.PublishBot(Action.Remove, bot);
                return null;
            });
        }

        public override Task<StartPluginResponse> StartPlugin(StartPluginRequest request, ServerCallContext context)
        {
            return Reply(new StartPluginResponse(), context, () => SetBotState(request.PluginId, PluginState.Stopped, PluginState.Running));
        }

        public override Task<StopPluginResponse> StopPlugin(StopPluginRequest request, ServerCallContext context)
        {
            return Reply(new StopPluginResponse(), context, () => SetBotState(request.PluginId, PluginState.Running, PluginState.Stopped));
        }

        public override Task<ChangePluginConfigResponse> ChangePluginConfig(ChangePluginConfigRequest request, ServerCallContext context)
        {
            return Reply(new ChangePluginConfigResponse(), context, () =>
            {
                if (!_state.Bots.TryGetValue(request.PluginId ?? string.Empty, out var bot) || request.NewConfig == null)
                    return Fail(Status.Reject, "Unknown bot");
                if (bot.State != PluginState.Stopped)
                    return Fail(Status.Reject, "The bot is not stopped");
                bot.Config = request.NewConfig;
                bot.Config.InstanceId = bot.InstanceId;
                _state.PublishBot(Action.Replace, bot);
                return null;
            });
        }

        /// <summary>
        /// The session gets the bot's status now and on each change of its state.
        /// </summary>
        public override Task<PluginStatusSubscribeResponse> SubscribeToPluginStatus(PluginStatusSubscribeRequest request, ServerCallContext context)
        {
            return Reply(new PluginStatusSubscribeResponse(), context, () => Subscribe(_state.StatusSubscribers, request.PluginId, context, bot => StatusOf(bot)));
        }

        /// <summary>
        /// The session gets the bot's log so far, then each new record.
        /// </summary>
        public override Task<PluginLogsSubscribeResponse> SubscribeToPluginLogs(PluginLogsSubscribeRequest request, ServerCallContext context)
        {
            return Reply(new PluginLogsSubscribeResponse(), context, () => Subscribe(_state.LogSubscribers, request.PluginId, context, bot => LogOf(bot, _state.BotLogs.GetValueOrDefault(bot.InstanceId) ?? new List<LogRecordInfo>())));
        }

        public override Task<PluginStatusUnsubscribeResponse> UnsubscribeToPluginStatus(PluginStatusUnsubscribeRequest request, ServerCallContext context)
        {
            return Reply(new PluginStatusUnsubscribeResponse(), context, () => Unsubscribe(_state.StatusSubscribers, request.PluginId, context));
        }

        public override Task<PluginLogsUnsubscribeResponse> UnsubscribeToPluginLogs(PluginLogsUnsubscribeRequest request, ServerCallContext context)
        {
            return Reply(new PluginLogsUnsubscribeResponse(), context, () => Unsubscribe(_state.LogSubscribers, request.PluginId, context));
        }

        public override Task<PluginFolderInfoResponse> GetPluginFolderInfo(PluginFolderInfoRequest request, ServerCallContext context)
        {
            var response = new PluginFolderInfoResponse();
            return Reply(response, context, () =>
            {
                if (!_state.Bots.ContainsKey(request.PluginId ?? string.Empty))
                    return Fail(Status.Reject, "Unknown bot");
                var info = new PluginFolderInfo { PluginId = request.PluginId, FolderId = request.FolderId, Path = FolderKey(request.PluginId, request.FolderId) };
                info.Files.Add(Folder(request.PluginId, request.FolderId).Select(f => new PluginFileInfo { Name = f.Key, Size = f.Value.Length }));
                response.FolderInfo = info;
                return null;
            });
        }

        public override Task<ClearPluginFolderResponse> ClearPluginFolder(ClearPluginFolderRequest request, ServerCallContext context)
        {
            return Reply(new ClearPluginFolderResponse(), context, () =>
            {
                Folder(request.PluginId, request.FolderId).Clear();
                return null;
            });
        }

        public override Task<DeletePluginFileResponse> DeletePluginFile(DeletePluginFileRequest request, ServerCallContext context)
        {
            return Reply(new DeletePluginFileResponse(), context, () =>
                Folder(request.PluginId, request.FolderId).Remove(request.FileName ?? string.Empty) ? null : Fail(Status.Reject, "No such file"));
        }

        public override async Task<UploadPluginFileResponse> UploadPluginFile(IAsyncStreamReader<FileTransferMsg> requestStream, ServerCallContext context)
        {
            var (request, bytes) = await ReadUpload<UploadPluginFileRequest>(requestStream);
            return await Reply(new UploadPluginFileResponse(), context, () =>
            {
                if (request == null || !_state.Bots.ContainsKey(request.PluginId ?? string.Empty) || string.IsNullOrEmpty(request.FileName))
                    return Fail(Status.Reject, "Unknown bot or no file name");
                Folder(request.PluginId, request.FolderId)[request.FileName] = bytes;
                return null;
            });
        }

        public override Task DownloadPluginFile(DownloadPluginFileRequest request, IServerStreamWriter<FileTransferMsg> responseStream, ServerCallContext context)
        {
            byte[] bytes = null;
            var response = new DownloadPluginFileResponse();
            Run(response, context, () => Folder(request.PluginId, request.FolderId).TryGetValue(request.FileName ?? string.Empty, out bytes) ? null : Fail(Status.Reject, "No such file"));
            return WriteDownload(responseStream, response, bytes, request.TransferSettings);
        }

        public override async Task<UploadPackageResponse> UploadPackage(IAsyncStreamReader<FileTransferMsg> requestStream, ServerCallContext context)
        {
            var (request, bytes) = await ReadUpload<UploadPackageRequest>(requestStream);
            return await Reply(new UploadPackageResponse(), context, () =>
            {
                if (string.IsNullOrEmpty(request?.Filename))
                    return Fail(Status.Reject, "No file name");
                // The stand-in reads no assemblies: an uploaded package lists no plugins.
                var package = new PackageInfo
                {
                    PackageId = request.PackageId ?? "local/" + Path.GetFileName(request.Filename),
                    Identity = new PackageIdentity { FileName = Path.GetFileName(request.Filename), FilePath = request.Filename, Size = bytes.Length, CreatedUtc = Timestamp.FromDateTime(DateTime.UtcNow), LastModifiedUtc = Timestamp.FromDateTime(DateTime.UtcNow) },
                };
                var action = _state.Packages.ContainsKey(package.PackageId) ? Action.Replace : Action.Add;
                _state.Packages[package.PackageId] = package;
                _state.PackageFiles[package.PackageId] = bytes;
                _state.PublishPackage(action, package);
                return null;
            });
        }

        public override Task<RemovePackageResponse> RemovePackage(RemovePackageRequest request, ServerCallContext context)
        {
            return Reply(new RemovePackageResponse(), context, () =>
            {
                if (!_state.Packages.TryGetValue(request.PackageId, out var package))
                    return Fail(Status.Reject, "Unknown package");
                if (_state.Bots.Values.Any(b => b.Config?.Key?.PackageId == request.PackageId))
                    return Fail(Status.Reject, "Bots use the package");
                _state.Packages.Remove(request.PackageId);
                _state.PackageFiles.Remove(request.PackageId);
                _state.PublishPackage(Action.Remove, package);
                return null;
            });
        }

        public override Task DownloadPackage(DownloadPackageRequest request, IServerStreamWriter<FileTransferMsg> responseStream, ServerCallContext context)
        {
            byte[] bytes = null;
            var response = new DownloadPackageResponse();
            Run(response, context, () => _state.PackageFiles.TryGetValue(request.PackageId, out bytes) ? null : Fail(Status.Reject, "The package has no file here"));
            return WriteDownload(responseStream, response, bytes, request.TransferSettings);
        }

        private RequestResult SetBotState(string botId, PluginState from, PluginState to)
        {
            if (!_state.Bots.TryGetValue(botId ?? string.Empty, out var bot))
                return Fail(Status.Reject, "Unknown bot");
            if (bot.State != from)
                return Fail(Status.Reject, $"The bot is {bot.State}");
            bot.State = to;
            _state.Publish(new PluginStateUpdate { Id = bot.InstanceId, State = to });
            _state.PublishTo(_state.StatusSubscribers.GetValueOrDefault(bot.InstanceId), StatusOf(bot));

            var record = new LogRecordInfo { TimeUtc = Timestamp.FromDateTime(DateTime.UtcNow), Severity = LogRecordInfo.Types.LogSeverity.Info, Message = to == PluginState.Running ? "Bot started" : "Bot stopped" };
            if (!_state.BotLogs.TryGetValue(bot.InstanceId, out var log))
                _state.BotLogs[bot.InstanceId] = log = new List<LogRecordInfo>();
            log.Add(record);
            _state.PublishTo(_state.LogSubscribers.GetValueOrDefault(bot.InstanceId), LogOf(bot, new[] { record }));
            return null;
        }

        /// <summary>
        /// The account is online when the trade server it names takes its credentials, else
        /// disconnected; its state and error are published either way.
        /// </summary>
        private ConnectionErrorInfo Connect(AccountModelInfo account)
        {
            var separator = account.AccountId.LastIndexOf('/');
            AccountCreds creds;
            lock (_state.Sync)
                creds = _state.AccountCreds.GetValueOrDefault(account.AccountId);
            var error = CheckOnTradeServer(account.AccountId.Substring(0, Math.Max(separator, 0)), account.AccountId.Substring(separator + 1), creds);
            lock (_state.Sync)
            {
                account.ConnectionState = error.Code == ErrorCode.None ? AccountState.Online : AccountState.Disconnected;
                account.LastError = error;
                _state.Publish(new AccountStateUpdate { Id = account.AccountId, ConnectionState = account.ConnectionState, LastError = error });
            }
            return error;
        }

        /// <summary>
        /// Logs in to the trade server ("host" or "host:port") with the password and logs out: a
        /// wrong login or password is InvalidCredentials, a server that can't be reached
        /// ConnectionFailed.
        /// </summary>
        private static ConnectionErrorInfo CheckOnTradeServer(string server, string userId, AccountCreds creds)
        {
            var colon = server?.LastIndexOf(':') ?? -1;
            var host = colon < 0 ? server : server.Substring(0, colon);
            try
            {
                using var tcp = new TcpClient();
                if (!tcp.ConnectAsync(host, colon < 0 ? TradeServerPort : int.Parse(server.Substring(colon + 1))).Wait(TimeSpan.FromSeconds(5)))
                    throw new TimeoutException("The trade server does not answer");
                using var reader = new StreamReader(tcp.GetStream());
                using var writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
                var login = new JsonObject { ["id"] = 1, ["op"] = "login", ["role"] = "QuoteFeed", ["user"] = userId, ["password"] = creds?.Secret.GetValueOrDefault("password") };
                writer.WriteLine(login.ToJsonString());
                JsonNode answer;
                do
                    answer = JsonNode.Parse(reader.ReadLine() ?? throw new IOException("The trade server closed the connection"));
                while (answer["id"] == null);
                var reason = (string)answer["error"]?["reason"];
                if (reason == null)
                {
                    writer.WriteLine(new JsonObject { ["id"] = 2, ["op"] = "logout" }.ToJsonString());
                    return new ConnectionErrorInfo { Code = ErrorCode.None };
                }
                return new ConnectionErrorInfo { Code = reason == "WrongLogin" ? ErrorCode.InvalidCredentials : ErrorCode.Unknown, TextMessage = (string)answer["error"]["text"] };
            }
            catch (Exception ex) when (ex is SocketException || ex is IOException || ex is TimeoutException || ex is AggregateException || ex is FormatException || ex is ArgumentException || ex is JsonException)
            {
                return new ConnectionErrorInfo { Code = ErrorCode.ConnectionFailed, TextMessage = ex.GetBaseException().Message };
            }
        }

        private RequestResult Subscribe(Dictionary<string, HashSet<string>> subscribers, string botId, ServerCallContext context, Func<PluginModelInfo, IMessage> current)
        {
            if (!_state.Bots.TryGetValue(botId ?? string.Empty, out var bot))
                return Fail(Status.Reject, "Unknown bot");
            if (!subscribers.TryGetValue(bot.InstanceId, out var tokens))
                subscribers[bot.InstanceId] = tokens = new HashSet<string>();
            tokens.Add(GetToken(context));
            _state.PublishTo(new[] { GetToken(context) }, current(bot));
            return null;
        }

        private RequestResult Unsubscribe(Dictionary<string, HashSet<string>> subscribers, string botId, ServerCallContext context)
        {
            subscribers.GetValueOrDefault(botId ?? string.Empty)?.Remove(GetToken(context));
            return null;
        }

        private static PluginStatusUpdate StatusOf(PluginModelInfo bot) => new PluginStatusUpdate { PluginId = bot.InstanceId, Message = bot.State.ToString() };

        private static PluginLogUpdate LogOf(PluginModelInfo bot, IEnumerable<LogRecordInfo> records)
        {
            var update = new PluginLogUpdate { PluginId = bot.InstanceId };
            update.Records.Add(records);
            return update;
        }

        private Dictionary<string, byte[]> Folder(string botId, FolderId folderId)
        {
            var key = FolderKey(botId, folderId);
            if (!_state.BotFiles.TryGetValue(key, out var files))
                _state.BotFiles[key] = files = new Dictionary<string, byte[]>();
            return files;
        }

        private static string FolderKey(string botId, FolderId folderId) => botId + "/" + folderId;

        private static RequestResult Fail(Status status, string message) => new RequestResult { Status = status, Message = message };

        private static string GetToken(ServerCallContext context)
        {
            var header = context.RequestHeaders.GetValue("authorization");
            return header != null && header.StartsWith("Bearer ") ? header.Substring("Bearer ".Length) : null;
        }

        /// <summary>
        /// Runs the action on the server's state for a logged-in session and puts its result (null
        /// is success) in the response's exec_result.
        /// </summary>
        private void Run(IMessage response, ServerCallContext context, Func<RequestResult> action)
        {
            RequestResult result;
            if (!_state.HasSession(GetToken(context)))
                result = Fail(Status.Unauthorized, "Not logged in");
            else
            {
                lock (_state.Sync)
                    result = action() ?? new RequestResult();
            }
            response.Descriptor.FindFieldByNumber(ExecResultField).Accessor.SetValue(response, result);
        }

        private Task<T> Reply<T>(T response, ServerCallContext context, Func<RequestResult> action) where T : IMessage
        {
            Run(response, context, action);
            return Task.FromResult(response);
        }

        private static async Task<(T, byte[])> ReadUpload<T>(IAsyncStreamReader<FileTransferMsg> stream) where T : class, IMessage, new()
        {
            T request = null;
            using (var bytes = new MemoryStream())
            {
                while (await stream.MoveNext())
                {
                    var message = stream.Current;
                    if (message.Header != null)
                        request = message.Header.Unpack<T>();
                    if (message.Data != null)
                        message.Data.Binary.WriteTo(bytes);
                    if (message.Data?.IsFinal == true)
                        break;
                }
                return (request, bytes.ToArray());
            }
        }

        private static async Task WriteDownload(IServerStreamWriter<FileTransferMsg> stream, IMessage response, byte[] bytes, FileTransferSettings settings)
        {
            await stream.WriteAsync(new FileTransferMsg { Header = Any.Pack(response) });
            if (bytes == null)
                return;
            settings = settings ?? FileTransferSettings.Default;
            var chunkId = settings.ChunkOffset;
            var position = Math.Min(bytes.Length, chunkId * settings.ChunkSize);
            do
            {
                var count = Math.Min(settings.ChunkSize, bytes.Length - position);
                var chunk = new FileChunk { Id = chunkId++, Binary = ByteString.CopyFrom(bytes, position, count), IsFinal = position + count >= bytes.Length };
                await stream.WriteAsync(new FileTransferMsg { Data = chunk });
                position += count;
                if (chunk.IsFinal)
                    break;
            }
            while (true);
        }
    }
}
