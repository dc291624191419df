/*
 * Implements ILocalContract by handing every call to the shared Model.Instance or to FileManager's
 * static target folders, so all ServiceCore instances act on the same state. Initialize is
 * InitializeAgent with a null application type and version.
 */
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdateAgent;

namespace ZalraVo.Update.UpdateAgent
{
    public class ServiceCore : ILocalContract
    {
        public void ShutdownAgent()
        {
            Model.Instance.Shutdown();
        }

        public void StartDownloading(string applicationType, string version)
        {
            Model.Instance.DownloadUpdate(applicationType, version);
        }

        public void UpdateApplication(string appProcess, int timeout, bool startAfterUpdate)
        {
            Model.Instance.UpdateApplication(appProcess, timeout, startAfterUpdate);
        }

        public AgentStatus GetStatus()
        {
            return Model.Instance.Status;
        }

        public void Initialize(string serviceAddress)
        {
            Model.Instance.InitializeUpdateClient(serviceAddress, null, null);
        }

        public void InitializeAgent(string serviceAddress, string applicationType, string version)
        {
            Model.Instance.InitializeUpdateClient(serviceAddress, applicationType, version);
        }

        public void SetUpdateFolder(string updateFolder)
        {
            // Both folder setters write static FileManager properties, so the value applies
            // process-wide and a later call replaces it.
            FileManager.TargetUpdateFolder = updateFolder;
        }

        public void SetAppFolder(string appFolder)
        {
            FileManager.TargetAppFolder = appFolder;
        }
    }
}
