using System.Linq;
using System.Windows.Threading;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TradeHistory.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.TradeHistoryPage
{
    /// <summary>
    /// The trade history of a backtest, in the terminal's own history grid run in backtesting
    /// mode: the period, export and order commands stay off and no live trades come in.
    /// </summary>
    public class BacktesterTradeHistoryPageViewModel : ViewModelBase
    {
        public BacktesterTradeHistoryPageViewModel(IController controller)
        {
            GridViewModel = new TradeHistoryViewModel(controller, Dispatcher.CurrentDispatcher, Config.Instance.ToolBox.History, true);
        }

        public TradeHistoryViewModel GridViewModel { get; }

        /// <summary>
        /// The rows follow the emulated account's type; symbols come from the backtest's own trade
        /// server settings.
        /// </summary>
        public void Load(AlgoBacktesterResults results, AlgoBacktesterConfig config)
        {
            var symbols = config.TradeServer.Symbols;
            foreach (var transaction in results.TradeHistory.Where(t => t != null && t.Symbol == null && t.SymbolName != null))
            {
                if (symbols != null && symbols.TryGetValue(transaction.SymbolName, out var symbol))
                    transaction.Symbol = symbol;
            }

            GridViewModel.UpdateAccountInfo(new AccountInfo { AccountingType = config.Account.Type });
            GridViewModel.LoadTransactions(results.TradeHistory);
            GridViewModel.TradeHistoryControl?.GridRefreshData();
        }

        public void Clear() => GridViewModel.LoadTransactions(Enumerable.Empty<TradeTransaction>());

        protected override void OnDispose()
        {
            GridViewModel.Dispose();
            base.OnDispose();
        }
    }
}
