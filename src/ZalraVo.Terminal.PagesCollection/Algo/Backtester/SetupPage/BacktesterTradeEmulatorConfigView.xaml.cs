/*
 * A dialog that edits a clone of the given emulator settings, bound as its DataContext. OK
 * publishes the clone through Config only when it is valid, so Config stays null if the window
 * closes any other way.
 */
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    /// <summary>
    /// Edits a copy of the trade emulation settings; Config is set only by OK.
    /// </summary>
    public partial class BacktesterTradeEmulatorConfigView : Window
    {
        private readonly BacktesterAdvancedCoreConfig _editedConfig;

        public BacktesterTradeEmulatorConfigView(IController controller, BacktesterAdvancedCoreConfig config)
        {
            InitializeComponent();
            _editedConfig = config.Clone();
            Title = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrBacktesterTradeEmulationSettings", null), string.Empty);
            DataContext = _editedConfig;
        }

        public BacktesterAdvancedCoreConfig Config { get; private set; }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Invalid settings keep the dialog open and leave Config unset.
            if (!_editedConfig.IsValid)
                return;

            Config = _editedConfig;
            Close();
        }
    }
}
