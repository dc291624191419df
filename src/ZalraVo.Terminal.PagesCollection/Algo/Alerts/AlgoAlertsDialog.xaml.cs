/*
 * Hosts the alerts window bound to the view model passed in; the closing handler does nothing, so
 * closing is never cancelled here.
 */
using System.ComponentModel;
using System.Windows;

namespace ZalraVo.Terminal.PagesCollection.Algo.Alerts
{
    /// <summary>
    /// Interaction logic for AlgoAlertsDialog.xaml
    /// </summary>
    public partial class AlgoAlertsDialog
    {
        private readonly AlgoAlertsViewModel _viewModel;

        public AlgoAlertsDialog(AlgoAlertsViewModel viewModel)
        {
            InitializeComponent();
            
            _viewModel = viewModel;
            DataContext = _viewModel;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }
    }
}
