
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Groups the login, server and folder settings for an online feed storage.
    /// </summary>
    public class OnlineFeedStorageSettings
    {
        public string Login { get; set; }
        public string Server { get; set; }
        public string FolderPath { get; set; }
        public FeedStorageFolderOptions Options { get; set; }
    }


    /// <summary>
    /// Settings for a custom feed storage hold only a folder path.
    /// </summary>
    public class CustomFeedStorageSettings
    {
        public string FolderPath { get; set; }
    }
}
