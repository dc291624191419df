/*
 * Code-behind of the backtester's journal page view; it only loads the page's markup.
 */
using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.JournalPage
{
    public partial class BacktesterJournalPageView : UserControl
    {
        public BacktesterJournalPageView()
        {
            InitializeComponent();
        }
    }
}
