/*
 * Gives the storage API the custom storage folder path, reading it from the wrapped terminal
 * settings object on each access.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal class CustomFeedStorageSettingsAdapter : ZalraVo.FeedStorage.Api.ICustomStorageSettings
    {
        private readonly CustomFeedStorageSettings _customStorageSettings;

        public CustomFeedStorageSettingsAdapter(CustomFeedStorageSettings customStorageSettings)
        {
            _customStorageSettings = customStorageSettings;
        }

        public string FolderPath => _customStorageSettings.FolderPath;
    }
}
