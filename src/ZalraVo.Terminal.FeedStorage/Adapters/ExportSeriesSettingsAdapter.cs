/*
 * Adds the export time range to the shared series options, converting From and To from the
 * configured trade time kind to UTC once, at construction.
 */
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal class ExportSeriesSettingsAdapter : BaseSeriesSettingsAdapter, ZalraVo.FeedStorage.Api.IExportSeriesSettings
    {
        public ExportSeriesSettingsAdapter(ExportFeedStorageSeriesSettings settings) : base(settings)
        {
            // The trade time kind is read when the adapter is built, so a later config change does
            // not affect an existing adapter.
            var ttk = Config.Instance.Trading.TradeTimeKind;
            From = TimeCommon.TimeKindToUtc(settings.From, ttk);
            To = TimeCommon.TimeKindToUtc(settings.To, ttk);
        }

        public System.DateTime From { get; }
        public System.DateTime To { get; }
    }
}
