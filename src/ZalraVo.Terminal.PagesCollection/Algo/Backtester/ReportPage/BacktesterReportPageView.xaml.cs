/*
 * Code-behind for a WPF user control; its constructor does nothing but load the XAML layout.
 */
using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.ReportPage
{
    public partial class BacktesterReportPageView : UserControl
    {
        public BacktesterReportPageView()
        {
            // Without this call, the controls declared in the paired XAML are never created.
            InitializeComponent();
        }
    }
}
