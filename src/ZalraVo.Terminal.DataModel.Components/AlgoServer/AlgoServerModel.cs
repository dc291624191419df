/*
 * Keeps a local cache of one algo server's accounts, packages, plugins and bots, and sends user
 * commands to that server. Commands are built into request objects and passed to the protocol
 * client, and the client's tasks are returned to the caller, some of them run through Task.Run.
 * Server pushes arrive through the event-handler interface methods, and most of them run on the
 * sync context. Each Init callback replaces a whole collection, each On*Update callback applies a
 * single Add, Replace or Remove, and package changes also diff their plugins through MergePlugins.
 * The connection manager owns the connection state, and when it reports Disconnected the cache is
 * wiped and RemoveAll is raised for every collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.AlgoCommon.Infrastracture;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Components.AlgoServer.Adapters;
using ZalraVo.Terminal.DataModel.Components.AlgoServer.Infrastracture;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer
{
    /// <summary>
    /// Local mirror of one remote algo server. Server callbacks arrive through
    /// IAlgoServerEventHandler and are applied on _syncContext. The cached collections are exposed
    /// read-only and are changed only by those callbacks and by ClearCache.
    /// </summary>
    public class AlgoServerModel : IAlgoServerModel, IAlgoServerEventHandler
    {
        /// <summary>
        /// Every callback that reads or changes the dictionaries runs through this context, and so
        /// do ClearCache and the disposal of the alerts model at shutdown.
        /// </summary>
        private readonly ISyncContext _syncContext;
        /// <summary>
        /// Called only from Get2FACode, with the server name and login. The string from its task is
        /// the code handed back to the client.
        /// </summary>
        public GetAlgoServerTwoFaCodeCallBackHandler _getAlgoServerTwoFaCodeCallBack;
        /// <summary>
        /// Created in the constructor with this instance as its event handler. Every request and
        /// subscription goes through it, and its AccessManager is read again on each access-level
        /// change.
        /// </summary>
        private readonly IAlgoServerClient _protocolClient;
        /// <summary>
        /// Owns connecting, disconnecting and reconnecting. Its state-changed event is what
        /// triggers ClearCache.
        /// </summary>
        private readonly AlgoServerConnectionManager _connection;
        /// <summary>
        /// Handed out by AccessManager as the same instance every time. Its contents are refreshed
        /// in place by the AccessLevelChanged callback.
        /// </summary>
        private readonly AlgoAccessManagerAdapter _accessManagerAdapter;
        /// <summary>
        /// Holds the instance ids of the cached bots. An id is registered on a bot Add,
        /// unregistered on a bot Remove, and the whole set is reset by a full bot reload or by
        /// ClearCache.
        /// </summary>
        private readonly AlgoPluginIdProvider _algoPluginIdProvider;
        /// <summary>
        /// Keyed by package id. Filled by InitPackageList and OnPackageUpdate, and emptied by
        /// ClearCache.
        /// </summary>
        private readonly Dictionary<string, AlgoPackageInfo> _packages = new Dictionary<string, AlgoPackageInfo>();
        /// <summary>
        /// Flat index of the plugins from every package, keyed by plugin key. MergePlugins keeps it
        /// in step with each single package change.
        /// </summary>
        private readonly Dictionary<AlgoPluginKey, AlgoPluginInfo> _plugins = new Dictionary<AlgoPluginKey, AlgoPluginInfo>();
        /// <summary>
        /// Keyed by the account id the server sends, which is update.Id for single updates and
        /// AccountId for a full list.
        /// </summary>
        private readonly Dictionary<string, AlgoAccountModel> _accounts = new Dictionary<string, AlgoAccountModel>();
        /// <summary>
        /// Keyed by bot instance id. Every value created in this class is an AlgoBotModel, yet each
        /// lookup still checks the type before using it.
        /// </summary>
        private readonly Dictionary<string, IAlgoBot> _bots = new Dictionary<string, IAlgoBot>();
        /// <summary>
        /// Receives every server alert, tagged with this server's Name. It is disposed at shutdown.
        /// </summary>
        private readonly AlgoAlertsModel _alertsModel;
        /// <summary>
        /// Set by SetApiMetadata, nulled by ClearCache, and read only by GetSetupMetadataAsync. The
        /// same holds for the mappings and setup context below.
        /// </summary>
        private AlgoApiMetadataInfo _apiMetadata;
        private AlgoMappingCollectionInfo _mappings;
        private AlgoSetupContextInfo _setupContext;

        /// <summary>
        /// Throws ArgumentNullException only for a null config. A null sync context is allowed, and
        /// the two-factor callback is stored without a check.
        /// </summary>
        public AlgoServerModel(AlgoServerConfig algoServerConfig, ISyncContext syncContext, GetAlgoServerTwoFaCodeCallBackHandler getAlgoServerTwoFaCodeCallBack)
        {
            if (algoServerConfig is null)
                throw new ArgumentNullException(nameof(algoServerConfig));

            // With no context supplied, callbacks are marshalled through a DispatcherSyncContext.
            _syncContext = syncContext ?? new DispatcherSyncContext();
            _getAlgoServerTwoFaCodeCallBack = getAlgoServerTwoFaCodeCallBack;
            // This model is passed to the client as its event handler before the constructor
            // finishes.
            _protocolClient = AlgoServerClient.Create(this);
            // The connection manager gets the same client and sync context that this model uses.
            _connection = new AlgoServerConnectionManager(_protocolClient, algoServerConfig, _syncContext);
            // These two subscriptions stay in place until ShutdownAsync removes them.
            _connection.StateChangedEvent += ConnectionOnStateChanged;
            _connection.ReconnectionStateChangedEvent += ConnectionOnReconnectionStateChangedEvent;
            // The adapter starts from the client's current access manager and is refreshed later
            // by the AccessLevelChanged callback.
            _accessManagerAdapter = new AlgoAccessManagerAdapter(_protocolClient.AccessManager);
            _algoPluginIdProvider = new AlgoPluginIdProvider();
            // Name reads _connection.Config, so this line must stay after _connection is assigned.
            _alertsModel = new AlgoAlertsModel(Name);
        }

        /// <summary>
        /// Handles every connection state change, not only a disconnect. ClearCache moves its own
        /// work onto the sync context, so this handler does not do that itself.
        /// </summary>
        private void ConnectionOnStateChanged()
        {
            StateChangedEvent?.Invoke();

            // StateChangedEvent fires before the cache is cleared, so handlers that react to
            // Disconnected can still see the old collections. The RemoveAll events follow from
            // ClearCache.
            if (_connection.State == AlgoServerStates.Disconnected)
                ClearCache();
        }

        /// <summary>
        /// Re-raises the connection manager's reconnection event, unchanged, for subscribers of
        /// this model.
        /// </summary>
        private void ConnectionOnReconnectionStateChangedEvent()
        {
            ReconnectionStateChangedEvent?.Invoke();
        }

        #region IAlgoServerModel

        /// <summary>
        /// Read from the connection manager's Config on each access and never copied into this
        /// class.
        /// </summary>
        public string Name => _connection.Config.Name;
        public string ServerAddress => _connection.Config.ServerAddress;
        public string Login => _connection.Config.Login;
        public ushort Port => _connection.Config.Port;
        /// <summary>
        /// The state, last error and the Can flags are all passed through from the connection
        /// manager on each read.
        /// </summary>
        public AlgoServerStates State => _connection.State;
        public string LastError => _connection.LastError;
        public bool CanConnect => _connection.CanConnect;
        public bool CanDisconnect => _connection.CanDisconnect;
        public bool CanStopReconnecting => _connection.CanStopReconnecting;
        /// <summary>
        /// This getter returns the same adapter instance on every call.
        /// </summary>
        public IAlgoAccessManager AccessManager => _accessManagerAdapter;
        public IAlgoPluginIdProvider PluginIdProvider => _algoPluginIdProvider;
        public IAlgoAlertsModel AlertsModel => _alertsModel;
        /// <summary>
        /// These return the live dictionaries typed as read-only, not copies, so a caller's
        /// reference reflects every later change made on the sync context.
        /// </summary>
        public IReadOnlyDictionary<string, AlgoAccountModel> Accounts => _accounts;
        public IReadOnlyDictionary<string, AlgoPackageInfo> Packages => _packages;
        public IReadOnlyDictionary<AlgoPluginKey, AlgoPluginInfo> Plugins => _plugins;
        public IReadOnlyDictionary<string, IAlgoBot> Bots => _bots;

        /// <summary>
        /// Raised from ConnectionOnStateChanged, so subscribers run before any cache clear that the
        /// new state causes.
        /// </summary>
        public event Action StateChangedEvent;
        public event Action ReconnectionStateChangedEvent;
        /// <summary>
        /// Raised on the sync context only after the adapter has been refreshed.
        /// </summary>
        public event Action AccessLevelChanged;

        /// <summary>
        /// The collection events carry ItemsUpdatedEventArgs with Add, Change, Remove or RemoveAll.
        /// A full reload sends RemoveAll and then one Add that holds every item.
        /// </summary>
        public event AlgoAccountUpdatedHandler AlgoAccountUpdated;
        /// <summary>
        /// The state events pass the cached object itself, after its fields have been changed in
        /// place.
        /// </summary>
        public event AlgoAccountEventHandler AccountConnectionStateChanged;

        public event AlgoPackageUpdatedHandler AlgoPackageUpdated;
        public event AlgoPackageEventHandler PackageStateChanged;

        public event AlgoPluginUpdatedHandler AlgoPluginUpdated;

        public event AlgoBotUpdatedHandler AlgoBotUpdated;
        public event AlgoBotEventHandler AlgoBotStateChanged;

        /// <summary>
        /// The client's task is returned as is, with no catch or logging here. The cache gains the
        /// account only when the server pushes it.
        /// </summary>
        public Task AddAccountAsync(AlgoAccountCredentials credentials)
        {
            // Null credentials send no request and complete at once.
            if (credentials is null)
                return Task.CompletedTask;

            // A blank or whitespace display name is replaced by the default built from the server
            // and login.
            var name = string.IsNullOrWhiteSpace(credentials.DisplayName) ? AlgoAccountCredentials.GetDefaultDisplayName(credentials.Server, credentials.Login) : credentials.DisplayName;

            // The login is sent as UserId, and the password is wrapped in AccountCreds.
            return _protocolClient.AddAccount(new AddAccountRequest
            {
                Server = credentials.Server,
                UserId = credentials.Login,
                Creds = new AccountCreds(credentials.Password),
                DisplayName = name,
            });
        }

        /// <summary>
        /// The arguments are not checked. They are passed straight into the request, with the
        /// password wrapped in AccountCreds as in AddAccountAsync.
        /// </summary>
        public Task ChangeAccountAsync(string accountId, string password, string displayName)
        {
            return _protocolClient.ChangeAccount(new ChangeAccountRequest
            {
                AccountId = accountId,
                Creds = new AccountCreds(password),
                DisplayName = displayName,
            });
        }

        /// <summary>
        /// Leaves _accounts untouched. A cached account goes away only through
        /// OnAccountModelUpdate, InitAccountModelList or ClearCache.
        /// </summary>
        public Task RemoveAccountAsync(string accountId)
        {
            return _protocolClient.RemoveAccount(new RemoveAccountRequest { AccountId = accountId });
        }

        /// <summary>
        /// Never throws. Null credentials map to InvalidCredentials, and any exception is logged
        /// and mapped to UnknownConnectionError.
        /// </summary>
        public async Task<AlgoAccountConnectionError> TestConnectionAsync(AlgoAccountCredentials credentials)
        {
            try
            {
                if (credentials is null)
                    return AlgoAccountConnectionError.InvalidCredentials;

                // Sends the same server, login and password as AddAccountAsync, but no display
                // name, so nothing is stored.
                var result = await _protocolClient.TestAccountCreds(new TestAccountCredsRequest
                {
                    Server = credentials.Server,
                    UserId = credentials.Login,
                    Creds = new AccountCreds(credentials.Password)
                });

                // An extension translates the server's result into the terminal's error enum.
                return result.ToAlgoAccountConnectionError();
            }
            catch (Exception ex)
            {
                // The log line holds the server name and the exception, but not the credentials.
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error testing account connection for '{0}': {1}", Name, ex);
                return AlgoAccountConnectionError.UnknownConnectionError;
            }
        }

        /// <summary>
        /// Like the overload above, any exception is logged and returned as UnknownConnectionError.
        /// </summary>
        public async Task<AlgoAccountConnectionError> TestConnectionAsync(string accountId)
        {
            try
            {
                // Tests an account that is already stored, by id alone, with no credentials sent.
                var result = await _protocolClient.TestAccount(new TestAccountRequest { AccountId = accountId });
                return result.ToAlgoAccountConnectionError();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error testing account connection for '{0}' on '{1}': {2}", accountId, Name, ex);
                return AlgoAccountConnectionError.UnknownConnectionError;
            }
        }

        /// <summary>
        /// The request's first argument is null, and only the file name is set. The uploaded
        /// package enters the cache only through OnPackageUpdate or InitPackageList.
        /// </summary>
        public async Task UploadPackageAsync(string fileName, string srcFilePath, IAlgoFileProgressListener fileProgressListener = null)
        {
            // Task.Run keeps the call off the calling thread. A null listener is replaced by
            // NullInstance, so the client always receives a listener.
            await Task.Run(() => _protocolClient.UploadPackage(new UploadPackageRequest(null, fileName), srcFilePath, fileProgressListener is null ? AlgoFileProgressListenerAdapter.NullInstance : new AlgoFileProgressListenerAdapter(fileProgressListener)));
        }

        /// <summary>
        /// Follows the upload pattern, with Task.Run off the calling thread and NullInstance for a
        /// missing listener.
        /// </summary>
        public async Task DownloadPackageAsync(string packageId, string dstFilePath, IAlgoFileProgressListener fileProgressListener = null)
        {
            await Task.Run(() => _protocolClient.DownloadPackage(new DownloadPackageRequest(packageId), dstFilePath, fileProgressListener is null ? AlgoFileProgressListenerAdapter.NullInstance : new AlgoFileProgressListenerAdapter(fileProgressListener)));
        }

        /// <summary>
        /// _packages is not changed here. A cached package is removed only by a server Remove, a
        /// reload or ClearCache.
        /// </summary>
        public async Task RemovePackageAsync(string packageId)
        {
            await Task.Run(() => _protocolClient.RemovePackage(new RemovePackageRequest(packageId)));
        }

        /// <summary>
        /// The client call is awaited directly, without Task.Run, and its reply is converted to the
        /// terminal's folder info.
        /// </summary>
        public async Task<AlgoPluginFolderInfo> GetBotFolderInfoAsync(string botId, AlgoPluginFolderId folderId)
        {
            // An extension converts folderId to the protocol's folder id, the same as in the other
            // bot folder methods.
            var info = await _protocolClient.GetPluginFolderInfo(new PluginFolderInfoRequest(botId, folderId.ToPluginFolderId()));
            return info.ToAlgoPluginFolderInfo();
        }

        /// <summary>
        /// The Task.Run task is returned without being awaited, so this method builds no async
        /// state machine of its own.
        /// </summary>
        public Task ClearBotFolderAsync(string botId, AlgoPluginFolderId folderId)
        {
            return Task.Run(() => _protocolClient.ClearPluginFolder(new ClearPluginFolderRequest(botId, folderId.ToPluginFolderId())));
        }

        /// <summary>
        /// Only the request is sent. No cached data in this model changes.
        /// </summary>
        public Task DeleteBotFileAsync(string botId, AlgoPluginFolderId folderId, string fileName)
        {
            return Task.Run(() => _protocolClient.DeletePluginFile(new DeletePluginFileRequest(botId, folderId.ToPluginFolderId(), fileName)));
        }

        /// <summary>
        /// Copies a file from the bot's folder to dstPath, with progress going to the adapted
        /// listener or to NullInstance.
        /// </summary>
        public async Task DownloadBotFileAsync(string botId, AlgoPluginFolderId folderId, string fileName, string dstPath, IAlgoFileProgressListener fileProgressListener = null)
        {
            await Task.Run(() => _protocolClient.DownloadPluginFile(new DownloadPluginFileRequest(botId, folderId.ToPluginFolderId(), fileName), dstPath, fileProgressListener is null ? AlgoFileProgressListenerAdapter.NullInstance : new AlgoFileProgressListenerAdapter(fileProgressListener)));
        }

        /// <summary>
        /// Mirrors DownloadBotFileAsync in the other direction, from srcPath into the bot's folder.
        /// </summary>
        public async Task UploadBotFileAsync(string botId, AlgoPluginFolderId folderId, string fileName, string srcPath, IAlgoFileProgressListener fileProgressListener = null)
        {
            await Task.Run(() => _protocolClient.UploadPluginFile(new UploadPluginFileRequest(botId, folderId.ToPluginFolderId(), fileName), srcPath, fileProgressListener is null ? AlgoFileProgressListenerAdapter.NullInstance : new AlgoFileProgressListenerAdapter(fileProgressListener)));
        }

        /// <summary>
        /// The cached bot state changes only when OnPluginStateUpdate later reports it.
        /// </summary>
        public Task StartBotAsync(string instanceId)
        {
            return _protocolClient.StartPlugin(new StartPluginRequest(instanceId));
        }

        public Task StopBotAsync(string instanceId)
        {
            return _protocolClient.StopPlugin(new StopPluginRequest(instanceId));
        }

        /// <summary>
        /// Both clean flags default to false and are passed into the request unchanged. The bot
        /// leaves Bots only when a server Remove arrives or the cache is cleared or reloaded.
        /// </summary>
        public Task RemoveBotAsync(string instanceId, bool cleanLog = false, bool cleanAlgoData = false)
        {
            return _protocolClient.RemovePlugin(new RemovePluginRequest(instanceId, cleanLog, cleanAlgoData));
        }

        /// <summary>
        /// The config is converted to the protocol form before sending. The new bot appears in Bots
        /// only after an Add arrives in OnPluginModelUpdate or a reload.
        /// </summary>
        public Task AddBotAsync(string accountId, AlgoPluginConfig config)
        {
            return _protocolClient.AddPlugin(new AddPluginRequest(accountId, config.ToPluginConfig()));
        }

        /// <summary>
        /// The cached bot is changed only when a Replace update arrives, and then it is updated in
        /// place.
        /// </summary>
        public Task ChangeBotConfigAsync(string instanceId, AlgoPluginConfig newConfig)
        {
            return _protocolClient.ChangePluginConfig(new ChangePluginConfigRequest(instanceId, newConfig.ToPluginConfig()));
        }

        /// <summary>
        /// Only the account metadata is fetched on each call. The other three parts come from the
        /// cached fields.
        /// </summary>
        public async Task<AlgoSetupMetadata> GetSetupMetadataAsync(string accountId)
        {
            // The cached fields are read after this await, so they reflect whatever the Set
            // callbacks have stored by the time the reply arrives.
            var result = await _protocolClient.GetAccountMetadata(new AccountMetadataRequest { AccountId = accountId });
            // The cached api metadata, mappings and setup context are null until the server sends
            // them, and again after a disconnect clears the cache.
            return new AlgoSetupMetadata(_apiMetadata, _mappings, result.ToAlgoAccountMetadataInfo(), _setupContext);
        }

        #endregion

        #region IAlgoServerEventHandler

        /// <summary>
        /// The client's AccessManager is read again inside the sync context, not at callback time.
        /// </summary>
        void IAlgoServerEventHandler.AccessLevelChanged()
        {
            // Applied on the sync context. Exceptions are logged there and never reach the
            // protocol client.
            _syncContext.Invoke(() =>
            {
                try
                {
                    // The refresh comes before the event, so handlers read the new access level
                    // through AccessManager.
                    _accessManagerAdapter.Update(_protocolClient.AccessManager);
                    AccessLevelChanged?.Invoke();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error handling AccessLevelChanged event for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Runs directly on the calling thread, not through the sync context. It has no try/catch,
        /// so a callback that throws or a faulted task goes back to the protocol client.
        /// </summary>
        Task<string> IAlgoServerEventHandler.Get2FACode()
        {
            // Hands the server name and login to the callback. The returned task supplies the code
            // to the client.
            return _getAlgoServerTwoFaCodeCallBack(Name, Login);
        }
        
        /// <summary>
        /// Replaces the whole account cache with the server's list.
        /// </summary>
        void IAlgoServerEventHandler.InitAccountModelList(List<AccountModelInfo> accounts)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    // A RemoveAll event precedes a single Add event that carries the whole new list. A
                    // duplicate AccountId in the input makes Add throw, and the handler logs it
                    // with the list only partly loaded.
                    _accounts.Clear();
                    AlgoAccountUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoAccountModel>(UpdateAction.RemoveAll));

                    foreach (var acc in accounts)
                    {
                        // Each entry is converted to an AlgoAccountModel and keyed by the info's
                        // AccountId.
                        _accounts.Add(acc.AccountId, acc.ToAlgoAccountModel());
                    }

                    // The Add event gets a fresh list of the values, so handlers can keep it even
                    // if the dictionary changes later.
                    AlgoAccountUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoAccountModel>(UpdateAction.Add, _accounts.Values.ToList()));
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error initializing algo acccount list for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Replaces the whole bot cache, and the id provider's contents, with the server's list.
        /// </summary>
        void IAlgoServerEventHandler.InitPluginModelList(List<PluginModelInfo> bots)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    _bots.Clear();
                    // Ids are reset before the bots are re-registered, so the provider holds
                    // exactly the bots in this list.
                    _algoPluginIdProvider.Reset();
                    AlgoBotUpdated?.Invoke(new ItemsUpdatedEventArgs<IAlgoBot>(UpdateAction.RemoveAll));

                    foreach (var bot in bots)
                    {
                        // The converted info's InstanceId is registered, while the dictionary key
                        // comes from the raw entry's InstanceId.
                        var botInfo = bot.ToAlgoPluginModelInfo();
                        _algoPluginIdProvider.RegisterPlugin(botInfo.InstanceId);
                        // Each bot model receives this server model instance.
                        _bots.Add(bot.InstanceId, new AlgoBotModel(botInfo, this, 200));
                    }

                    AlgoBotUpdated?.Invoke(new ItemsUpdatedEventArgs<IAlgoBot>(UpdateAction.Add, _bots.Values.ToList()));
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error initializing bot list for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Rebuilds the packages and the flat plugin index together from each package's converted
        /// Plugins, so no MergePlugins diff runs here.
        /// </summary>
        void IAlgoServerEventHandler.InitPackageList(List<PackageInfo> packages)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    // Packages are cleared and reported before plugins, and the final Add events
                    // keep the same order.
                    _packages.Clear();
                    AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.RemoveAll));

                    _plugins.Clear();
                    AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.RemoveAll));

                    // The indexers mean a duplicate package id or plugin key keeps the last one
                    // seen, without throwing.
                    packages.ForEach(package =>
                    {
                        var packageInfo = package.ToAlgoPackageInfo();
                        _packages[packageInfo.PackageId] = packageInfo;

                        foreach (var plugin in packageInfo.Plugins)
                        {
                            _plugins[plugin.Key] = plugin;
                        }

                    });

                    // Each Add event gets a newly built list of the values, not a view of the
                    // dictionary.
                    AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Add, new List<AlgoPackageInfo>(_packages.Values)));
                    AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Add, new List<AlgoPluginInfo>(_plugins.Values)));
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error initializing package list for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Stored directly on the calling thread, not through _syncContext.
        /// </summary>
        void IAlgoServerEventHandler.SetApiMetadata(ApiMetadataInfo apiMetadata)
        {
            try
            {
                // The field is assigned only after the conversion succeeds, so a failed conversion
                // keeps the previous value.
                _apiMetadata = apiMetadata.ToAlgoApiMetadataInfo();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error initializing Api Metadata for '{0}': {1}", Name, ex);
            }
        }

        /// <summary>
        /// Uses the SetApiMetadata pattern: it runs on the calling thread, and a failed conversion
        /// keeps the previous mappings.
        /// </summary>
        void IAlgoServerEventHandler.SetMappingsInfo(MappingCollectionInfo mappings)
        {
            try
            {
                _mappings = mappings.ToAlgoMappingCollectionInfo();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error initializing Mapping Collection for '{0}': {1}", Name, ex);
            }
        }

        /// <summary>
        /// Also runs on the calling thread, and a failed conversion keeps the previous setup
        /// context.
        /// </summary>
        void IAlgoServerEventHandler.SetSetupContext(SetupContextInfo setupContext)
        {
            try
            {
                _setupContext = setupContext.ToAlgoSetupContextInfo();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error initializing Setup Context for '{0}': {1}", Name, ex);
            }
        }

        /// <summary>
        /// Maps the server's Add to Add, Replace to Change and Remove to Remove. Any other action
        /// value falls through the switch with no change and no event.
        /// </summary>
        void IAlgoServerEventHandler.OnAccountModelUpdate(AccountModelUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    switch (update.Action)
                    {
                        case Update.Types.Action.Add:
                            // The entry is keyed by update.Id, not by an id inside the converted
                            // account.
                            var accountAddInfo = update.Account.ToAlgoAccountModel();
                            // Uses the indexer, so an Add for an existing id overwrites that entry
                            // and still raises Add.
                            _accounts[update.Id] = accountAddInfo;
                            AlgoAccountUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoAccountModel>(UpdateAction.Add, new List<AlgoAccountModel> { accountAddInfo }));
                            break;

                        case Update.Types.Action.Replace:
                            var accountModInfo = update.Account.ToAlgoAccountModel();
                            // Replace also uses the indexer, so a Replace for an unknown id adds
                            // the account but raises Change, not Add.
                            _accounts[update.Id] = accountModInfo;
                            AlgoAccountUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoAccountModel>(UpdateAction.Change, new List<AlgoAccountModel> { accountModInfo }));
                            break;

                        case Update.Types.Action.Remove:
                            // A Remove for an unknown id is ignored, with no event.
                            if (_accounts.TryGetValue(update.Id, out var existingAccount))
                            {
                                _accounts.Remove(update.Id);
                                // The event carries the instance that was in the cache, not the
                                // data from the update.
                                AlgoAccountUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoAccountModel>(UpdateAction.Remove, new List<AlgoAccountModel> { existingAccount }));
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating algo account for '{0}': {1}", Name, ex);
                }
            });
        }

        void IAlgoServerEventHandler.OnAccountStateUpdate(AccountStateUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    // A state change for an unknown account is dropped.
                    if (_accounts.TryGetValue(update.Id, out var account))
                    {
                        // The cached model is changed in place and then passed to the event. No
                        // ItemsUpdated event is raised for a state change.
                        account.ConnectionState = update.ConnectionState.ToAlgoConnectionState();
                        account.LastError = update.LastError.ToAlgoAccountConnectionError();
                        AccountConnectionStateChanged?.Invoke(account);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating algo account connection state for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Keeps _bots and the id provider in step. Add always registers an id, and Remove
        /// unregisters one only when a cached AlgoBotModel exists.
        /// </summary>
        void IAlgoServerEventHandler.OnPluginModelUpdate(PluginModelUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    switch (update.Action)
                    {
                        case Update.Types.Action.Add:
                            var pluginAddInfo = update.Plugin.ToAlgoPluginModelInfo();
                            // The id is registered before the model is stored. An Add for an id
                            // that is already cached replaces the entry through the indexer and
                            // still raises Add.
                            _algoPluginIdProvider.RegisterPlugin(update.Id);
                            var botAddModel = new AlgoBotModel(pluginAddInfo, this, 200);
                            _bots[update.Id] = botAddModel;
                            AlgoBotUpdated?.Invoke(new ItemsUpdatedEventArgs<IAlgoBot>(UpdateAction.Add, new List<IAlgoBot> { botAddModel }));
                            break;

                        case Update.Types.Action.Replace:
                            var pluginModInfo = update.Plugin.ToAlgoPluginModelInfo();

                            // A Replace for an unknown bot is ignored, and no model is created for
                            // it.
                            if (_bots.TryGetValue(update.Id, out var existingBot))
                            {
                                if (existingBot is AlgoBotModel botModToModify)
                                {
                                    // The existing model is updated in place, so any references
                                    // that views hold stay valid, and the event carries that same
                                    // instance.
                                    botModToModify.Update(pluginModInfo);
                                    AlgoBotUpdated?.Invoke(new ItemsUpdatedEventArgs<IAlgoBot>(UpdateAction.Change, new List<IAlgoBot> { botModToModify }));
                                }
                            }
                            break;

                        case Update.Types.Action.Remove:
                            if (_bots.TryGetValue(update.Id, out var existingBot2))
                            {
                                if (existingBot2 is AlgoBotModel botModToRem)
                                {
                                    // The id is unregistered and the bot removed before the event,
                                    // so handlers see a consistent cache. Dispose comes last, so
                                    // handlers still receive a live model.
                                    _algoPluginIdProvider.UnregisterPlugin(update.Id);
                                    _bots.Remove(update.Id);
                                    AlgoBotUpdated?.Invoke(new ItemsUpdatedEventArgs<IAlgoBot>(UpdateAction.Remove, new List<IAlgoBot> { botModToRem }));
                                    botModToRem.Dispose();
                                }
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating bot for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Applies a state change to one cached bot and raises AlgoBotStateChanged with that bot.
        /// </summary>
        void IAlgoServerEventHandler.OnPluginStateUpdate(PluginStateUpdate pluginState)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    // Only AlgoBotModel entries receive updates. Other IAlgoBot implementations
                    // and unknown ids are skipped.
                    if (_bots.TryGetValue(pluginState.Id, out var bot) && bot is AlgoBotModel botModel)
                    {
                        // The state and the fault message are applied together, before the state
                        // event is raised.
                        botModel.UpdateState(pluginState.State.ToAlgoPluginState(), pluginState.FaultMessage);
                        AlgoBotStateChanged?.Invoke(botModel);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating bot state for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Passes the status message to the matching bot model. This class raises no event for it,
        /// and unknown ids are dropped.
        /// </summary>
        void IAlgoServerEventHandler.OnPluginStatusUpdate(PluginStatusUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    if (_bots.TryGetValue(update.PluginId, out var bot) && bot is AlgoBotModel botModel)
                    {
                        botModel.UpdateStatus(update.Message);
                    }

                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating bot status for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Converts the log records and hands them to the matching bot model in one batch. Unknown
        /// ids are dropped, with no event from this class.
        /// </summary>
        void IAlgoServerEventHandler.OnPluginLogUpdate(PluginLogUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    if (_bots.TryGetValue(update.PluginId, out var bot) && bot is AlgoBotModel botModel)
                    {
                        botModel.UpdateLogs(update.Records.Select(l => l.ToAlgoLogRecordInfo()).ToList());
                    }

                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating bot logs for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Each alert is converted with this server's Name attached, and the whole batch is added
        /// in one call.
        /// </summary>
        void IAlgoServerEventHandler.OnAlertListUpdate(AlertListUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    _alertsModel.AddAlerts(update.Alerts.Select(a => a.ToAlgoServerAlertUpdate(Name)).ToList());
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating alerts for '{0}': {1}", Name, ex);
                }
            });
        }

        /// <summary>
        /// Applies one package change and then brings the flat plugin index in line by comparing
        /// the old and new plugin sets.
        /// </summary>
        void IAlgoServerEventHandler.OnPackageUpdate(PackageUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    // Looked up before the switch, because the Add and Replace branches overwrite
                    // this entry. MergePlugins needs the previous plugin set to find plugins that
                    // have disappeared.
                    _packages.TryGetValue(update.Id, out var oldPackage);

                    switch (update.Action)
                    {
                        case Update.Types.Action.Add:
                            var packageAddInfo = update.Package.ToAlgoPackageInfo();
                            _packages[update.Id] = packageAddInfo;
                            AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Add, new List<AlgoPackageInfo>() { packageAddInfo }));
                            // An Add for an id that is already cached still reaches here with a
                            // non-null oldPackage. Its plugins are diffed exactly as they are for
                            // Replace.
                            MergePlugins(oldPackage, packageAddInfo);
                            break;

                        case Update.Types.Action.Replace:
                            var packageModInfo = update.Package.ToAlgoPackageInfo();
                            _packages[update.Id] = packageModInfo;
                            AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Change, new List<AlgoPackageInfo>() { packageModInfo }));
                            MergePlugins(oldPackage, packageModInfo);
                            break;

                        case Update.Types.Action.Remove:
                            if (_packages.TryGetValue(update.Id, out var existingPackage))
                            {
                                _packages.Remove(update.Id);
                                AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Remove, new List<AlgoPackageInfo>() { existingPackage }));
                                // The new state passed here is a package holding only the id, with
                                // no plugins, so MergePlugins removes every plugin the old package
                                // listed.
                                MergePlugins(oldPackage, new AlgoPackageInfo() { PackageId = update.Id });
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating package for '{0}': {1}", Name, ex);
                }
            });
        }

        void IAlgoServerEventHandler.OnPackageStateUpdate(PackageStateUpdate update)
        {
            _syncContext.Invoke(() =>
            {
                try
                {
                    // IsLocked is changed on the cached instance itself. Anyone holding that
                    // object sees the change before PackageStateChanged fires.
                    if (_packages.TryGetValue(update.Id, out var package))
                    {
                        package.IsLocked = update.IsLocked;
                        // Only PackageStateChanged is raised. No ItemsUpdated event goes out for a
                        // lock change.
                        PackageStateChanged?.Invoke(package);
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error updating package state for '{0}': {1}", Name, ex);
                }
            });
        }


        #endregion

        /// <summary>
        /// Brings _plugins in line with one package change and raises at most one event each for
        /// Add, Change and Remove, in that order. For example, old {A,B} and new {B,C}: C is added
        /// if it is not yet cached, B is reported as Change, and A is removed.
        /// </summary>
        private void MergePlugins(AlgoPackageInfo oldPackage, AlgoPackageInfo newPackage)
        {
            List<AlgoPluginInfo> added = null;
            List<AlgoPluginInfo> modified = null;
            List<AlgoPluginInfo> removed = null;

            // A null new package or a null Plugins list counts as empty, and then every plugin of
            // oldPackage is removed.
            var newPlugins = newPackage?.Plugins ?? new List<AlgoPluginInfo>();

            foreach (var plugin in newPlugins)
            {
                // The key is checked against the whole cache, not against oldPackage. A plugin key
                // that is already cached, possibly from another package, is reported as Change
                // and not as Add.
                if (!_plugins.ContainsKey(plugin.Key))
                {
                    // Add cannot meet a duplicate here, because ContainsKey has just returned
                    // false. A key repeated later in newPlugins takes the Change path.
                    _plugins.Add(plugin.Key, plugin);

                    // The lists are created only when needed, so a change with nothing in a
                    // category raises no event for it.
                    if (added is null)
                        added = new List<AlgoPluginInfo>(newPlugins.Count);

                    added.Add(plugin);
                    continue;
                }

                // Overwrites the cached entry with the new instance, whichever package supplied
                // the old one.
                _plugins[plugin.Key] = plugin;

                if (modified is null)
                    modified = new List<AlgoPluginInfo>(newPlugins.Count);

                modified.Add(plugin);
            }

            // With no old package, as on a first Add, only the add-and-change pass runs and
            // nothing is removed.
            if (oldPackage?.Plugins != null)
            {
                // ToDictionary throws if the new package holds duplicate plugin keys. The outer
                // handler then logs the exception, with the earlier adds and replaces already
                // applied and no plugin event raised.
                var newPluginKeys = newPlugins.ToDictionary(p => p.Key);

                foreach (var plugin in oldPackage.Plugins)
                {
                    // Only keys are compared, so a plugin present in both versions is never
                    // removed here, even when its content changed. It was already reported as
                    // Change above.
                    if (!newPluginKeys.ContainsKey(plugin.Key))
                    {
                        _plugins.Remove(plugin.Key);

                        if (removed is null)
                            removed = new List<AlgoPluginInfo>(_plugins.Count);

                        removed.Add(plugin);
                    }
                }
            }

            // Events go out only after _plugins is fully updated, so handlers always read the
            // final state.
            if (added != null)
                AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Add, added));

            if (modified != null)
                AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Change, modified));

            if (removed != null)
                AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Remove, removed));
        }

        #region Internal members

        /// <summary>
        /// Passes straight through to the connection manager. The results and any cache effects
        /// come from its state events.
        /// </summary>
        internal void RestoreConnectionState()
        {
            _connection.RestoreConnectionState();
        }

        /// <summary>
        /// Connects with the stored config. The overload below also takes a password and a save
        /// flag.
        /// </summary>
        internal Task<AlgoServerConnectionResult> ConnectAsync()
        {
            return _connection.ConnectAsync();
        }

        /// <summary>
        /// The password and the save flag are handed to the connection manager unchanged.
        /// </summary>
        internal Task<AlgoServerConnectionResult> ConnectAsync(ProtectedString password, bool savePassword)
        {
            return _connection.ConnectAsync(password, savePassword);
        }

        internal Task DisconnectAsync()
        {
            // Any Disconnected state that results clears the cache through
            // ConnectionOnStateChanged while that handler is still subscribed.
            return _connection.DisconnectAsync();
        }

        internal Task StopReconnectingAsync()
        {
            return _connection.StopReconnectingAsync();
        }

        /// <summary>
        /// The new config goes to the connection manager. Name and the other connection properties
        /// are read from the manager's Config, so they show whatever it holds afterwards.
        /// </summary>
        internal Task<AlgoServerConnectionResult> UpdateConnectionAsync(AlgoServerConfig serverConfig)
        {
            return _connection.UpdateConnectionAsync(serverConfig);
        }

        /// <summary>
        /// The steps run in order: disconnect, unsubscribe, dispose the connection, then dispose
        /// the alerts. An exception stops the remaining steps and is only logged.
        /// </summary>
        internal async Task ShutdownAsync()
        {
            try
            {
                // Disconnecting while still subscribed lets the resulting Disconnected state clear
                // the cache. After ConfigureAwait(false) the rest of the method may run off the
                // sync context.
                await _connection.DisconnectAsync().ConfigureAwait(false);

                // Unsubscribing before Dispose means no state event raised during disposal reaches
                // this model.
                _connection.StateChangedEvent -= ConnectionOnStateChanged;
                _connection.ReconnectionStateChangedEvent -= ConnectionOnReconnectionStateChangedEvent;
                _connection.Dispose();
                // The alerts model is disposed on the sync context, where OnAlertListUpdate also
                // adds to it.
                _syncContext.Invoke(() => _alertsModel.Dispose());
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error during shutdown for '{0}': {1}", Name, ex);
            }
        }

        /// <summary>
        /// Failures here and in the three methods below are logged and swallowed. Callers cannot
        /// tell whether the request succeeded.
        /// </summary>
        internal async Task SubscribeToPluginStatusAsync(string instanceId)
        {
            try
            {
                // Only the plugin id is sent. The task finishes normally even when the client call
                // throws.
                await _protocolClient.SubscribeToPluginStatus(new PluginStatusSubscribeRequest() { PluginId = instanceId });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error subscribing to plugin status updates for '{0}' for server '{1}': {2}", instanceId, Name, ex);
            }
        }

        internal async Task SubscribeToPluginLogsAsync(string instanceId)
        {
            try
            {
                // Follows the status subscription pattern: the plugin id is sent, and any failure
                // is logged under the instance and server names.
                await _protocolClient.SubscribeToPluginLogs(new PluginLogsSubscribeRequest() { PluginId = instanceId });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error subscribing to plugin logs updates for '{0}' for server '{1}': {2}", instanceId, Name, ex);
            }
        }

        internal async Task UnsubscribeToPluginStatusAsync(string instanceId)
        {
            try
            {
                // The plugin id is sent, and any exception is logged instead of reaching the
                // caller.
                await _protocolClient.UnsubscribeToPluginStatus(new PluginStatusUnsubscribeRequest() { PluginId = instanceId });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error unsubscribing from plugin status updates for '{0}' for server '{1}': {2}", instanceId, Name, ex);
            }
        }

        internal async Task UnsubscribeToPluginLogsAsync(string instanceId)
        {
            try
            {
                // The plugin id is sent, and any exception is logged instead of reaching the
                // caller.
                await _protocolClient.UnsubscribeToPluginLogs(new PluginLogsUnsubscribeRequest() { PluginId = instanceId });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error unsubscribing from plugin logs updates for '{0}' for server '{1}': {2}", instanceId, Name, ex);
            }
        }

        /// <summary>
        /// Exposes the same context that this model uses for its callbacks and for ClearCache.
        /// </summary>
        internal ISyncContext GetSyncContext() => _syncContext;

        /// <summary>
        /// Resets every cached collection and all metadata, then raises the RemoveAll events once
        /// everything is empty. Bots are disposed before the dictionary is cleared.
        /// </summary>
        private void ClearCache()
        {
            // Runs on the sync context, so it never overlaps with a callback that is changing the
            // same dictionaries.
            _syncContext.Invoke(() =>
            {
                try
                {
                    _packages.Clear();
                    _plugins.Clear();
                    _accounts.Clear();
                    // Each AlgoBotModel is disposed before the dictionary is cleared. Entries of
                    // other IAlgoBot types are skipped.
                    _bots.Values.ForEach(bot => (bot as AlgoBotModel)?.Dispose());
                    _bots.Clear();
                    _algoPluginIdProvider.Reset();
                    // With these nulled, GetSetupMetadataAsync returns null parts until the server
                    // sends them again.
                    _apiMetadata = null;
                    _mappings = null;
                    _setupContext = null;

                    // The RemoveAll events go out in this order: accounts, packages, plugins,
                    // bots.
                    AlgoAccountUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoAccountModel>(UpdateAction.RemoveAll));
                    AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.RemoveAll));
                    AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.RemoveAll));
                    AlgoBotUpdated?.Invoke(new ItemsUpdatedEventArgs<IAlgoBot>(UpdateAction.RemoveAll));
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServerModel, "Error clearing cache for '{0}': {1}", Name, ex);
                }
            });
        }

        #endregion
    }
}
