/*
 * Exposes the permission checks of an IAccessManager through the IAlgoAccessManager interface,
 * forwarding each query unchanged to the wrapped manager. The manager sits in a mutable field, so
 * Update can swap it after construction, and every later check asks whichever manager was set
 * last. Only the two bot-file checks that take an AlgoPluginFolderId change their argument: they
 * convert it with ToPluginFolderId before forwarding.
 */
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.DataModel.Components.AlgoServer.Infrastracture;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer.Adapters
{
    internal class AlgoAccessManagerAdapter : IAlgoAccessManager
    {
        /// <summary>
        /// Not readonly because Update replaces it, and the constructor goes through Update so both
        /// paths set it the same way.
        /// </summary>
        private IAccessManager _accessManager;

        /// <summary>
        /// A null manager is stored as is, and each check would then throw NullReferenceException
        /// when called.
        /// </summary>
        public AlgoAccessManagerAdapter(IAccessManager accessManager)
        {
            Update(accessManager);
        }

        /// <summary>
        /// Replacing the manager here changes the answer of every later check without recreating
        /// the adapter.
        /// </summary>
        public void Update(IAccessManager accessManager)
        {
            _accessManager = accessManager;
        }

        #region IAlgoAccessManager implementation

        public bool CanGetAccountMetadata()
        {
            return _accessManager.CanGetAccountMetadata();
        }

        public bool CanGetAlerts()
        {
            return _accessManager.CanGetAlerts();
        }

        public bool CanAddAccount()
        {
            return _accessManager.CanAddAccount();
        }

        public bool CanChangeAccount()
        {
            return _accessManager.CanChangeAccount();
        }

        public bool CanRemoveAccount()
        {
            return _accessManager.CanRemoveAccount();
        }

        public bool CanTestAccount()
        {
            return _accessManager.CanTestAccount();
        }

        public bool CanTestAccountCreds()
        {
            return _accessManager.CanTestAccountCreds();
        }

        public bool CanUploadPackage()
        {
            return _accessManager.CanUploadPackage();
        }

        public bool CanRemovePackage()
        {
            return _accessManager.CanRemovePackage();
        }

        public bool CanDownloadPackage()
        {
            return _accessManager.CanDownloadPackage();
        }

        public bool CanAddPlugin()
        {
            return _accessManager.CanAddPlugin();
        }

        public bool CanRemovePlugin()
        {
            return _accessManager.CanRemovePlugin();
        }

        public bool CanStartPlugin()
        {
            return _accessManager.CanStartPlugin();
        }

        public bool CanStopPlugin()
        {
            return _accessManager.CanStopPlugin();
        }

        public bool CanChangePluginConfig()
        {
            return _accessManager.CanChangePluginConfig();
        }

        public bool CanGetPluginStatus()
        {
            return _accessManager.CanGetPluginStatus();
        }

        public bool CanGetPluginLogs()
        {
            return _accessManager.CanGetPluginLogs();
        }

        /// <summary>
        /// The folder id is converted from the algo-side type to the server-side type by the
        /// ToPluginFolderId extension before the check.
        /// </summary>
        public bool CanGetBotFolderInfo(AlgoPluginFolderId folderId)
        {
            return _accessManager.CanGetBotFolderInfo(folderId.ToPluginFolderId());
        }

        public bool CanClearBotFolder()
        {
            return _accessManager.CanClearBotFolder();
        }

        public bool CanDeleteBotFile()
        {
            return _accessManager.CanDeleteBotFile();
        }

        /// <summary>
        /// Same conversion as CanGetBotFolderInfo, so both folder-scoped checks judge the same
        /// mapped folder.
        /// </summary>
        public bool CanDownloadBotFile(AlgoPluginFolderId folderId)
        {
            return _accessManager.CanDownloadBotFile(folderId.ToPluginFolderId());
        }

        public bool CanUploadBotFile()
        {
            return _accessManager.CanUploadBotFile();
        }
        #endregion IAlgoAccessManager implementation
    }
}
