// Stand-in for the AlgoServer public API client library of ZalraVo, which is not part of this commit: the rights of each access level a login gets (viewers read, dealers run bots and accounts, admins also manage packages).
using AccessLevel = ZalraVo.Algo.Server.PublicAPI.ClientClaims.Types.AccessLevel;
using FolderId = ZalraVo.Algo.Server.PublicAPI.PluginFolderInfo.Types.PluginFolderId;

namespace ZalraVo.Algo.Server.PublicAPI
{
    internal sealed class AccessManager : IAccessManager
    {
        private readonly AccessLevel _level;

        public AccessManager(AccessLevel level)
        {
            _level = level;
        }

        private bool IsViewer => _level >= AccessLevel.Viewer;
        private bool IsDealer => _level >= AccessLevel.Dealer;
        private bool IsAdmin => _level >= AccessLevel.Admin;

        public bool CanGetAccountMetadata() => IsViewer;
        public bool CanGetAlerts() => IsViewer;
        public bool CanAddAccount() => IsDealer;
        public bool CanChangeAccount() => IsDealer;
        public bool CanRemoveAccount() => IsDealer;
        public bool CanTestAccount() => IsDealer;
        public bool CanTestAccountCreds() => IsDealer;
        public bool CanUploadPackage() => IsAdmin;
        public bool CanRemovePackage() => IsAdmin;
        public bool CanDownloadPackage() => IsAdmin;
        public bool CanAddPlugin() => IsDealer;
        public bool CanRemovePlugin() => IsDealer;
        public bool CanStartPlugin() => IsDealer;
        public bool CanStopPlugin() => IsDealer;
        public bool CanChangePluginConfig() => IsDealer;
        public bool CanGetPluginStatus() => IsViewer;
        public bool CanGetPluginLogs() => IsViewer;
        /// <summary>
        /// Viewers see the bots' logs; the bots' own data takes a dealer.
        /// </summary>
        public bool CanGetBotFolderInfo(FolderId folderId) => folderId == FolderId.BotLogs ? IsViewer : IsDealer;
        public bool CanClearBotFolder() => IsDealer;
        public bool CanDeleteBotFile() => IsDealer;
        public bool CanDownloadBotFile(FolderId folderId) => folderId == FolderId.BotLogs ? IsViewer : IsDealer;
        public bool CanUploadBotFile() => IsDealer;
    }
}
