/*
 * Contract of yes/no permission checks for the current login on an algo server, with one method
 * per operation on accounts, alerts, packages, plugins and bot folders.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// What the current login may do on an algo server.
    /// </summary>
    public interface IAlgoAccessManager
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
        /// <summary>
        /// Folder info and file download are checked per folder, while clearing, deleting and
        /// uploading take no folder.
        /// </summary>
        bool CanGetBotFolderInfo(AlgoPluginFolderId folderId);
        bool CanClearBotFolder();
        bool CanDeleteBotFile();
        bool CanDownloadBotFile(AlgoPluginFolderId folderId);
        bool CanUploadBotFile();
    }
}
