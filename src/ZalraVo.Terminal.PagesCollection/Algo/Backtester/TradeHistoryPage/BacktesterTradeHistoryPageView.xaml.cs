/*
 * Code-behind of the backtester trade history page; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.TradeHistoryPage
{
    public partial class BacktesterTradeHistoryPageView : UserControl
    {
        public BacktesterTradeHistoryPageView()
        {
            InitializeComponent();
        }
    }
}
