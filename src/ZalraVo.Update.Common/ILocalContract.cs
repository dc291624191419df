#nullable disable

using System.Runtime.Serialization;

namespace ZalraVo.Update.Common
{

    /// <summary>
    /// Data-contract attributes do not affect the pipe transport, which uses Newtonsoft JSON with
    /// no enum converter. The value is therefore sent as its number, and reordering members changes
    /// what the other side reads.
    /// </summary>
    [DataContract]
    public enum AgentStatus
    {
        [EnumMember]
        Initialized,         // Ready to receive a command
        [EnumMember]
        NotInitialized,      // Agent cannot update anything
        [EnumMember]
        Downloading,         // Agent is currently downloading an update
        [EnumMember]
        DownloadCompleted,   // Agent completed a download; ready to receive an Update command
        [EnumMember]
        DownloadFailed,      // Agent failed to download an update; ready to receive a new Download or arbitrarily update command
        [EnumMember]
        Updating,            // Agent is currently updating
        [EnumMember]
        UpdateCompleted,     // Agent updated application and then finished; ready to receive a new Download or arbitrarily update command
        [EnumMember]
        UpdateFailed,        // Agent failed to update an application; ready to receive a new Download or arbitrarily update command
        [EnumMember]
        UpdateCanceled,      // Agent's update of an application was canceled; ready to receive a new Download or arbitrarily update command
        [EnumMember]
        Shutdown             // After sending this command, the agent will be shutting down
    }

#nullable disable

    /// <summary>
    /// Commands the agent exposes to the updater. The pipe host looks methods up by name alone, so
    /// overloads here would resolve to whichever is found first.
    /// </summary>
    public interface ILocalContract
    {
        void ShutdownAgent();
        void StartDownloading(string applicationType, string version);
        void UpdateApplication(string appProcess, int timeout, bool startAfterUpdate);
        AgentStatus GetStatus();
        void Initialize(string serviceAddress);
        void InitializeAgent(string serviceAddress, string applicationType, string version);
        void SetUpdateFolder(string updateFolder);
        void SetAppFolder(string appFolder);
    }
}
