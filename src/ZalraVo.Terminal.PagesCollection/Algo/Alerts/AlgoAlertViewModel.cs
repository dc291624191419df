/*
 * Wraps one algo alert update for the alerts grid and converts its UTC time into the configured
 * trade time kind once.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.Algo.Alerts
{
    public class AlgoAlertViewModel : ViewModelBase<AlgoAlertUpdate>
    {
        public AlgoAlertViewModel(AlgoAlertUpdate model)
            : base(model)
        {
            // The conversion runs only here, so a later change of the trade time kind leaves
            // existing rows as they were. A null TimeUtc gives a null Time and TimeStr.
            Time = Model.TimeUtc?.UtcToTimeKind(Config.Instance.Trading.TradeTimeKind);
            TimeStr = Time?.ToString(TimeCommon.DateTimeWithMs2OutputFormat);
        }

        public string SourceName => Model.GetSourceString();

        public string InstanceId => Model.InstanceId;

        public DateTime? Time { get; }

        public string TimeStr { get; }

        public string Message => Model.Message;

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(SourceName));
        }
    }
}
