using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// Edits a copy of the account settings. Config is set only by OK, so a window closed any
    /// other way hands nothing back.
    /// </summary>
    public partial class BacktesterAccountConfigView : Window
    {
        private readonly BacktesterAccountConfig _editedConfig;

        public BacktesterAccountConfigView(IController controller, BacktesterAccountConfig config)
        {
            InitializeComponent();
            _editedConfig = config.Clone();
            Title = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBacktesterAccountSettings", null), _editedConfig.BalanceCurrency);
            currencyComboBox.ItemsSource = controller.GetMarketWatchCurrenciesCollection()?.Keys.OrderBy(c => c).ToList();
            DataContext = _editedConfig;
        }

        public BacktesterAccountConfig Config { get; private set; }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!_editedConfig.IsValid)
                return;

            Config = _editedConfig;
            Close();
        }
    }
}
