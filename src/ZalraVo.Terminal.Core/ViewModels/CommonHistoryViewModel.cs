/*
 * Base view model for history grids: it keeps the chosen history period in the shared
 * Config.Instance.ToolBox.History.Filter and asks the IController to reload trade transactions for
 * it. Each period command goes through SetHistoryPeriod, which writes the filter, raises change
 * notifications for every IsChecked property and then sends TradeTransactionsRequest with the
 * range the filter computes. The custom-period command first raises RequestHistoryPeriodEvent so a
 * listener can adjust or cancel the bounds. In backtesting mode most commands return at once,
 * though copy, export and the grid-layout toggles do not check it. Subclasses supply the item
 * symbol, trade-transaction tests and clipboard text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.Events;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using System.Windows;
using System.Windows.Input;
using System.Collections.Specialized;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// Base view model for history tables.
    /// </summary>
    /// <typeparam name="T">Type of history element.</typeparam>
    public abstract class CommonHistoryViewModel<T, TGridConfig> : CollectionViewModelBase<T>, IClipboardSupportable
        where T : class
        where TGridConfig: GridConfig
    {
        #region Fields

        /// <summary>
        /// Controller that receives history reload and skip-canceled-orders requests and supplies
        /// the symbol storage used by GetSymbolOrNull.
        /// </summary>
        protected readonly IController _tradingData;
        // If backtesting, then functions regarding backend and database are no longer needed.
        protected bool _isBacktesting;
        /// <summary>
        /// Bounds of the history that is loaded, which UpdateContextMenuCommandExecute compares
        /// with the bounds the configured Period gives at the current time; the instance is fixed
        /// for the view model's lifetime but its From and To may change.
        /// </summary>
        protected readonly LoadedHistoryRange _loadedHistoryRange = new LoadedHistoryRange();

        protected readonly DelegateCommand _todayCommand;
        protected readonly DelegateCommand _yesterdayCommand;
        protected readonly DelegateCommand _thisWeekCommand;
        protected readonly DelegateCommand _lastWeekCommand;
        protected readonly DelegateCommand _thisMonthCommand;
        protected readonly DelegateCommand _lastMonthCommand;
        protected readonly DelegateCommand _last3MonthsCommand;
        protected readonly DelegateCommand _last6MonthsCommand;
        protected readonly DelegateCommand _last12MonthsCommand;
        protected readonly DelegateCommand _thisYearCommand;
        protected readonly DelegateCommand _lastYearCommand;
        protected readonly DelegateCommand _allHistoryCommand;
        protected readonly DelegateCommand _selectCustomPeriodCommand;
        protected readonly DelegateCommand _skipCanceledOrdersCommand;
        protected readonly DelegateCommand _updateContextMenuCommand;
        private readonly DelegateCommand<string> _newOrderCommand;
        private readonly DelegateCommand _showDailyAccountSnapshotCommand;
        private readonly DelegateCommand _rowDoubleClickCommand;
        private readonly DelegateCommand _copySelectionToClipboardCommand;
        private readonly DelegateCommand _changeAutoArrangeGridCommand;
        private readonly DelegateCommand _changeGridLinesVisibilityCommand;
        private readonly DelegateCommand<string> _exportCommand;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Subclass-defined facts about the selected row (for new orders) and the current row (for
        /// double click); with no trade-transaction row, those commands do nothing.
        /// </summary>
        public abstract bool SelectedItemIsTradeTransaction { get; }

        public abstract Symbol SelectedItemSymbol { get; }

        public abstract bool CurrentItemIsTradeTransaction { get; }

        public abstract Symbol CurrentItemSymbol { get; }

        /// <summary>
        /// Virtual so subclasses can narrow or widen availability; the base versions are false only
        /// while backtesting.
        /// </summary>
        public virtual bool CanInvokeOpenCommand => !_isBacktesting;

        public virtual bool CanLoadHistory => !_isBacktesting;

        /// <summary>
        /// True while either opening or loading is possible, so with the base definitions it is
        /// false only in backtesting.
        /// </summary>
        public virtual bool CanInvokeOpenCommandOrLoadHistory => CanInvokeOpenCommand || CanLoadHistory;

        /// <summary>
        /// Each IsChecked property is derived from Period, and its setter discards the assigned
        /// value, so a checkbox binding cannot change the state; the view learns of changes only
        /// through UpdatePeriodSelectedCheckboxes.
        /// </summary>
        public bool TodayIsChecked { get { return Period == HistoryPeriod.Today; } set { } }

        public bool YesterdayIsChecked { get { return Period == HistoryPeriod.Yesterday; } set { } }

        public bool ThisWeekIsChecked { get { return Period == HistoryPeriod.ThisWeek; } set { } }

        public bool LastWeekIsChecked { get { return Period == HistoryPeriod.LastWeek; } set { } }

        public bool ThisMonthIsChecked { get { return Period == HistoryPeriod.ThisMonth; } set { } }

        public bool LastMonthIsChecked { get { return Period == HistoryPeriod.LastMonth; } set { } }

        public bool Last3MonthsIsChecked { get { return Period == HistoryPeriod.Last3Months; } set { } }

        public bool Last6MonthsIsChecked { get { return Period == HistoryPeriod.Last6Months; } set { } }

        public bool Last12MonthsIsChecked { get { return Period == HistoryPeriod.Last12Months; } set { } }

        public bool ThisYearIsChecked { get { return Period == HistoryPeriod.ThisYear; } set { } }

        public bool LastYearIsChecked { get { return Period == HistoryPeriod.LastYear; } set { } }

        public bool AllHistoryIsChecked { get { return Period == HistoryPeriod.AllHistory; } set { } }

        public bool SelectCustomPeriodIsChecked { get { return Period == HistoryPeriod.SelectedPeriod; } set { } }

        /// <summary>
        /// Reads the shared config flag; SkipCanceledOrdersCommandExecute asks the controller to
        /// flip it rather than setting it here.
        /// </summary>
        public bool SkipCanceledOrdersIsChecked { get { return Config.Instance.ToolBox.History.Filter.SkipCanceledOrders; } set { } }

        public virtual bool CanShowDailyAccountSnapshot => !_isBacktesting;

        public virtual bool CanExport => !_isBacktesting;

        public DelegateCommand TodayCommand => _todayCommand;

        public DelegateCommand YesterdayCommand => _yesterdayCommand;

        public DelegateCommand ThisWeekCommand => _thisWeekCommand;

        public DelegateCommand LastWeekCommand => _lastWeekCommand;

        public DelegateCommand ThisMonthCommand => _thisMonthCommand;

        public DelegateCommand LastMonthCommand => _lastMonthCommand;

        public DelegateCommand Last3MonthsCommand => _last3MonthsCommand;

        public DelegateCommand Last6MonthsCommand => _last6MonthsCommand;

        public DelegateCommand Last12MonthsCommand => _last12MonthsCommand;

        public DelegateCommand ThisYearCommand => _thisYearCommand;

        public DelegateCommand LastYearCommand => _lastYearCommand;

        public DelegateCommand AllHistoryCommand => _allHistoryCommand;

        public DelegateCommand SelectCustomPeriodCommand => _selectCustomPeriodCommand;

        public DelegateCommand SkipCanceledOrdersCommand => _skipCanceledOrdersCommand;
        public DelegateCommand UpdateContextMenuCommand => _updateContextMenuCommand;

        public DelegateCommand<string> NewOrderCommand => _newOrderCommand;

        public DelegateCommand ShowDailyAccountSnapshotCommand => _showDailyAccountSnapshotCommand;

        public DelegateCommand RowDoubleClickCommand => _rowDoubleClickCommand;

        public DelegateCommand CopySelectionToClipboardCommand => _copySelectionToClipboardCommand;

        public DelegateCommand ChangeAutoArrangeGridCommand => _changeAutoArrangeGridCommand;

        public DelegateCommand ChangeGridLinesVisibilityCommand => _changeGridLinesVisibilityCommand;

        public DelegateCommand<string> ExportCommand => _exportCommand;

        /// <summary>
        /// Period, PeriodFrom and PeriodTo read the shared config on every access, so all history
        /// view models see the same filter and no copy is kept here.
        /// </summary>
        public HistoryPeriod Period => Config.Instance.ToolBox.History.Filter.Period;

        public DateTime? PeriodFrom => Config.Instance.ToolBox.History.Filter.From;

        public DateTime? PeriodTo => Config.Instance.ToolBox.History.Filter.To;

        /// <summary>
        /// Initialised with an empty handler so raising it never needs a null check; listeners may
        /// change From, To and Period on the args or set Cancel.
        /// </summary>
        public event EventHandler<RequestHistoryPeriodEventArgs> RequestHistoryPeriodEvent = delegate { };
        #endregion

        /// <summary>
        /// Wires every command to its handler and subscribes to SelectedItems, which the base class
        /// must have created before this constructor body runs.
        /// </summary>
        protected CommonHistoryViewModel(IController tradingData, bool isBacktesting = false)
        {
            _tradingData = tradingData;
            _isBacktesting = isBacktesting;
            Cursor = Cursors.Arrow;

            _todayCommand = new DelegateCommand(TodayCommandExecuteTargets);
            _yesterdayCommand = new DelegateCommand(YesterdayCommandExecuteTargets);
            _thisWeekCommand = new DelegateCommand(ThisWeekCommandExecuteTargets);
            _lastWeekCommand = new DelegateCommand(LastWeekCommandExecuteTargets);
            _thisMonthCommand = new DelegateCommand(ThisMonthCommandExecuteTargets);
            _lastMonthCommand = new DelegateCommand(LastMonthCommandExecuteTargets);
            _last3MonthsCommand = new DelegateCommand(Last3MonthsCommandExecuteTargets);
            _last6MonthsCommand = new DelegateCommand(Last6MonthsCommandExecuteTargets);
            _last12MonthsCommand = new DelegateCommand(Last12MonthsCommandExecuteTargets);
            _thisYearCommand = new DelegateCommand(ThisYearCommandExecuteTargets);
            _lastYearCommand = new DelegateCommand(LastYearCommandExecuteTargets);
            _allHistoryCommand = new DelegateCommand(AllHistoryCommandExecuteTargets);
            _selectCustomPeriodCommand = new DelegateCommand(SelectCustomPeriodCommandExecuteTargets);
            _skipCanceledOrdersCommand = new DelegateCommand(SkipCanceledOrdersCommandExecute);
            _updateContextMenuCommand = new DelegateCommand(UpdateContextMenuCommandExecute);
            _newOrderCommand = new DelegateCommand<string>(NewOrderCommandExecute);
            _showDailyAccountSnapshotCommand = new DelegateCommand(ShowDailyAccountSnapshotCommandExecute);
            _rowDoubleClickCommand = new DelegateCommand(RowDoubleClickCommandExecute);
            // The copy command is only enabled while at least one row is selected.
            _copySelectionToClipboardCommand = new DelegateCommand(CopySelectionToClipboardCommandExecute, () => SelectedItems.Count > 0);
            _changeAutoArrangeGridCommand = new DelegateCommand(ChangeAutoArrangeGridCommandExecute);
            _changeGridLinesVisibilityCommand = new DelegateCommand(ChangeGridLinesVisibilityCommandExecute);
            _exportCommand = new DelegateCommand<string>(RaiseReportToDevexpress);

            // Keeps SelectedItemIsTradeTransaction and the copy command in step with the
            // selection.
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        #region Commands

        private void TodayCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.Today);
        }

        private void YesterdayCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.Yesterday);
        }

        private void ThisWeekCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.ThisWeek);
        }

        private void LastWeekCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.LastWeek);
        }

        private void ThisMonthCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.ThisMonth);
        }

        private void LastMonthCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.LastMonth);
        }

        private void Last3MonthsCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.Last3Months);
        }

        private void Last6MonthsCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.Last6Months);
        }

        private void Last12MonthsCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.Last12Months);
        }

        private void ThisYearCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.ThisYear);
        }

        private void LastYearCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetHistoryPeriod(HistoryPeriod.LastYear);
        }

        /// <summary>
        /// Same as the other preset periods, but shows a wait cursor around the request for the
        /// whole history and restores the arrow afterwards.
        /// </summary>
        private void AllHistoryCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            SetCursor(Cursors.Wait);

            SetHistoryPeriod(HistoryPeriod.AllHistory);

            SetCursor(Cursors.Arrow);
        }

        private void SelectCustomPeriodCommandExecuteTargets()
        {
            if (_isBacktesting) return;

            // The request args start from the current filter values and the current time in the
            // session time kind, so a listener can prefill its dialog with them.
            var filter = Config.Instance.ToolBox.History.Filter;
            var args = new RequestHistoryPeriodEventArgs
            {
                From = filter.From,
                To = filter.To,
                Period = filter.Period,
                RequestDate = TimeCommon.Now(Config.CurrentSessionTimeKind)
            };
            // Listeners run synchronously, so by the next line they have had the chance to edit
            // the args or cancel.
            RequestHistoryPeriodEvent(this, args);
            if (args.Cancel)
                return;

            // Uses whatever period and bounds the listener left in the args, which need not be
            // SelectedPeriod.
            SetHistoryPeriod(args.Period, args.From, args.To);
        }

        /// <summary>
        /// Requests the inverse of the current config flag from the controller; the checkbox
        /// follows once the flag in config changes.
        /// </summary>
        public void SkipCanceledOrdersCommandExecute()
        {
            if (_isBacktesting) return;

            _tradingData.ChangeSkipCanceledOrdersRequest(!SkipCanceledOrdersIsChecked);
        }

        private void UpdateContextMenuCommandExecute()
        {
            if (_isBacktesting) return;

            // Only a preset period can fall out of step with the loaded data, so an already custom
            // period is left as it is.
            if (Period != HistoryPeriod.SelectedPeriod)
            {
                var currentTime = TimeCommon.Now(Config.CurrentSessionTimeKind);
                var startRangePeriod = Period.GetBeginning(currentTime);
                var endRangePeriod = Period.GetEnding(currentTime);

                // && binds before ||, so this reads (AllHistory and either loaded bound set) or
                // (any other preset and a loaded bound differs from GetBeginning/GetEnding at
                // now). Example: Period is ThisWeek, loaded From/To are A and B, but GetBeginning
                // now returns a value other than A; the filter then becomes SelectedPeriod with
                // From A and To B.
                if (Period == HistoryPeriod.AllHistory && (_loadedHistoryRange.From != null || _loadedHistoryRange.To != null) || Period != HistoryPeriod.AllHistory && (_loadedHistoryRange.From != startRangePeriod || _loadedHistoryRange.To != endRangePeriod))
                {
                    // Copies the loaded bounds into the filter so the menu shows the range
                    // actually on screen as a custom period; no reload is sent here.
                    Config.Instance.ToolBox.History.Filter.From = _loadedHistoryRange.From;
                    Config.Instance.ToolBox.History.Filter.To = _loadedHistoryRange.To;
                    Config.Instance.ToolBox.History.Filter.Period = HistoryPeriod.SelectedPeriod;
                }
            }
            // Runs in every non-backtesting case, so the checkboxes are refreshed even when the
            // filter is unchanged.
            UpdatePeriodSelectedCheckboxes();
        }

        public abstract BaseGridConfigViewModel<TGridConfig> ToolboxConfigInfo { get; }

        private void NewOrderCommandExecute(string parameter)
        {
            if (_isBacktesting) return;

            if (SelectedItemIsTradeTransaction)
            {
                // A null symbol passes a null unique name on to listeners.
                NewOrderPressedEvent(SelectedItemSymbol?.UniqueName, parameter);
            }
        }

        /// <summary>
        /// Both events start with an empty handler, so raising them without a null check is fine.
        /// </summary>
        public event NewOrderPressedHandler NewOrderPressedEvent = delegate { };

        public event EventHandler RequestOpenDailyAccountSnapshotsWindow = delegate { };

        private void ShowDailyAccountSnapshotCommandExecute()
        {
            if (_isBacktesting) return;

            RequestOpenDailyAccountSnapshotsWindow?.Invoke(this, null);
        }

        public event Action<string> HistoryTab_MouseDoubleClickEvent = delegate { };

        private void RowDoubleClickCommandExecute()
        {
            if (_isBacktesting) return;

            // Only trade-transaction rows react; the current row is the selected one because
            // SelectionChanged copies it.
            if (CurrentItemIsTradeTransaction)
            {
                HistoryTab_MouseDoubleClickEvent(CurrentItemSymbol?.UniqueName);
            }
        }

        /// <summary>
        /// Any exception from building the text or from Clipboard.SetText is swallowed, so a failed
        /// copy leaves the clipboard unchanged and shows no error.
        /// </summary>
        private void CopySelectionToClipboardCommandExecute()
        {
            try
            {
                // Checked again because the command can be executed without CanExecute being
                // consulted.
                if (SelectedItems.Count > 0)
                    Clipboard.SetText(ToClipboardString());
            }
            catch { /* Just ignore it! */}
        }

        private void ChangeAutoArrangeGridCommandExecute()
        {
            // Flips the grid setting held by the subclass's config view model; the two toggles do
            // not look at backtesting mode.
            ToolboxConfigInfo.AutoArrange = !ToolboxConfigInfo.AutoArrange;
        }

        private void ChangeGridLinesVisibilityCommandExecute()
        {
            ToolboxConfigInfo.GridLines = !ToolboxConfigInfo.GridLines;
        }

        /// <summary>
        /// Occurs when <see cref="ExportCommand"/> is invoked.
        /// </summary>
        public event EventHandler<TradesExportEventArgs> ReportToDevexpress;

        private void RaiseReportToDevexpress(string exportTo)
        {
            // Unlike the other events this one has no default handler, hence the null-conditional;
            // ExportTo carries the command parameter unchanged.
            ReportToDevexpress?.Invoke(this, new TradesExportEventArgs { ExportTo = exportTo });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Shared path for all period commands: write the filter, refresh the checkboxes, then
        /// reload. The filter must be written first because GetRangeForRequest reads it.
        /// </summary>
        private void SetHistoryPeriod(HistoryPeriod period, DateTime? from = null, DateTime? to = null)
        {
            // A preset period with null bounds keeps the filter's earlier custom From and To;
            // SelectedPeriod always overwrites them, even with null.
            if (from != null || period == HistoryPeriod.SelectedPeriod)
                Config.Instance.ToolBox.History.Filter.From = from;
            if (to != null || period == HistoryPeriod.SelectedPeriod)
                Config.Instance.ToolBox.History.Filter.To = to;
            Config.Instance.ToolBox.History.Filter.Period = period;

            // Notifies before the reload so the menu reflects the new period even if the request
            // is slow.
            UpdatePeriodSelectedCheckboxes();

            // Get from and to values.
            Config.Instance.ToolBox.History.Filter.GetRangeForRequest(out DateTime? requestFrom, out DateTime? requestTo, out bool requestFlag);
            // The computed range, the flag from GetRangeForRequest and the current
            // skip-canceled-orders setting go to the controller in one request.
            _tradingData.TradeTransactionsRequest(requestFrom, requestTo, requestFlag, Config.Instance.ToolBox.History.Filter.SkipCanceledOrders);
        }

        /// <summary>
        /// Raises change notification for every property derived from Period or the filter flag,
        /// since none of them raise it themselves.
        /// </summary>
        protected void UpdatePeriodSelectedCheckboxes()
        {
            RaisePropertyChanged(nameof(TodayIsChecked));
            RaisePropertyChanged(nameof(YesterdayIsChecked));
            RaisePropertyChanged(nameof(ThisWeekIsChecked));
            RaisePropertyChanged(nameof(LastWeekIsChecked));
            RaisePropertyChanged(nameof(ThisMonthIsChecked));
            RaisePropertyChanged(nameof(LastMonthIsChecked));
            RaisePropertyChanged(nameof(Last3MonthsIsChecked));
            RaisePropertyChanged(nameof(Last6MonthsIsChecked));
            RaisePropertyChanged(nameof(Last12MonthsIsChecked));
            RaisePropertyChanged(nameof(ThisYearIsChecked));
            RaisePropertyChanged(nameof(LastYearIsChecked));
            RaisePropertyChanged(nameof(AllHistoryIsChecked));
            RaisePropertyChanged(nameof(SelectCustomPeriodIsChecked));
            RaisePropertyChanged(nameof(SkipCanceledOrdersIsChecked));
            RaisePropertyChanged(nameof(Period));
        }

        /// <summary>
        /// Returns null for a null or empty name, and also when the controller has no symbol
        /// storage.
        /// </summary>
        protected Symbol GetSymbolOrNull(string uniqueSymbolName)
        {
            if (string.IsNullOrEmpty(uniqueSymbolName))
                return null;
            return _tradingData.GetSymbolsDataStorage()?.GetSymbolOrNull(uniqueSymbolName);
        }

        public abstract string ToClipboardString();

        #endregion

        #region Event handlers

        /// <summary>
        /// Reset notifies SelectedItems itself and refreshes commands; every change, including add
        /// and remove, notifies SelectedItemIsTradeTransaction.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                RaisePropertyChanged(nameof(SelectedItems));
                UpdateCommandsOnSelectionChanged();
            }
            RaisePropertyChanged(nameof(SelectedItemIsTradeTransaction));
        }

        /// <summary>
        /// The grid selects the row that is clicked, so the row a double click acts on is the
        /// selected one.
        /// </summary>
        protected override void SelectionChanged()
        {
            CurrentItem = SelectedItem;
        }

        /// <summary>
        /// Virtual hook for subclasses with more selection-dependent commands; the base version
        /// only queries the copy command's CanExecute.
        /// </summary>
        protected virtual void UpdateCommandsOnSelectionChanged()
        {
            CopySelectionToClipboardCommand.CanExecute(null);
        }

        #endregion

        #region Cursor

        /// <summary>
        /// Bound by the view; set directly it raises no notification, so changes go through
        /// SetCursor.
        /// </summary>
        public Cursor Cursor { get; set; }

        private void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
            RaisePropertyChanged(nameof(Cursor));
        }

        #endregion Cursor
    }
}
