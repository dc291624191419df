/*
 * Copies the file-series options shared by exports and imports (file type, path, separator and
 * time format) out of terminal settings into the storage API's form, once, at construction.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.FeedStorage.Extensions;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal abstract class BaseSeriesSettingsAdapter : ZalraVo.FeedStorage.Api.IBaseFileSeriesSettings
    {
        public BaseSeriesSettingsAdapter(FeedStorageSeriesSettings settings)
        {
            // The file type goes through Converter.ToAlgo, so any value other than Csv or Txt
            // becomes Csv.
            FileType = settings.FileType.ToAlgo();
            FilePath = settings.FilePath;
            Separator = settings.Separator;
            TimeFormat = settings.TimeFormat;
        }

        public ZalraVo.FeedStorage.Api.SeriesFileExtensionsOptions FileType { get; }
        public string FilePath { get; }
        public char Separator { get; }
        public string TimeFormat { get; }
    }
}
