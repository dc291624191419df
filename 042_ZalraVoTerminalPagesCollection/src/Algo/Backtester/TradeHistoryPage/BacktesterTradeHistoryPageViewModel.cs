using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.TradeHistoryPage
{
    public class BacktesterTradeHistoryPageViewModel : ViewModelBase
    {
        public BacktesterTradeHistoryPageViewModel(IController controller)
        {
            GridViewModel = new BacktesterTradeHistoryGridViewModel(controller);
        }

        public BacktesterTradeHistoryGridViewModel GridViewModel { get; }

        public void Load(AlgoBacktesterResults results, AlgoBacktesterConfig config)
        {
            GridViewModel.Load(results.TradeHistory, config.Account.Type, config.TradeServer.Symbols);
        }

        public void Clear() => GridViewModel.Clear();

        protected override void OnDispose()
        {
            GridViewModel.Dispose();
            base.OnDispose();
        }
    }
}
