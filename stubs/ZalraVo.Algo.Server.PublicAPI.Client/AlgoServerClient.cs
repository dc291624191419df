// Stand-in for the AlgoServer public API client library of ZalraVo, which is not part of this commit: a session with an AlgoServer over gRPC (login, the update stream, requests, file transfers).
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Net.Client;
using LoginError = ZalraVo.Algo.Server.PublicAPI.LoginResponse.Types.LoginError;

namespace ZalraVo.Algo.Server.PublicAPI
{
    public static class AlgoServerClient
    {
        public static IAlgoServerClient Create(IAlgoServerEventHandler eventHandler)
        {
            return new ProtocolClient(eventHandler);
        }
    }

    internal sealed class ProtocolClient : IAlgoServerClient
    {
        internal const int MajorVersion = 1;
        internal const int MinorVersion = 0;
        internal const string AuthorizationHeader = "authorization";

        private readonly IAlgoServerEventHandler _handler;
        private readonly object _sync = new object();
        private ClientStates _state = ClientStates.Offline;
        private GrpcChannel _channel;
        private AlgoServerPublic.AlgoServerPublicClient _client;
        private Grpc.Core.Metadata _headers;
        private CancellationTokenSource _sessionCancel;

        public ProtocolClient(IAlgoServerEventHandler handler)
        {
            _handler = handler;
        }

        public IAccessManager AccessManager { get; private set; } = new AccessManager(ClientClaims.Types.AccessLevel.Anonymous);
        public string LastError { get; private set; }
        public bool Only2FAFailed { get; private set; }
        public event Action<ClientStates> ClientStateChanged;

        public void Connect(IClientSessionSettings settings)
        {
            if (!TryChangeState(ClientStates.Offline, ClientStates.Connecting))
                return;
            Task.Run(() => ConnectAsync(settings));
        }

        public void Disconnect()
        {
            if (!TryChangeState(ClientStates.Online, ClientStates.Disconnecting))
                return;
            Task.Run(async () =>
            {
                try
                {
                    await _client.LogoutAsync(new LogoutRequest(), _headers, DateTime.UtcNow.AddSeconds(5));
                }
                catch (RpcException)
                {
                }
                CloseSession(null);
            });
        }

        private async Task ConnectAsync(IClientSessionSettings settings)
        {
            try
            {
                LastError = null;
                Only2FAFailed = false;
                var channel = GrpcChannel.ForAddress(new UriBuilder(Uri.UriSchemeHttp, settings.ServerAddress, settings.ServerPort).Uri);
                var client = new AlgoServerPublic.AlgoServerPublicClient(channel);
                lock (_sync)
                {
                    _channel = channel;
                    _client = client;
                    _sessionCancel = new CancellationTokenSource();
                }

                var request = new LoginRequest { Login = settings.Login, Password = settings.Password, MajorVersion = MajorVersion, MinorVersion = MinorVersion };
                var response = await client.LoginAsync(request);
                if (response.Error == LoginError.Invalid2FaCode)
                {
                    // The server asks for the second factor; the owner supplies it.
                    request.OneTimePassword = await _handler.Get2FACode();
                    response = string.IsNullOrEmpty(request.OneTimePassword) ? response : await client.LoginAsync(request);
                    Only2FAFailed = response.Error == LoginError.Invalid2FaCode;
                }
                if (response.Error != LoginError.None)
                    throw new InvalidOperationException(response.Error.ToString());
                CheckResult(response.ExecResult);

                _headers = new Grpc.Core.Metadata { { AuthorizationHeader, "Bearer " + response.AccessToken } };
                AccessManager = new AccessManager(response.AccessLevel);
                _handler.AccessLevelChanged();

                // The server starts the stream with its snapshots; the session is online once the
                // first of them arrived.
                var updates = client.SubscribeToUpdates(new SubscribeToUpdatesRequest(), _headers, cancellationToken: _sessionCancel.Token);
                if (!await updates.ResponseStream.MoveNext(_sessionCancel.Token))
                    throw new InvalidOperationException("The server closed the update stream");
                Dispatch(updates.ResponseStream.Current);
                if (!TryChangeState(ClientStates.Connecting, ClientStates.Online))
                    return;
                _ = ReadUpdatesAsync(updates, _sessionCancel.Token);
            }
            catch (Exception ex)
            {
                CloseSession(ex);
            }
        }

        private async Task ReadUpdatesAsync(AsyncServerStreamingCall<UpdateInfo> updates, CancellationToken cancelToken)
        {
            Exception error = null;
            try
            {
                using (updates)
                {
                    while (await updates.ResponseStream.MoveNext(cancelToken))
                        Dispatch(updates.ResponseStream.Current);
                }
                error = new InvalidOperationException("The server closed the update stream");
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (!cancelToken.IsCancellationRequested)
                CloseSession(error);
        }

        private void Dispatch(UpdateInfo update)
        {
            var payload = update.Payload;
            if (payload == null)
                return;
            if (payload.Is(AccountListSnapshot.Descriptor))
                _handler.InitAccountModelList(payload.Unpack<AccountListSnapshot>().Accounts.ToList());
            else if (payload.Is(PluginListSnapshot.Descriptor))
                _handler.InitPluginModelList(payload.Unpack<PluginListSnapshot>().Plugins.ToList());
            else if (payload.Is(PackageListSnapshot.Descriptor))
                _handler.InitPackageList(payload.Unpack<PackageListSnapshot>().Packages.ToList());
            else if (payload.Is(ApiMetadataInfo.Descriptor))
                _handler.SetApiMetadata(payload.Unpack<ApiMetadataInfo>());
            else if (payload.Is(MappingCollectionInfo.Descriptor))
                _handler.SetMappingsInfo(payload.Unpack<MappingCollectionInfo>());
            else if (payload.Is(SetupContextInfo.Descriptor))
                _handler.SetSetupContext(payload.Unpack<SetupContextInfo>());
            else if (payload.Is(AccountModelUpdate.Descriptor))
                _handler.OnAccountModelUpdate(payload.Unpack<AccountModelUpdate>());
            else if (payload.Is(AccountStateUpdate.Descriptor))
                _handler.OnAccountStateUpdate(payload.Unpack<AccountStateUpdate>());
            else if (payload.Is(PluginModelUpdate.Descriptor))
                _handler.OnPluginModelUpdate(payload.Unpack<PluginModelUpdate>());
            else if (payload.Is(PluginStateUpdate.Descriptor))
                _handler.OnPluginStateUpdate(payload.Unpack<PluginStateUpdate>());
            else if (payload.Is(PluginStatusUpdate.Descriptor))
                _handler.OnPluginStatusUpdate(payload.Unpack<PluginStatusUpdate>());
            else if (payload.Is(PluginLogUpdate.Descriptor))
                _handler.OnPluginLogUpdate(payload.Unpack<PluginLogUpdate>());
            else if (payload.Is(AlertListUpdate.Descriptor))
                _handler.OnAlertListUpdate(payload.Unpack<AlertListUpdate>());
            else if (payload.Is(PackageUpdate.Descriptor))
                _handler.OnPackageUpdate(payload.Unpack<PackageUpdate>());
            else if (payload.Is(PackageStateUpdate.Descriptor))
                _handler.OnPackageStateUpdate(payload.Unpack<PackageStateUpdate>());
        }

        private bool TryChangeState(ClientStates from, ClientStates to)
        {
            lock (_sync)
            {
                if (_state != from)
                    return false;
                _state = to;
            }
            ClientStateChanged?.Invoke(to);
            return true;
        }

        /// <summary>
        /// Ends the session and goes offline; an error is kept as LastError.
        /// </summary>
        private void CloseSession(Exception error)
        {
            GrpcChannel channel;
            lock (_sync)
            {
                if (_state == ClientStates.Offline)
                    return;
                _state = ClientStates.Offline;
                channel = _channel;
                _channel = null;
                _client = null;
                _sessionCancel?.Cancel();
            }
            if (error != null)
                LastError = error is RpcException rpc ? rpc.Status.Detail : error.Message;
            channel?.Dispose();
            ClientStateChanged?.Invoke(ClientStates.Offline);
        }

        private AlgoServerPublic.AlgoServerPublicClient Client
        {
            get
            {
                lock (_sync)
                {
                    if (_state != ClientStates.Online)
                        throw new InvalidOperationException("Not connected to the AlgoServer");
                    return _client;
                }
            }
        }

        private static void CheckResult(RequestResult result)
        {
            if (result != null && result.Status != RequestResult.Types.RequestStatus.Success)
                throw new InvalidOperationException(string.IsNullOrEmpty(result.Message) ? result.Status.ToString() : $"{result.Status}: {result.Message}");
        }

        public async Task AddAccount(AddAccountRequest request) => CheckResult((await Client.AddAccountAsync(request, _headers)).ExecResult);

        public async Task ChangeAccount(ChangeAccountRequest request) => CheckResult((await Client.ChangeAccountAsync(request, _headers)).ExecResult);

        public async Task RemoveAccount(RemoveAccountRequest request) => CheckResult((await Client.RemoveAccountAsync(request, _headers)).ExecResult);

        public async Task<ConnectionErrorInfo> TestAccount(TestAccountRequest request)
        {
            var response = await Client.TestAccountAsync(request, _headers);
            CheckResult(response.ExecResult);
            return response.ErrorInfo;
        }

        public async Task<ConnectionErrorInfo> TestAccountCreds(TestAccountCredsRequest request)
        {
            var response = await Client.TestAccountCredsAsync(request, _headers);
            CheckResult(response.ExecResult);
            return response.ErrorInfo;
        }

        public async Task<AccountMetadataInfo> GetAccountMetadata(AccountMetadataRequest request)
        {
            var response = await Client.GetAccountMetadataAsync(request, _headers);
            CheckResult(response.ExecResult);
            return response.AccountMetadata;
        }

        public async Task RemovePackage(RemovePackageRequest request) => CheckResult((await Client.RemovePackageAsync(request, _headers)).ExecResult);

        public async Task AddPlugin(AddPluginRequest request) => CheckResult((await Client.AddPluginAsync(request, _headers)).ExecResult);

        public async Task RemovePlugin(RemovePluginRequest request) => CheckResult((await Client.RemovePluginAsync(request, _headers)).ExecResult);

        public async Task StartPlugin(StartPluginRequest request) => CheckResult((await Client.StartPluginAsync(request, _headers)).ExecResult);

        public async Task StopPlugin(StopPluginRequest request) => CheckResult((await Client.StopPluginAsync(request, _headers)).ExecResult);

        public async Task ChangePluginConfig(ChangePluginConfigRequest request) => CheckResult((await Client.ChangePluginConfigAsync(request, _headers)).ExecResult);

        public async Task<PluginFolderInfo> GetPluginFolderInfo(PluginFolderInfoRequest request)
        {
            var response = await Client.GetPluginFolderInfoAsync(request, _headers);
            CheckResult(response.ExecResult);
            return response.FolderInfo;
        }

        public async Task ClearPluginFolder(ClearPluginFolderRequest request) => CheckResult((await Client.ClearPluginFolderAsync(request, _headers)).ExecResult);

        public async Task DeletePluginFile(DeletePluginFileRequest request) => CheckResult((await Client.DeletePluginFileAsync(request, _headers)).ExecResult);

        public async Task SubscribeToPluginStatus(PluginStatusSubscribeRequest request) => CheckResult((await Client.SubscribeToPluginStatusAsync(request, _headers)).ExecResult);

        public async Task SubscribeToPluginLogs(PluginLogsSubscribeRequest request) => CheckResult((await Client.SubscribeToPluginLogsAsync(request, _headers)).ExecResult);

        public async Task UnsubscribeToPluginStatus(PluginStatusUnsubscribeRequest request) => CheckResult((await Client.UnsubscribeToPluginStatusAsync(request, _headers)).ExecResult);

        public async Task UnsubscribeToPluginLogs(PluginLogsUnsubscribeRequest request) => CheckResult((await Client.UnsubscribeToPluginLogsAsync(request, _headers)).ExecResult);

        public async Task UploadPackage(UploadPackageRequest request, string srcPath, IFileProgressListener progressListener)
        {
            using (var call = Client.UploadPackage(_headers))
            {
                await Upload(call.RequestStream, request, request.TransferSettings, srcPath, progressListener);
                CheckResult((await call.ResponseAsync).ExecResult);
            }
        }

        public async Task UploadPluginFile(UploadPluginFileRequest request, string srcPath, IFileProgressListener progressListener)
        {
            using (var call = Client.UploadPluginFile(_headers))
            {
                await Upload(call.RequestStream, request, request.TransferSettings, srcPath, progressListener);
                CheckResult((await call.ResponseAsync).ExecResult);
            }
        }

        public async Task DownloadPackage(DownloadPackageRequest request, string dstPath, IFileProgressListener progressListener)
        {
            using (var call = Client.DownloadPackage(request, _headers))
                await Download<DownloadPackageResponse>(call.ResponseStream, r => r.ExecResult, request.TransferSettings, dstPath, progressListener);
        }

        public async Task DownloadPluginFile(DownloadPluginFileRequest request, string dstPath, IFileProgressListener progressListener)
        {
            using (var call = Client.DownloadPluginFile(request, _headers))
                await Download<DownloadPluginFileResponse>(call.ResponseStream, r => r.ExecResult, request.TransferSettings, dstPath, progressListener);
        }

        /// <summary>
        /// The request goes first as the header, then the file in chunks from the settings'
        /// offset; the last chunk is marked final.
        /// </summary>
        private static async Task Upload(IClientStreamWriter<FileTransferMsg> stream, IMessage request, FileTransferSettings settings, string srcPath, IFileProgressListener progressListener)
        {
            settings = settings ?? FileTransferSettings.Default;
            await stream.WriteAsync(new FileTransferMsg { Header = Any.Pack(request) });
            using (var file = File.OpenRead(srcPath))
            {
                var chunkId = settings.ChunkOffset;
                file.Position = Math.Min(file.Length, (long)chunkId * settings.ChunkSize);
                progressListener?.Init(file.Position);
                var buffer = new byte[settings.ChunkSize];
                do
                {
                    var read = await file.ReadAsync(buffer, 0, buffer.Length);
                    var chunk = new FileChunk { Id = chunkId++, Binary = ByteString.CopyFrom(buffer, 0, read), IsFinal = file.Position >= file.Length };
                    await stream.WriteAsync(new FileTransferMsg { Data = chunk });
                    progressListener?.IncrementProgress(read);
                    if (chunk.IsFinal)
                        break;
                }
                while (true);
            }
            await stream.CompleteAsync();
        }

        /// <summary>
        /// The server answers with the response as the header, then the file in chunks.
        /// </summary>
        private static async Task Download<TResponse>(IAsyncStreamReader<FileTransferMsg> stream, Func<TResponse, RequestResult> getResult, FileTransferSettings settings, string dstPath, IFileProgressListener progressListener)
            where TResponse : class, IMessage<TResponse>, new()
        {
            settings = settings ?? FileTransferSettings.Default;
            if (!await stream.MoveNext() || stream.Current.Header == null)
                throw new InvalidOperationException("The server sent no file header");
            CheckResult(getResult(stream.Current.Header.Unpack<TResponse>()));

            using (var file = new FileStream(dstPath, settings.ChunkOffset > 0 ? FileMode.OpenOrCreate : FileMode.Create, FileAccess.Write))
            {
                file.Position = Math.Min(file.Length, (long)settings.ChunkOffset * settings.ChunkSize);
                progressListener?.Init(file.Position);
                while (await stream.MoveNext())
                {
                    var chunk = stream.Current.Data;
                    if (chunk == null)
                        continue;
                    chunk.Binary.WriteTo(file);
                    progressListener?.IncrementProgress(chunk.Binary.Length);
                    if (chunk.IsFinal)
                        break;
                }
                file.SetLength(file.Position);
            }
        }
    }
}
