/*
 * Hosts the backtester. It builds a BacktesterViewModel around the chart control from the XAML,
 * binds it as the data context, and answers the view model's requests: notification boxes, Windows
 * Forms pickers for config and result archives, and three child settings windows. Each child
 * window is held in a field while open, so a repeated request re-activates it instead of stacking
 * copies. Its Closed handler clears the field and, for the account and trade emulation windows,
 * hands any resulting config back to the setup page. Window_Closing undoes every subscription and
 * callback set in the constructor, then disposes the view model and the chart control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using Task = System.Threading.Tasks.Task;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester
{
    public partial class BacktesterDialog : Window
    {
        /// <summary>
        /// Passed on to the account and trade emulation config windows when they are created.
        /// </summary>
        private readonly IController _controller;
        private readonly BacktesterViewModel _viewModel;
        /// <summary>
        /// Non-null only while a child window of each kind is open; each field is reset to null by
        /// that window's Closed handler.
        /// </summary>
        private BacktesterPluginSetupView _pluginSetupDialog;
        private BacktesterAccountConfigView _accountConfigDialog;
        private BacktesterTradeEmulatorConfigView _tradeEmulatorConfigDialog;

        public BacktesterDialog(IController controller, IAlgoPackageStorage packageStorage, AlgoMappingCollectionInfo mappings)
        {
            InitializeComponent();
            _controller = controller;
            // The chart control comes from the XAML tree, so InitializeComponent must run before
            // this line or backtesterChartPageView would still be null.
            _viewModel = new BacktesterViewModel(controller, packageStorage, mappings, backtesterChartPageView.backtesterNevronChartControl);
            _viewModel.NotificationEvent += ViewModelOnNotificationEvent;
            _viewModel.CloseEvent += ViewModelOnCloseEvent;
            // These are plain delegates rather than events because the view model needs a return
            // value: the chosen path, or null when the user cancels.
            _viewModel.OpenConfigCallBack = OpenConfig;
            _viewModel.SaveConfigCallBack = SaveConfig;
            _viewModel.OpenResultsCallBack = OpenResults;
            _viewModel.SetupPage.OpenPluginSetupDialogEvent += SetupPageOnOpenPluginSetupDialogEvent;
            _viewModel.SetupPage.ClosePluginSetupDialogEvent += SetupPageOnClosePluginSetupDialogEvent;
            _viewModel.SetupPage.OpenAccountSettingsEvent += SetupPageOnOpenAccountSettingsEvent;
            _viewModel.SetupPage.OpenTradeEmulationSettingsEvent += SetupPageOnOpenTradeEmulationSettingsEvent;
            // The grid view model drives the trade history control created by the XAML page
            // directly.
            _viewModel.TradeHistoryPage.GridViewModel.TradeHistoryControl = backtesterTradeHistoryPageView.tradeHistoryControl;
            DataContext = _viewModel;
        }

        private void ViewModelOnNotificationEvent(string message, string title)
        {
            // Shown modelessly with Show, so the backtester stays usable while the message is
            // open.
            var dialog = new OkDialog(message, title, System.Drawing.SystemIcons.Information)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.Show();
        }

        private void ViewModelOnCloseEvent() => Close();

        /// <summary>
        /// Returns the picked config archive path, or null on cancel; the file must already exist,
        /// and defaultFileName, when given, pre-fills the name box.
        /// </summary>
        private string OpenConfig(string defaultFileName = null)
        {
            var openFile = new OpenFileDialog
            {
                InitialDirectory = Config.BacktestResultsDirectory,
                FileName = defaultFileName,
                Title = LocalizeDictionary.GetLocalizedString("Strings", "loadConfig", null),
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = LocalizeDictionary.GetLocalizedString("Strings", "zipFilter", null),
                FilterIndex = 0,
                RestoreDirectory = false
            };

            return openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK ? openFile.FileName : null;
        }

        /// <summary>
        /// No CheckFileExists here, so a new file name can be chosen; the caller receives the path
        /// or null on cancel.
        /// </summary>
        private string SaveConfig(string defaultFileName = null)
        {
            var saveFile = new SaveFileDialog
            {
                InitialDirectory = Config.BacktestResultsDirectory,
                FileName = defaultFileName,
                Title = LocalizeDictionary.GetLocalizedString("Strings", "saveConfig", null),
                Filter = LocalizeDictionary.GetLocalizedString("Strings", "zipFilter", null),
                FilterIndex = 0
            };

            return saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK ? saveFile.FileName : null;
        }

        /// <summary>
        /// Uses the same archive filter as the config pickers and returns an existing results file
        /// path, or null on cancel.
        /// </summary>
        private string OpenResults(string defaultFileName = null)
        {
            var openFolder = new OpenFileDialog
            {
                InitialDirectory = Config.BacktestResultsDirectory,
                FileName = defaultFileName,
                Title = LocalizeDictionary.GetLocalizedString("Strings", "loadResults", null),
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = LocalizeDictionary.GetLocalizedString("Strings", "zipFilter", null),
                FilterIndex = 0,
                RestoreDirectory = false
            };

            return openFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK ? openFolder.FileName : null;
        }

        /// <summary>
        /// Detaches itself and clears the field so the next open request builds a fresh window
        /// instead of activating a closed one.
        /// </summary>
        private void BacktesterPluginSetupDialogOnClosed(object sender, EventArgs e)
        {
            if (_pluginSetupDialog != null)
            {
                _pluginSetupDialog.Closed -= BacktesterPluginSetupDialogOnClosed;
                _pluginSetupDialog = null;
            }
        }

        private void SetupPageOnOpenPluginSetupDialogEvent(BacktesterPluginSetupViewModel viewModel)
        {
            // The same view model only brings the open window forward; a different one closes the
            // current window so at most one plugin setup window exists at a time.
            if (_pluginSetupDialog != null && _pluginSetupDialog.ViewModel == viewModel)
            {
                _pluginSetupDialog.Activate();
                return;
            }

            _pluginSetupDialog?.Close();

            _pluginSetupDialog = new BacktesterPluginSetupView(viewModel)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            _pluginSetupDialog.Closed += BacktesterPluginSetupDialogOnClosed;
            _pluginSetupDialog.Show();
        }

        private void SetupPageOnClosePluginSetupDialogEvent()
        {
            _pluginSetupDialog?.Close();
        }

        private void BacktesterAccountConfigViewOnClosed(object sender, EventArgs e)
        {
            if (_accountConfigDialog != null)
            {
                // Config is read before the field is cleared; a null Config leaves the setup
                // page's account settings unchanged.
                var config = _accountConfigDialog.Config;
                _accountConfigDialog.Closed -= BacktesterAccountConfigViewOnClosed;
                _accountConfigDialog = null;
                
                if (config != null)
                {
                    _viewModel.SetupPage.UpdateAccountConfig(config);
                }
            }
        }

        private void SetupPageOnOpenAccountSettingsEvent(BacktesterAccountConfig config)
        {
            // An already open account window is reused even if a different config is passed; the
            // new config is ignored until that window closes.
            if (_accountConfigDialog != null)
            {
                _accountConfigDialog.Activate();
                return;
            }

            _accountConfigDialog = new BacktesterAccountConfigView(_controller, config)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            _accountConfigDialog.Closed += BacktesterAccountConfigViewOnClosed;
            _accountConfigDialog.Show();
        }

        private void BacktesterTradeEmulatorConfigViewOnClosed(object sender, EventArgs e)
        {
            if (_tradeEmulatorConfigDialog != null)
            {
                // Same pattern as the account window: capture Config, detach, clear, then push a
                // non-null result to the setup page.
                var config = _tradeEmulatorConfigDialog.Config;
                _tradeEmulatorConfigDialog.Closed -= BacktesterTradeEmulatorConfigViewOnClosed;
                _tradeEmulatorConfigDialog = null;

                if (config != null)
                {
                    _viewModel.SetupPage.UpdateAdvancedConfig(config);
                }
            }
        }

        private void SetupPageOnOpenTradeEmulationSettingsEvent(BacktesterAdvancedCoreConfig config)
        {
            // As with the account window, a second request only re-activates the open one and
            // ignores the passed config.
            if (_tradeEmulatorConfigDialog != null)
            {
                _tradeEmulatorConfigDialog.Activate();
                return;
            }

            _tradeEmulatorConfigDialog = new BacktesterTradeEmulatorConfigView(_controller, config)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            _tradeEmulatorConfigDialog.Closed += BacktesterTradeEmulatorConfigViewOnClosed;
            _tradeEmulatorConfigDialog.Show();
        }

        /// <summary>
        /// Reverses each subscription and callback from the constructor so the view model holds no
        /// references back to this window; the close is never cancelled here.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _viewModel.NotificationEvent -= ViewModelOnNotificationEvent;
            _viewModel.CloseEvent -= ViewModelOnCloseEvent;
            _viewModel.OpenConfigCallBack = null;
            _viewModel.SaveConfigCallBack = null;
            _viewModel.OpenResultsCallBack = null;
            _viewModel.SetupPage.OpenPluginSetupDialogEvent -= SetupPageOnOpenPluginSetupDialogEvent;
            _viewModel.SetupPage.ClosePluginSetupDialogEvent -= SetupPageOnClosePluginSetupDialogEvent;
            _viewModel.SetupPage.OpenAccountSettingsEvent -= SetupPageOnOpenAccountSettingsEvent;
            _viewModel.SetupPage.OpenTradeEmulationSettingsEvent -= SetupPageOnOpenTradeEmulationSettingsEvent;
            _viewModel.Dispose();
            // The chart control is disposed after the view model, which was built around it.
            backtesterChartPageView.backtesterNevronChartControl.Dispose();
        }

        /// <summary>
        /// Lets code outside the window stop a running emulation; the returned task is the view
        /// model's own cancellation task.
        /// </summary>
        public Task CancelEmulationAsync()
        {
            return _viewModel.CancelEmulationAsync();
        }
    }
}
