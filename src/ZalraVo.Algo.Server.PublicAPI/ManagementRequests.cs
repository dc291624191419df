/*
 * Adds constructors to the management request messages so each one is filled from its identifiers
 * in a single call. The requests that upload or download a package or a plugin file also get
 * default transfer settings. Those defaults are a 512 KiB chunk starting at offset 0. AccountCreds
 * builds password credentials as a scheme name plus one keyed secret. Every constructor first
 * chains to the parameterless one, so the message's fields exist before they are set.
 */
namespace ZalraVo.Algo.Server.PublicAPI
{
    public sealed partial class FileTransferSettings
    {
        /// <summary>
        /// 512 * 1024 = 524288, the chunk size that every default transfer uses.
        /// </summary>
        public const int DefaultSize = 512 * 1024;

        /// <summary>
        /// A fresh instance on each read, so a request may change its own settings.
        /// </summary>
        public static FileTransferSettings Default => new FileTransferSettings(DefaultSize, 0);

        /// <summary>
        /// Chains to this() so the message is initialised before the two values are written.
        /// </summary>
        public FileTransferSettings(int chunkSize, int chunkOffset) : this()
        {
            ChunkSize = chunkSize;
            ChunkOffset = chunkOffset;
        }
    }

    public sealed partial class AccountCreds
    {
        /// <summary>
        /// The scheme name and the secret's key hold the same text, but they fill different fields:
        /// AuthScheme and the key in the Secret map.
        /// </summary>
        private const string PasswordScheme = "password";
        private const string PasswordKey = "password";

        /// <summary>
        /// Password credentials: the password is the one secret, under PasswordKey.
        /// </summary>
        public AccountCreds(string password) : this()
        {
            AuthScheme = PasswordScheme;
            // Add is used on a fresh instance, so the Secret map holds only this one entry
            // afterwards.
            Secret.Add(PasswordKey, password);
        }
    }

    public sealed partial class UploadPackageRequest
    {
        public UploadPackageRequest(string packageId, string fileName) : this()
        {
            PackageId = packageId;
            Filename = fileName;
            // Reading Default builds a new settings object, so changing this request's chunk size
            // leaves other requests unchanged.
            TransferSettings = FileTransferSettings.Default;
        }
    }

    public sealed partial class DownloadPackageRequest
    {
        public DownloadPackageRequest(string packageId) : this()
        {
            PackageId = packageId;
            TransferSettings = FileTransferSettings.Default;
        }
    }

    public sealed partial class RemovePackageRequest
    {
        /// <summary>
        /// Removing a package takes only its id and carries no transfer settings.
        /// </summary>
        public RemovePackageRequest(string packageId) : this()
        {
            PackageId = packageId;
        }
    }

    public sealed partial class AddPluginRequest
    {
        public AddPluginRequest(string accountId, PluginConfig config) : this()
        {
            AccountId = accountId;
            Config = config;
        }
    }

    public sealed partial class RemovePluginRequest
    {
        /// <summary>
        /// The two flags are passed as given. They choose whether the plugin's log and its algo
        /// data are cleared along with it.
        /// </summary>
        public RemovePluginRequest(string pluginId, bool cleanLog, bool cleanAlgoData) : this()
        {
            PluginId = pluginId;
            CleanLog = cleanLog;
            CleanAlgoData = cleanAlgoData;
        }
    }

    public sealed partial class StartPluginRequest
    {
        public StartPluginRequest(string pluginId) : this()
        {
            PluginId = pluginId;
        }
    }

    public sealed partial class StopPluginRequest
    {
        public StopPluginRequest(string pluginId) : this()
        {
            PluginId = pluginId;
        }
    }

    public sealed partial class ChangePluginConfigRequest
    {
        public ChangePluginConfigRequest(string pluginId, PluginConfig newConfig) : this()
        {
            PluginId = pluginId;
            NewConfig = newConfig;
        }
    }

    public sealed partial class PluginFolderInfoRequest
    {
        /// <summary>
        /// The folder id picks which of the plugin's folders is described. The clear and delete
        /// requests below address a folder the same way.
        /// </summary>
        public PluginFolderInfoRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId) : this()
        {
            PluginId = pluginId;
            FolderId = folderId;
        }
    }

    public sealed partial class ClearPluginFolderRequest
    {
        public ClearPluginFolderRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId) : this()
        {
            PluginId = pluginId;
            FolderId = folderId;
        }
    }

    public sealed partial class DeletePluginFileRequest
    {
        /// <summary>
        /// Deleting a file names it within the folder but carries no transfer settings.
        /// </summary>
        public DeletePluginFileRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId, string fileName) : this()
        {
            PluginId = pluginId;
            FolderId = folderId;
            FileName = fileName;
        }
    }

    public sealed partial class DownloadPluginFileRequest
    {
        public DownloadPluginFileRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId, string fileName) : this()
        {
            PluginId = pluginId;
            FolderId = folderId;
            FileName = fileName;
            // Download and upload of a plugin file start from the default chunk settings, as the
            // package transfers do.
            TransferSettings = FileTransferSettings.Default;
        }
    }

    public sealed partial class UploadPluginFileRequest
    {
        public UploadPluginFileRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId, string fileName) : this()
        {
            PluginId = pluginId;
            FolderId = folderId;
            FileName = fileName;
            TransferSettings = FileTransferSettings.Default;
        }
    }
}
