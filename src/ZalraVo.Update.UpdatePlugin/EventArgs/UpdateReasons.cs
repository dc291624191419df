/*
 * Lists update outcome codes; UnknownError comes first, so it is the default value.
 */
namespace ZalraVo.Update.UpdatePlugin.EventArgs
{
    public enum UpdateReasons
    {
        UnknownError,

        DownloadSuccess,
        DownloadFailed,
        InstallSuccess,
        InstallFailed,

        AgentNotStarted
    }
}
