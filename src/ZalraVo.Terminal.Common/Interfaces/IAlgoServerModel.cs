using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides functionality to configure an algo server and obtain packages, plugins, accounts information
    /// </summary>
    public interface IAlgoServerModel
    {
        /// <summary>
        /// Algo server status changed event
        /// </summary>
        event Action StateChangedEvent;

        /// <summary>
        /// Algo server connection status changed
        /// </summary>
        event Action ReconnectionStateChangedEvent;

        /// <summary>
        /// Algo server access level changed
        /// </summary>
        event Action AccessLevelChanged;

        /// <summary>
        /// Algo account updated event
        /// </summary>
        event AlgoAccountUpdatedHandler AlgoAccountUpdated;

        /// <summary>
        /// Account connection status changed event
        /// </summary>
        event AlgoAccountEventHandler AccountConnectionStateChanged;

        /// <summary>
        /// Algo package updated event
        /// </summary>
        event AlgoPackageUpdatedHandler AlgoPackageUpdated;

        /// <summary>
        /// Package status changed event
        /// </summary>
        event AlgoPackageEventHandler PackageStateChanged;

        /// <summary>
        /// Algo plugin updated event
        /// </summary>
        event AlgoPluginUpdatedHandler AlgoPluginUpdated;

        /// <summary>
        /// Algo bot updated event
        /// </summary>
        event AlgoBotUpdatedHandler AlgoBotUpdated;

        /// <summary>
        /// Bot status changed event
        /// </summary>
        event AlgoBotEventHandler AlgoBotStateChanged;

        /// <summary>
        /// Gets the name of the server
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the url of the server
        /// </summary>
        string ServerAddress { get; }

        /// <summary>
        /// Gets the login of the server
        /// </summary>
        string Login { get; }

        /// <summary>
        /// Gets the port of the server
        /// </summary>
        ushort Port { get; }

        /// <summary>
        /// Gets the state of the server
        /// </summary>
        AlgoServerStates State { get; }

        /// <summary>
        /// Gets the last algo server error
        /// </summary>
        string LastError { get; }

        /// <summary>
        /// Gets a value indicating the server can connect
        /// </summary>
        bool CanConnect { get; }

        /// <summary>
        /// Gets a value indicating the server can disconnect
        /// </summary>
        bool CanDisconnect { get; }

        /// <summary>
        /// Gets a value indicating the server can stop reconnecting
        /// </summary>
        bool CanStopReconnecting { get; }

        /// <summary>
        /// Gets the algo server access manager
        /// </summary>
        IAlgoAccessManager AccessManager { get; }

        /// <summary>
        /// Gets the algo server plugin id provider
        /// </summary>
        IAlgoPluginIdProvider PluginIdProvider { get; }

        /// <summary>
        /// Gets the algo server alerts model
        /// </summary>
        IAlgoAlertsModel AlertsModel { get; }

        /// <summary>
        /// Gets a dictionary containing accounts
        /// </summary>
        IReadOnlyDictionary<string, AlgoAccountModel> Accounts { get; }

        /// <summary>
        /// Gets a dictionary containing package info
        /// </summary>
        IReadOnlyDictionary<string, AlgoPackageInfo> Packages { get; }

        /// <summary>
        /// Gets a dictionary containing plugin info
        /// </summary>
        IReadOnlyDictionary<AlgoPluginKey, AlgoPluginInfo> Plugins { get; }

        /// <summary>
        /// Gets a dictionary containing bots
        /// </summary>
        IReadOnlyDictionary<string, IAlgoBot> Bots { get; }

        /// <summary>
        /// Adds an account
        /// </summary>
        /// <param name="credentials">Account credentials</param>
        /// <returns>Awaitable task</returns>
        Task AddAccountAsync(AlgoAccountCredentials credentials);

        /// <summary>
        /// Changes an account
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <param name="password">Password or null if not need to change</param>
        /// <param name="displayName">Display name or null if not need to change</param>
        /// <returns>Awaitable task</returns>
        Task ChangeAccountAsync(string accountId, string password, string displayName);

        /// <summary>
        /// Removes an account
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <returns>Awaitable task</returns>
        Task RemoveAccountAsync(string accountId);

        /// <summary>
        /// Tests connection
        /// </summary>
        /// <param name="credentials">Credentials</param>
        /// <returns>Awaitable task with connection error</returns>
        Task<AlgoAccountConnectionError> TestConnectionAsync(AlgoAccountCredentials credentials);

        /// <summary>
        /// Tests connection
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <returns>Awaitable task with connection error</returns>
        Task<AlgoAccountConnectionError> TestConnectionAsync(string accountId);

        /// <summary>
        /// Uploads an algo package
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="srcFilePath">File path</param>
        /// <param name="fileProgressListener">File progress listener</param>
        Task UploadPackageAsync(string fileName, string srcFilePath, IAlgoFileProgressListener fileProgressListener = null);

        /// <summary>
        /// Downloads an algo package
        /// </summary>
        /// <param name="packageId">Package ID</param>
        /// <param name="dstFilePath">Destination file path</param>
        /// <param name="fileProgressListener">File progress listener</param>
        Task DownloadPackageAsync(string packageId, string dstFilePath, IAlgoFileProgressListener fileProgressListener = null);

        /// <summary>
        /// Removes an algo package
        /// </summary>
        /// <param name="packageId">Package ID</param>
        Task RemovePackageAsync(string packageId);

        /// <summary>
        /// Gets bot folder info
        /// </summary>
        /// <param name="botId">Bot ID</param>
        /// <param name="folderId">Folder ID</param>
        Task<AlgoPluginFolderInfo> GetBotFolderInfoAsync(string botId, AlgoPluginFolderId folderId);

        /// <summary>
        /// Clears bot folder
        /// </summary>
        /// <param name="botId">Bot ID</param>
        /// <param name="folderId">Folder ID</param>
        Task ClearBotFolderAsync(string botId, AlgoPluginFolderId folderId);

        /// <summary>
        /// Deletes a bot file
        /// </summary>
        /// <param name="botId">Bot ID</param>
        /// <param name="folderId">Folder ID</param>
        /// <param name="fileName">File name</param>
        Task DeleteBotFileAsync(string botId, AlgoPluginFolderId folderId, string fileName);

        /// <summary>
        /// Downloads a bot file
        /// </summary>
        /// <param name="botId">Bot ID</param>
        /// <param name="folderId">Folder ID</param>
        /// <param name="fileName">File name</param>
        /// <param name="dstPath">Destination path</param>
        /// <param name="fileProgressListener">File progress listener</param>
        Task DownloadBotFileAsync(string botId, AlgoPluginFolderId folderId, string fileName, string dstPath, IAlgoFileProgressListener fileProgressListener = null);

        /// <summary>
        /// Uploads a bot file
        /// </summary>
        /// <param name="botId">Bot ID</param>
        /// <param name="folderId">Folder ID</param>
        /// <param name="fileName">File name</param>
        /// <param name="srcPath">Source path</param>
        /// <param name="fileProgressListener">File progress listener</param>
        Task UploadBotFileAsync(string botId, AlgoPluginFolderId folderId, string fileName, string srcPath, IAlgoFileProgressListener fileProgressListener = null);

        /// <summary>
        /// Starts a bot
        /// </summary>
        /// <param name="instanceId">Bot instance ID</param>
        Task StartBotAsync(string instanceId);

        /// <summary>
        /// Stops a bot
        /// </summary>
        /// <param name="instanceId">Bot instance ID</param>
        Task StopBotAsync(string instanceId);

        /// <summary>
        /// Removes a bot
        /// </summary>
        /// <param name="instanceId">Bot instance ID</param>
        /// <param name="cleanLog">Clean bot log</param>
        /// <param name="cleanAlgoData">Clean algo data</param>
        Task RemoveBotAsync(string instanceId, bool cleanLog = false, bool cleanAlgoData = false);

        /// <summary>
        /// Adds a bot
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <param name="config">Bot config</param>
        Task AddBotAsync(string accountId, AlgoPluginConfig config);

        /// <summary>
        /// Changes bot config
        /// </summary>
        /// <param name="instanceId">Bot instance ID</param>
        /// <param name="newConfig">New bot config</param>
        Task ChangeBotConfigAsync(string instanceId, AlgoPluginConfig newConfig);

        /// <summary>
        /// Gets setup metadata
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <returns>Awaitable task with setup metadata</returns>
        Task<AlgoSetupMetadata> GetSetupMetadataAsync(string accountId);
    }
}
