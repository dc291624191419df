/*
 * Adds the skip-header-line flag to the shared series options for imports, copied once from the
 * terminal's import settings at construction.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal class ImportSeriesSettingsAdapter : BaseSeriesSettingsAdapter, ZalraVo.FeedStorage.Api.IImportSeriesSettings
    {
        public ImportSeriesSettingsAdapter(ImportFeedStorageSeriesSettings settings) : base(settings)
        {
            SkipHeaderLine = settings.SkipHeaderLine;
        }

        public bool SkipHeaderLine { get; }
    }
}
