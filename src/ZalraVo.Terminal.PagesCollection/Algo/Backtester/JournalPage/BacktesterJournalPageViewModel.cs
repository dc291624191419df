using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Common;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.JournalPage
{
    /// <summary>
    /// The journal the tested plugin wrote during the backtest, in the order written.
    /// </summary>
    public class BacktesterJournalPageViewModel : ViewModelBase
    {
        public ObservableCollection<AlgoLogRecordInfoViewModel> Records { get; } = new ObservableCollection<AlgoLogRecordInfoViewModel>();

        public bool HasRecords => Records.Count > 0;

        public void Load(IEnumerable<AlgoPluginLogRecordInfo> journal)
        {
            Clear();
            foreach (var record in journal ?? Enumerable.Empty<AlgoPluginLogRecordInfo>())
            {
                // Details are kept in the message, as the journal grid has no column of its own
                // for them.
                var message = string.IsNullOrEmpty(record.Details) ? record.Message : record.Message + " " + record.Details;
                Records.Add(new AlgoLogRecordInfoViewModel(new AlgoLogRecordInfo { TimeUtc = record.TimeUtc, Severity = record.Severity, Message = message }));
            }
            RaisePropertyChanged(nameof(HasRecords));
        }

        public void Clear()
        {
            Records.Clear();
            RaisePropertyChanged(nameof(HasRecords));
        }
    }
}
