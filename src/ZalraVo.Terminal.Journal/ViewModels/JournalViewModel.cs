/*
 * Shows log entries in a journal grid and counts execution reports while the journal is not
 * selected. The entries come from a LogItemsControlWriter that is subscribed to the logger at
 * debug level, holds at most 1024 items and hides the exchange source. When trade notifications
 * are off, execution reports from the controller raise a counter that drives the header badge. The
 * counter, the selection flag, the blink flag and the timer all share one lock. A positive count
 * sets IsBlinking, which restarts a dispatcher timer whose tick ends the blink, and selecting the
 * journal resets the count to zero.
 */
namespace ZalraVo.Terminal.Journal.ViewModels
{
    using System;
    using System.Collections.Specialized;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;
    using DevExpress.Mvvm;
    using Infragistics.Collections;
    using ZalraVo.Terminal.Common;
    using ZalraVo.Terminal.Core.ViewModels;
    using ZalraVo.Terminal.DataModel.Extensions;
    using ZalraVo.Terminal.Logger;
    using ZalraVo.Terminal.Logger.LogWriters;
    using ZalraVo.Terminal.Misc.ViewModels;
    using ZalraVo.Terminal.Settings.Configs;

    public class JournalViewModel : CollectionViewModelBase<LogItemsControlWriter.Item>, Core.Interfaces.IClipboardSupportable
    {
        /// <summary>
        /// Blink length: the timer fires once, 4700 ms after its last restart, and the tick turns
        /// blinking off.
        /// </summary>
        private readonly TimeSpan _blinkingTimeSpan = TimeSpan.FromMilliseconds(4700);
        #region Private members
        private readonly LogItemsControlWriter _logGuiWriter;
        private readonly Common.Interfaces.IController _controller;
        private readonly DelegateCommand _changeAutoArrangeGridCommand;
        private readonly DelegateCommand _changeGridLinesVisibilityCommand;
        private readonly DelegateCommand _copySelectionToClipboardCommand;
        private readonly ToolboxJournalConfigViewModel _toolboxConfigInfo;
        private DispatcherTimer _blinkingTimer;
        /// <summary>
        /// Guards every mutable field below. The accessors call each other while holding it (the
        /// OctMsgCounter setter reads IsSelected and sets IsBlinking), which works because Monitor
        /// locks are re-entrant on the same thread.
        /// </summary>
        private readonly object _locker = new object();
        private bool _isSelected;
        private int _octMsgCounter;
        private bool _isBlinking;
        /// <summary>
        /// A restart within 250 ms of the previous one is ignored, so a burst of updates does not
        /// restart the timer on every single update.
        /// </summary>
        private readonly TimeSpan _toleranceInterval = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// MinValue makes the first start always pass the tolerance check.
        /// </summary>
        private DateTime _blinkingStartTime = DateTime.MinValue;
        #endregion

        #region Construction
        public JournalViewModel(Common.Interfaces.IController controller)
        {
            // initialization
            _logGuiWriter = new LogItemsControlWriter(maxItems: 1024, Config.Instance.Trading.TradeTimeKind, "dd.MM.yyyy HH:mm:ss.fff", Application.Current.Dispatcher);
            // Entries from the exchange source are kept out of the journal.
            _logGuiWriter.SetExcludedSources((int)LogSource.Exchange);

            // add writers
            LoggerClass.Instance.SubscribeLogEvent(LoggingLevel.Debug, _logGuiWriter);

            _controller = controller;
            // The same method group is passed to UnsubscribeOnExecutionReport in OnDispose, so the
            // handler can be detached.
            controller.SubscribeOnExecutionReport(OnExecutionReportReceived);

            _changeAutoArrangeGridCommand = new DelegateCommand(OnChangeAutoArrangeGridCommand);
            _changeGridLinesVisibilityCommand = new DelegateCommand(OnChangeGridLinesVisibilityCommand);
            // Copy is enabled only when something is selected, and Clear only when there are
            // items.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => this.SelectedItems.Count > 0);
            this.ClearCommand = new DelegateCommand(OnClearCommand, () => this.Items.Count > 0);

            _toolboxConfigInfo = new ToolboxJournalConfigViewModel(Config.Instance.ToolBox.Journal);

            // Only Reset notifications re-raise SelectedItems so bindings refresh; adds and
            // removes are ignored here.
            this.SelectedItems.CollectionChanged += this.SelectedItems_CollectionChanged;

            InitBlinkingTimer();
        }
        #endregion

        public bool IsSourceColumnVisible => true;

        protected override void OnDispose()
        {
            base.OnDispose();
            LoggerClass.Instance.UnSubscribeAllLogEvents(_logGuiWriter);
            _controller.UnsubscribeOnExecutionReport(OnExecutionReportReceived);
            // Stops the timer and detaches its tick so the dispatcher no longer calls into this
            // instance.
            ResetBlinkingTimer();
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.Action == NotifyCollectionChangedAction.Reset)
            {
                 this.RaisePropertyChanged(nameof(this.SelectedItems));
            }
        }

        private void OnExecutionReportReceived(Common.BusinessObjects.ExecutionReport er)
        {
            // A report is counted only when notifications are disabled and IsLastReportInRange is
            // true for it. Each counted report goes through the OctMsgCounter setter.
            if (Config.Instance.Trading.ShowTradeNotification == false) // Journal counts execution reports if trade notifications disabled
                if (er.IsLastReportInRange())
                    this.OctMsgCounter++;
        }

        #region DataMembers Properties
        /// <summary>
        /// Items is the writer's own collection, so Clear and reads act directly on the writer's
        /// buffer.
        /// </summary>
        public override ObservableCollectionExtended<LogItemsControlWriter.Item> Items => _logGuiWriter.Items;

        public DelegateCommand ChangeAutoArrangeGridCommand => _changeAutoArrangeGridCommand;

        private void OnChangeAutoArrangeGridCommand()
        {
            this.ToolboxConfigInfo.AutoArrange = !this.ToolboxConfigInfo.AutoArrange;
        }

        public DelegateCommand ChangeGridLinesVisibilityCommand => _changeGridLinesVisibilityCommand;

        private void OnChangeGridLinesVisibilityCommand()
        {
            this.ToolboxConfigInfo.GridLines = !this.ToolboxConfigInfo.GridLines;

        }

        public DelegateCommand CopySelectionToClipboardCommand => _copySelectionToClipboardCommand;

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // Any exception from the clipboard is swallowed, so a failed copy leaves no
                // visible trace.
                Clipboard.SetText(this.ToClipboardString());
            }
            catch
            {
                // can not copy clipboard string
            }
        }

        public DelegateCommand ClearCommand { get; }

        private void OnClearCommand()
        {
            try
            {
                // Clears the writer's collection; any exception is swallowed.
                this.Items.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one line per selected item in SelectedItems order: time, severity, source and
        /// message, separated by tabs. Lines are joined with newlines and there is no trailing
        /// newline. With no selection the result is an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            var sb = new StringBuilder();

            if (this.SelectedItems.Count > 0)
            {
                foreach (var msg in this.SelectedItems)
                {
                    if (sb.Length != 0)
                        sb.AppendLine();

                    sb.AppendFormat("{0}", msg.TimeStr);
                    sb.AppendFormat("\t{0}", msg.SeverityLevel);

                    // IsSourceColumnVisible is constant true, so the source field is always
                    // included.
                    if (IsSourceColumnVisible)
                    {
                        sb.AppendFormat("\t{0}", msg.Source);
                    }

                    sb.AppendFormat("\t{0}", msg.Message);
                }
            }

            return sb.ToString();
        }

        public ToolboxJournalConfigViewModel ToolboxConfigInfo => _toolboxConfigInfo;

        public bool IsSelected
        {
            get
            {
                lock (_locker)
                {
                    return _isSelected;
                }
            }

            set
            {
                lock (_locker)
                {
                    _isSelected = value;

                    // Selecting the journal clears the count through the OctMsgCounter setter,
                    // which also turns blinking off. Deselecting leaves the count unchanged.
                    if (value)
                        this.OctMsgCounter = 0;
                }
            }
        }

        public int OctMsgCounter
        {
            get
            {
                lock (_locker)
                {
                    return _octMsgCounter;
                }
            }
            set
            {
                lock (_locker)
                {
                    // While the journal is selected, any assigned value becomes 0. Example:
                    // unselected at 2, ++ gives 3; selected, ++ gives 0.
                    if (this.IsSelected)
                        _octMsgCounter = 0;
                    else
                        _octMsgCounter = value;

                    // Only the derived header properties are notified, not OctMsgCounter itself.
                    this.RaisePropertyChanged(nameof(this.HeaderUpperStr));
                    this.RaisePropertyChanged(nameof(this.ShowUpperStr));

                    // Each set with a positive count triggers the blink again, subject to the 250
                    // ms tolerance. A count of zero ends the blink at once.
                    this.IsBlinking = _octMsgCounter > 0;
                }
            }
        }

        public bool IsBlinking
        {
            get
            {
                lock (_locker)
                {
                    return _isBlinking;
                }
            }
            set
            {
                lock (_locker)
                {
                    // The restart happens on every true assignment, even while already blinking,
                    // so each new report extends the blink before the change check runs.
                    if (value)
                        StartBlinkingTimerUnsafe();

                    if (_isBlinking != value)
                    {
                        _isBlinking = value;
                        this.RaisePropertyChanged(nameof(this.IsBlinking));
                    }
                }
            }
        }

        public string HeaderUpperStr
        {
            get
            {
                lock (_locker)
                {
                    // Returns an empty string for zero or a negative count, otherwise the count in
                    // decimal.
                    if (this.OctMsgCounter < 1)
                        return string.Empty;
                    return this.OctMsgCounter.ToString();
                }
            }
        }

        public bool ShowUpperStr
        {
            get
            {
                lock (_locker)
                {
                    return this.OctMsgCounter > 0;
                }
            }
        }

        private void InitBlinkingTimer()
        {
            lock (_locker)
            {
                if (_blinkingTimer == null)
                {
                    // The DispatcherTimer runs its Tick on the dispatcher of the constructing
                    // thread, at background priority.
                    _blinkingTimer = new DispatcherTimer(DispatcherPriority.Background);
                    _blinkingTimer.Interval = _blinkingTimeSpan;
                    _blinkingTimer.Tick += this.BlinkingTimer_Tick;
                }
            }
        }

        private void ResetBlinkingTimer()
        {
            lock (_locker)
            {
                if (_blinkingTimer != null)
                {
                    _blinkingTimer.Stop();
                    _blinkingTimer.Tick -= this.BlinkingTimer_Tick;
                    _blinkingTimer = null;
                }
            }
        }

        /// <summary>
        /// Must be called while holding _locker, as the IsBlinking setter does. It does nothing
        /// once ResetBlinkingTimer has nulled the timer. Example: a start at 0 s is followed by an
        /// update at 0.2 s, which is ignored, and the blink ends at 4.7 s. An update at 1 s
        /// restarts the timer, and the blink ends at 5.7 s.
        /// </summary>
        private void StartBlinkingTimerUnsafe()
        {
            if (_blinkingTimer == null)
                return;

            var currTime = DateTime.UtcNow;

            if (currTime - _blinkingStartTime <= _toleranceInterval)
                return;

            _blinkingStartTime = currTime;

            // Stop followed by Start restarts the interval from now.
            _blinkingTimer.Stop();
            _blinkingTimer.Start();
        }

        private void BlinkingTimer_Tick(object sender, EventArgs e)
        {
            lock (_locker)
            {
                // Stopping makes each start fire only once. The count is not reset, so the badge
                // stays after the blink ends.
                _blinkingTimer?.Stop();
                this.IsBlinking = false;
            }
        }
        #endregion DataMembers Properties
    }
}
