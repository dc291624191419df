/*
 * Wraps an algo log record for display. It converts the record's UTC timestamp once, at
 * construction, into the configured trade time kind and a formatted string.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public class AlgoLogRecordInfoViewModel : ViewModelBase<AlgoLogRecordInfo>
    {
        public AlgoLogRecordInfoViewModel(AlgoLogRecordInfo model) : base(model)
        {
            // Time and TimeStr are get-only and set only here, so they never change afterwards; a
            // null TimeUtc leaves both null.
            Time = Model.TimeUtc?.UtcToTimeKind(Config.Instance.Trading.TradeTimeKind);
            TimeStr = Time?.ToString(TimeCommon.DateTimeWithMs2OutputFormat);
        }

        public DateTime? Time { get; }
        public string TimeStr { get; }
        public AlgoLogSeverity Severity => Model.Severity;
        public string Message => Model.Message;
    }
}
