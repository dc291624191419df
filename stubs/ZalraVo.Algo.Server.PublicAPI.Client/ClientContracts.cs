// Stand-in for the AlgoServer public API client library of ZalraVo, which is not part of this commit: what the client offers, what it needs from its owner and the settings of a session.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalraVo.Algo.Server.PublicAPI
{
    public enum ClientStates
    {
        Offline,
        Connecting,
        Online,
        Disconnecting,
    }

    public interface IClientSessionSettings
    {
        string ServerAddress { get; }
        int ServerPort { get; }
        string Login { get; }
        string Password { get; }
        string LogDirectory { get; }
        bool LogMessages { get; }
    }

    public interface IFileProgressListener
    {
        void Init(long initialProgress);
        void IncrementProgress(long progressValue);
    }

    /// <summary>
    /// What the session's access level lets the client do.
    /// </summary>
    public interface IAccessManager
    {
        bool CanGetAccountMetadata();
        bool CanGetAlerts();
        bool CanAddAccount();
        bool CanChangeAccount();
        bool CanRemoveAccount();
        bool CanTestAccount();
        bool CanTestAccountCreds();
        bool CanUploadPackage();
        bool CanRemovePackage();
        bool CanDownloadPackage();
        bool CanAddPlugin();
        bool CanRemovePlugin();
        bool CanStartPlugin();
        bool CanStopPlugin();
        bool CanChangePluginConfig();
        bool CanGetPluginStatus();
        bool CanGetPluginLogs();
        bool CanGetBotFolderInfo(PluginFolderInfo.Types.PluginFolderId folderId);
        bool CanClearBotFolder();
        bool CanDeleteBotFile();
        bool CanDownloadBotFile(PluginFolderInfo.Types.PluginFolderId folderId);
        bool CanUploadBotFile();
    }

    /// <summary>
    /// The owner of a client: it gets the server's snapshots and updates, and the second factor of
    /// a login when the server asks for one. Calls come from the client's threads.
    /// </summary>
    public interface IAlgoServerEventHandler
    {
        void AccessLevelChanged();
        Task<string> Get2FACode();
        void InitAccountModelList(List<AccountModelInfo> accounts);
        void InitPluginModelList(List<PluginModelInfo> bots);
        void InitPackageList(List<PackageInfo> packages);
        void SetApiMetadata(ApiMetadataInfo apiMetadata);
        void SetMappingsInfo(MappingCollectionInfo mappings);
        void SetSetupContext(SetupContextInfo setupContext);
        void OnAccountModelUpdate(AccountModelUpdate update);
        void OnAccountStateUpdate(AccountStateUpdate update);
        void OnPluginModelUpdate(PluginModelUpdate update);
        void OnPluginStateUpdate(PluginStateUpdate update);
        void OnPluginStatusUpdate(PluginStatusUpdate update);
        void OnPluginLogUpdate(PluginLogUpdate update);
        void OnAlertListUpdate(AlertListUpdate update);
        void OnPackageUpdate(PackageUpdate update);
        void OnPackageStateUpdate(PackageStateUpdate update);
    }

    public interface IAlgoServerClient
    {
        IAccessManager AccessManager { get; }
        string LastError { get; }
        /// <summary>
        /// The last connect failed on the second factor only.
        /// </summary>
        bool Only2FAFailed { get; }
        event Action<ClientStates> ClientStateChanged;

        void Connect(IClientSessionSettings settings);
        void Disconnect();

        Task AddAccount(AddAccountRequest request);
        Task ChangeAccount(ChangeAccountRequest request);
        Task RemoveAccount(RemoveAccountRequest request);
        Task<ConnectionErrorInfo> TestAccount(TestAccountRequest request);
        Task<ConnectionErrorInfo> TestAccountCreds(TestAccountCredsRequest request);
        Task<AccountMetadataInfo> GetAccountMetadata(AccountMetadataRequest request);

        Task UploadPackage(UploadPackageRequest request, string srcPath, IFileProgressListener progressListener);
        Task DownloadPackage(DownloadPackageRequest request, string dstPath, IFileProgressListener progressListener);
        Task RemovePackage(RemovePackageRequest request);

        Task AddPlugin(AddPluginRequest request);
        Task RemovePlugin(RemovePluginRequest request);
        Task StartPlugin(StartPluginRequest request);
        Task StopPlugin(StopPluginRequest request);
        Task ChangePluginConfig(ChangePluginConfigRequest request);

        Task<PluginFolderInfo> GetPluginFolderInfo(PluginFolderInfoRequest request);
        Task ClearPluginFolder(ClearPluginFolderRequest request);
        Task DeletePluginFile(DeletePluginFileRequest request);
        Task DownloadPluginFile(DownloadPluginFileRequest request, string dstPath, IFileProgressListener progressListener);
        Task UploadPluginFile(UploadPluginFileRequest request, string srcPath, IFileProgressListener progressListener);

        Task SubscribeToPluginStatus(PluginStatusSubscribeRequest request);
        Task SubscribeToPluginLogs(PluginLogsSubscribeRequest request);
        Task UnsubscribeToPluginStatus(PluginStatusUnsubscribeRequest request);
        Task UnsubscribeToPluginLogs(PluginLogsUnsubscribeRequest request);
    }
}
