using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// Bound to the dialog's view model: the fields to its SetupPage, the run buttons to itself.
    /// </summary>
    public partial class BacktesterSetupPageView : UserControl
    {
        public BacktesterSetupPageView()
        {
            InitializeComponent();
        }
    }
}
