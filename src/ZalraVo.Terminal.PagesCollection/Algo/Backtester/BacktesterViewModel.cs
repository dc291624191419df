/*
 * Runs a backtest and shows its results. A start copies the setup page into a config, writes it to
 * the results directory, runs it through a runner instance from the controller, and then loads the
 * run's results file into the journal, trade history and chart pages. LoadingState is the one
 * state all actions share. Any value but None disables the setup page and makes the commands
 * re-check. Each action sets it back to None when done, unless a newer results load has taken
 * over. The newest load's cancellation source is kept in a field, so an older load stops early and
 * leaves the state alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester.ChartPage;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester.JournalPage;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage;
using ZalraVo.Terminal.PagesCollection.Algo.Backtester.TradeHistoryPage;
using ZalraVo.Terminal.PagesCollection.Algo.Common;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.WPFNevronChart;
using WPFLocalizeExtension.Engine;
using DelegateCommand = DevExpress.Mvvm.DelegateCommand;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester
{
    /// <summary>
    /// The backtester window: the setup page builds the config, a run goes through the
    /// controller's backtester runner, and its results fill the journal, trade history and chart
    /// pages. Saved configs and results are zip files chosen through the dialog's callbacks.
    /// </summary>
    public class BacktesterViewModel : ViewModelBase
    {
        /// <summary>
        /// Name of the config file that a run writes to the results directory and hands to the
        /// runner; the load and save config dialogs also offer it as the default name.
        /// </summary>
        private const string ConfigFileName = "backtester-config.zip";

        private readonly IController _controller;
        private BacktesterLoadingState _loadingState;
        /// <summary>
        /// The runner instance of the current run. It is set once the runner has created it, and
        /// cleared and disposed when the run ends, so null means no instance exists.
        /// </summary>
        private IBacktesterController _emulation;
        /// <summary>
        /// Cancellation source of the newest results load. A new load cancels the source kept here
        /// before replacing it, and each load's finally compares against it to see whether it is
        /// still the newest.
        /// </summary>
        private CancellationTokenSource _loadResultsSrc;
        private long _progressCurrent;
        /// <summary>
        /// Starts at 1 and is never set below 1, so current over total is always defined.
        /// </summary>
        private long _progressTotal = 1;
        private string _execStatusError;

        public BacktesterViewModel(IController controller, IAlgoPackageStorage packageStorage, AlgoMappingCollectionInfo mappings, NevronChartControl chartControl)
        {
            _controller = controller;
            SetupPage = new BacktesterSetupPageViewModel(controller, packageStorage, mappings);
            JournalPage = new BacktesterJournalPageViewModel();
            TradeHistoryPage = new BacktesterTradeHistoryPageViewModel(controller);
            ChartPage = new BacktesterChartPageViewModel(chartControl, controller);
            // Any change of the setup page makes WPF re-check the commands' CanExecute, so Start
            // and Save follow the page's validity.
            SetupPage.ConfigChanged += RaiseCommandsChanged;
            _controller.LanguageChanged += OnLanguageChanged;

            // Start doubles as Stop: while emulating it stays enabled so a click can cancel the
            // run; otherwise it needs an idle dialog and a valid setup.
            StartCommand = new DelegateCommand(OnStartCommand, () => IsEmulating || (!IsLoading && SetupPage.IsValid));
            LoadConfigCommand = new DelegateCommand(OnLoadConfigCommand, () => !IsLoading);
            SaveConfigCommand = new DelegateCommand(OnSaveConfigCommand, () => !IsLoading && SetupPage.IsValid);
            LoadResultsCommand = new DelegateCommand(OnLoadResultsCommand, () => !IsLoading);
            CloseCommand = new DelegateCommand(() => CloseEvent?.Invoke());
        }

        public event NotificationEventHandler2 NotificationEvent;

        public event Action CloseEvent;

        /// <summary>
        /// Return the chosen path, or null when the user cancels.
        /// </summary>
        public Func<string, string> OpenConfigCallBack { get; set; }

        public Func<string, string> SaveConfigCallBack { get; set; }

        public Func<string, string> OpenResultsCallBack { get; set; }

        public BacktesterSetupPageViewModel SetupPage { get; }

        public BacktesterJournalPageViewModel JournalPage { get; }

        public BacktesterTradeHistoryPageViewModel TradeHistoryPage { get; }

        public BacktesterChartPageViewModel ChartPage { get; }

        public BacktesterLoadingState LoadingState
        {
            get => _loadingState;
            private set
            {
                _loadingState = value;
                // The setup page is disabled in every state but None, so the config cannot change
                // while a run or a load is going on.
                SetupPage.IsEnabled = value == BacktesterLoadingState.None;
                RaisePropertyChanged(nameof(LoadingState));
                RaisePropertyChanged(nameof(IsLoading));
                RaisePropertyChanged(nameof(IsEmulating));
                RaisePropertyChanged(nameof(StartStopText));
                RaiseCommandsChanged();
            }
        }

        public bool IsLoading => LoadingState != BacktesterLoadingState.None;

        public bool IsEmulating => LoadingState == BacktesterLoadingState.Emulating;

        public string StartStopText => IsEmulating ? LocalizeDictionary.GetLocalizedString("Strings", "stop", null) : "Start";

        public long ProgressCurrent
        {
            get => _progressCurrent;
            private set { _progressCurrent = value; RaisePropertyChanged(nameof(ProgressCurrent)); }
        }

        public long ProgressTotal
        {
            get => _progressTotal;
            private set { _progressTotal = value; RaisePropertyChanged(nameof(ProgressTotal)); }
        }

        /// <summary>
        /// What went wrong in the last run, from its execution status; null when it went well.
        /// </summary>
        public string ExecStatusError
        {
            get => _execStatusError;
            private set { _execStatusError = value; RaisePropertyChanged(nameof(ExecStatusError)); }
        }

        public DelegateCommand StartCommand { get; }

        public DelegateCommand LoadConfigCommand { get; }

        public DelegateCommand SaveConfigCommand { get; }

        public DelegateCommand LoadResultsCommand { get; }

        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// Stops a running emulation and waits until the host has stopped; does nothing when none
        /// runs.
        /// </summary>
        public async Task CancelEmulationAsync()
        {
            var emulation = _emulation;
            if (emulation == null)
                return;

            try
            {
                // Stopping is first requested and then waited for; a failure in either step is
                // only logged, not shown to the user.
                await emulation.StopAsync();
                await emulation.AwaitStop();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to stop backtester: {0}", ex);
            }
        }

        protected override void OnDispose()
        {
            // Event handlers are detached before anything is disposed, so no language or config
            // change reaches the pages while they are torn down.
            _controller.LanguageChanged -= OnLanguageChanged;
            SetupPage.ConfigChanged -= RaiseCommandsChanged;
            _loadResultsSrc?.Cancel();
            _emulation?.Dispose();
            _emulation = null;
            SetupPage.Dispose();
            JournalPage.Dispose();
            TradeHistoryPage.Dispose();
            ChartPage.Dispose();
            base.OnDispose();
        }

        private async void OnStartCommand()
        {
            if (IsEmulating)
            {
                await CancelEmulationAsync();
                return;
            }

            // Checked again because the command's CanExecute may not have been re-queried since
            // the page or the state changed.
            if (IsLoading || !SetupPage.IsValid)
                return;

            var config = new AlgoBacktesterConfig();
            SetupPage.FillConfig(config);
            // Old results are cleared before the state changes, so no page shows a previous run's
            // results during the new one.
            ClearResults();
            LoadingState = BacktesterLoadingState.Emulating;
            ProgressCurrent = 0;
            ProgressTotal = 1;

            string resultsPath = null;
            try
            {
                // The runner takes a config path rather than the object, so the config is first
                // written to a fixed file in the results directory, which is created if missing.
                Directory.CreateDirectory(Config.BacktestResultsDirectory);
                var configPath = Path.Combine(Config.BacktestResultsDirectory, ConfigFileName);
                _controller.SaveBacktesterConfig(config, configPath, true);

                _emulation = await _controller.GetBacktesterRunner().CreateNewInstance(configPath);
                // OnProgressUpdate forwards progress reports to the UI thread; the handler is
                // detached again in finally.
                _emulation.ProgressUpdateEvent += OnProgressUpdate;
                await _emulation.StartAsync();
                // AwaitStop waits for the run to end, whether it finished or was stopped through
                // CancelEmulationAsync; only then is the results path read.
                await _emulation.AwaitStop();
                resultsPath = _emulation.GetResultsPath();
            }
            catch (Exception ex)
            {
                // A failed run is logged and shown to the user, and it leaves resultsPath null, so
                // no results are loaded.
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Backtester run failed: {0}", ex);
                Notify(ex.Message);
            }
            finally
            {
                if (_emulation != null)
                {
                    _emulation.ProgressUpdateEvent -= OnProgressUpdate;
                    _emulation.Dispose();
                    _emulation = null;
                }
                // The emulating state ends here, before the results load, which sets its own
                // LoadingEmulationResults state.
                LoadingState = BacktesterLoadingState.None;
            }

            if (resultsPath != null)
                await LoadResultsAsync(resultsPath, BacktesterLoadingState.LoadingEmulationResults);
        }

        private void OnLoadConfigCommand()
        {
            // The callback is given the default config file name; with no callback set, the path
            // is null and nothing happens.
            var path = OpenConfigCallBack?.Invoke(ConfigFileName);
            if (path == null)
                return;

            // The load runs synchronously on this thread; the state is set for its duration and
            // reset in finally, even on failure.
            LoadingState = BacktesterLoadingState.LoadingConfig;
            try
            {
                var config = _controller.LoadBacktesterConfig(path);
                if (config != null)
                    SetupPage.Load(config);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to load backtester config from '{0}': {1}", path, ex);
                Notify(ex.Message);
            }
            finally
            {
                LoadingState = BacktesterLoadingState.None;
            }
        }

        private void OnSaveConfigCommand()
        {
            var path = SaveConfigCallBack?.Invoke(ConfigFileName);
            if (path == null)
                return;

            LoadingState = BacktesterLoadingState.SavingConfig;
            try
            {
                var config = new AlgoBacktesterConfig();
                SetupPage.FillConfig(config);
                _controller.SaveBacktesterConfig(config, path, true);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to save backtester config to '{0}': {1}", path, ex);
                Notify(ex.Message);
            }
            finally
            {
                LoadingState = BacktesterLoadingState.None;
            }
        }

        private async void OnLoadResultsCommand()
        {
            var path = OpenResultsCallBack?.Invoke(null);
            if (path == null)
                return;

            ClearResults();
            await LoadResultsAsync(path, BacktesterLoadingState.LoadingResults);
        }

        /// <summary>
        /// Results carry the config they were made with; without it only the journal can be
        /// shown. A newer load cancels this one.
        /// </summary>
        private async Task LoadResultsAsync(string path, BacktesterLoadingState state)
        {
            // Example: load A is running when load B starts. B cancels A's source and stores its
            // own, so A stops at its next check. In its finally, A sees B's source in the field
            // and leaves the state to B.
            _loadResultsSrc?.Cancel();
            var src = _loadResultsSrc = new CancellationTokenSource();
            LoadingState = state;
            try
            {
                // Reading the results file runs on the thread pool. The token only keeps the task
                // from starting if it is already cancelled, so the check below drops a result that
                // arrives after a newer load began.
                var results = await Task.Run(() => _controller.LoadBacktesterResults(path), src.Token);
                src.Token.ThrowIfCancellationRequested();

                // Set before the pages load, so the run's error shows even when no config came
                // with the results.
                ExecStatusError = FormatExecStatus(results);
                JournalPage.Load(results.Journal);
                var config = results.Config;
                if (config != null)
                {
                    TradeHistoryPage.Load(results, config);
                    // The chart load also takes the token, so a newer load can stop it partway.
                    await ChartPage.Load(results, config, src.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Any failure other than cancellation is logged and shown with a localized
                // message; cancellation is silent.
                LoggerClass.Instance.ErrorFormat(LogSource.Algo, "Failed to load backtester results from '{0}': {1}", path, ex);
                Notify(string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorLoadingBacktestResults", null), ex.Message));
            }
            finally
            {
                if (_loadResultsSrc == src)
                    LoadingState = BacktesterLoadingState.None;
            }
        }

        /// <summary>
        /// Joins two parts, one per line, and skips empty ones: the execution status details, used
        /// only when the status reports an error, and the read errors. Example: HasError true with
        /// Details "a", "b" and ReadErrors "c" gives a, b and c on three lines. HasError false with
        /// no read errors gives null.
        /// </summary>
        private static string FormatExecStatus(AlgoBacktesterResults results)
        {
            var details = results.ExecStatus?.HasError == true && results.ExecStatus.Details != null ? string.Join(Environment.NewLine, results.ExecStatus.Details) : null;
            var errors = new[] { details, results.ReadErrors }.Where(s => !string.IsNullOrEmpty(s)).ToList();
            return errors.Count == 0 ? null : string.Join(Environment.NewLine, errors);
        }

        private void ClearResults()
        {
            ExecStatusError = null;
            JournalPage.Clear();
            TradeHistoryPage.Clear();
            ChartPage.Clear();
        }

        private void OnProgressUpdate(AlgoBacktesterProgressUpdate update)
        {
            // The properties are set through the application dispatcher, queued with BeginInvoke;
            // without an application the report is dropped. A total of 0 is shown as 1, so Total 0
            // and Current 0 give 0 of 1.
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                ProgressTotal = Math.Max(update.Total, 1);
                ProgressCurrent = update.Current;
            }));
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            // StartStopText reads its localized text on each get, so raising the property is
            // enough to refresh it.
            RaisePropertyChanged(nameof(StartStopText));
            SetupPage.UpdateLanguage();
        }

        private void Notify(string message)
        {
            NotificationEvent?.Invoke(message, LocalizeDictionary.GetLocalizedString("Strings", "backtester", null));
        }

        private void RaiseCommandsChanged()
        {
            // Makes WPF re-query the CanExecute of its commands; this is how the CanExecute
            // lambdas in the constructor are re-evaluated after a state or config change.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
