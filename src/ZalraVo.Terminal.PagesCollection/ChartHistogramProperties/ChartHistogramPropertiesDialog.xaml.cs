/*
 * Opens the histogram settings in a window bound to a view model built from the given histogram
 * and symbol. After the window closes, the caller reads the edited settings back through
 * HistogramProps.
 */
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.ChartHistogramProperties
{
    /// <summary>
    /// Interaction logic for ChartHistogramPropertiesDialog.xaml
    /// </summary>
    public partial class ChartHistogramPropertiesDialog : Window
    {
        private readonly ChartHistogramPropertiesViewModel _vieMdl;

        public ChartHistogram HistogramProps => _vieMdl?.HistogramProps;

        public ChartHistogramPropertiesDialog(ChartHistogram ch, Symbol symbol)
        {
            // The view model is built before InitializeComponent and then assigned as DataContext,
            // so the XAML bindings resolve against it.
            _vieMdl = new ChartHistogramPropertiesViewModel(ch, symbol);
            InitializeComponent();
            DataContext = _vieMdl;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // For a window opened with ShowDialog, this makes ShowDialog return true and closes
            // the window. Setting it on a non-modal window throws.
            DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult stays unset here, so ShowDialog returns false.
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
