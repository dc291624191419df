using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.ChartPage
{
    /// <summary>
    /// The chart control is handed to the page's view model by the dialog, which also disposes it.
    /// </summary>
    public partial class BacktesterChartPageView : UserControl
    {
        public BacktesterChartPageView()
        {
            InitializeComponent();
        }
    }
}
