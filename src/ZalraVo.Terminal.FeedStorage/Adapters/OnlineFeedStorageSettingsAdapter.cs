/*
 * Gives the storage API the terminal's online storage settings; login, server and folder path are
 * read from the wrapped object on each access.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.FeedStorage.Extensions;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal class OnlineFeedStorageSettingsAdapter : ZalraVo.FeedStorage.Api.IOnlineStorageSettings
    {
        private readonly OnlineFeedStorageSettings _onlineStorageSettings;

        public OnlineFeedStorageSettingsAdapter(OnlineFeedStorageSettings onlineStorageSettings)
        {
            _onlineStorageSettings = onlineStorageSettings;
        }

        public string Login => _onlineStorageSettings.Login;
        public string Server => _onlineStorageSettings.Server;
        public string FolderPath => _onlineStorageSettings.FolderPath;
        /// <summary>
        /// Converted on each read; an unrecognized folder option maps to YearMonth.
        /// </summary>
        public ZalraVo.FeedStorage.Api.StorageFolderOptions Options => _onlineStorageSettings.Options.ToAlgo();
    }
}
