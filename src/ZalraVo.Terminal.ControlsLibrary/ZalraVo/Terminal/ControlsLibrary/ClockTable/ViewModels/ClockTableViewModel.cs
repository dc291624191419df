/*
 * Builds a table of trading-session rows, one for each configured city that has a main session,
 * optionally leaving out hidden cities. Every row is shifted to the UTC offset of the chosen time
 * kind: server, local, UTC or a custom zone. The time-kind list is rebuilt with localized labels
 * on language and session changes, and the chosen index lives in the clock panel config, so
 * selecting an item rebuilds the rows and refreshes the clock. A one-second dispatcher timer moves
 * a current-time marker through the day by splitting two star-sized grid widths. Controller events
 * are subscribed in the constructor and dropped in Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ControlsLibrary.ClockTable.ViewModels
{
    /// <summary>
    /// ViewModel for ClockTableControl
    /// </summary>
    public class ClockTableViewModel : CollectionViewModelBase<ClockTableItemViewModel>
    {
        /// <summary>
        /// Kept for the session lookup in GetUtcOffset and for unsubscribing in Reset.
        /// </summary>
        IController _controller;
        /// <summary>
        /// Offset for the selected time kind. InitItems refreshes it and UpdateCurrentTime adds it
        /// to UTC, so the clock and the rows use the same offset.
        /// </summary>
        TimeSpan _utcOffset; 
            
       
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controller"></param>
        public ClockTableViewModel(IController controller)
        {
            _controller = controller;
            SubscribeToControllerEvents();
            Init();
        }


        private void SubscribeToControllerEvents()
        {
            _controller.LanguageChanged += OnController_LanguageChanged;
            _controller.SubscribeOnFeedSessionUpdate(OnSessionUpdate);
            _controller.SubscribeOnTradeSessionUpdate(OnSessionUpdate);
            _controller.SubscribeOnCustomTimeZoneChanged(OnCustomTimeZoneChanged);
            _controller.SubscribeOnClockItemsVisibilityChanged(OnClockItemsVisibilityChanged);
        }

        private void UnsubscribeToControllerEvents()
        {
            _controller.LanguageChanged -= OnController_LanguageChanged;
            _controller.UnsubscribeOnFeedSessionUpdate(OnSessionUpdate);
            _controller.UnsubscribeOnTradeSessionUpdate(OnSessionUpdate);
            _controller.UnsubscribeOnCustomTimeZoneChanged(OnCustomTimeZoneChanged);
            _controller.UnsubscribeOnClockItemsVisibilityChanged(OnClockItemsVisibilityChanged);
        }

        private void OnController_LanguageChanged(object sender, EventArgs e)
        {
            // Labels in the time-kind list are localized, so the list is rebuilt before each row
            // relabels itself. Any exception is swallowed and stops the remaining rows.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                try
                {
                    InitTradeTimeKind();
                    foreach (ClockTableItemViewModel item in Items)
                    {
                        item.UpdateLanguage();
                    }
                }
                catch
                {
                }
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Updates with no info are ignored. The work is queued on the UI dispatcher, and the list
        /// is rebuilt because the server label and offset come from the latest session. Failures in
        /// InitItems are swallowed.
        /// </summary>
        private void OnSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            if (e == null || e.Info == null)
                return;

            Application.Current?.Dispatcher?.BeginInvoke((new Action(() =>
            {
                InitTradeTimeKind();

                if (Config.Instance.ClockPanelConfig.TimeKindSelectedIndex == (int)TradeTimeKind.Server)
                {
                    try
                    {
                        InitItems();
                    }
                    catch
                    {
                    }
                }
            })), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Runs on the raising thread, not through the dispatcher. Rebuilding the list refreshes
        /// the custom label from the new zone's display name.
        /// </summary>
        private void OnCustomTimeZoneChanged(object sender, EventArgs e)
        {
            InitTradeTimeKind();

            if (Config.Instance.ClockPanelConfig.TimeKindSelectedIndex == (int) TradeTimeKind.custom)
            {
                try
                {
                    InitItems();
                }
                catch
                {
                }
            }
        }

        private void OnClockItemsVisibilityChanged(object sender, EventArgs e)
        {
            // When all cities are shown, changes to hidden cities do not alter the rows, so there
            // is nothing to rebuild.
            if (!IsShowSelectedOnly)
                return;

            try
            {
                InitItems();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initialization
        /// </summary>
        private void Init()
        {
            // InitTradeTimeKind reselects the stored kind, and that setter builds rows before
            // IsShowSelectedOnly is loaded; the later InitItems rebuilds them with the loaded
            // flag. The clock is set once before the timer starts, so the first values appear
            // without waiting a second.
            InitTradeTimeKind();
            InitSelectedOnly();
            InitItems();
            UpdateCurrentTime();
            InitTimer();
        }

        private void InitSelectedOnly()
        {
            // Writes the field rather than the property, so loading the flag neither rebuilds rows
            // nor writes the same value back to config.
            _isShowSelectedOnly = Config.Instance.ClockPanelConfig.IsShowSelectedOnlyInClockTable;
            RaisePropertyChanged("IsShowSelectedOnly");
        }

        public void InitItems()
        {
            // The stored list index is cast straight to TradeTimeKind to pick the offset.
            _utcOffset = GetUtcOffset((TradeTimeKind) Config.Instance.ClockPanelConfig.TimeKindSelectedIndex);
            Items.Clear();

            foreach (var city in ClockPanelConfig.GetCities())
            {
                // Hidden cities are dropped only in show-selected-only mode; cities without a main
                // session never get a row.
                if (Config.Instance.ClockPanelConfig.HiddenCities.Any(s => s == city.City) && _isShowSelectedOnly)
                    continue;

                if (city.MainSession != null)
                    Items.Add(new ClockTableItemViewModel(city, _utcOffset));
            }
        }

        private bool _isShowSelectedOnly;
        public bool IsShowSelectedOnly
        {
            get { return _isShowSelectedOnly; }
            set
            {
                // A real change rebuilds the rows with the new filter and saves the flag to
                // config.
                if (_isShowSelectedOnly != value)
                    {
                        _isShowSelectedOnly = value;
                        RaisePropertyChanged("IsShowSelectedOnly");
                    InitItems();
                    Config.Instance.ClockPanelConfig.IsShowSelectedOnlyInClockTable = value;
                }
                }
            }
            
        DispatcherTimer _timer;
        private void InitTimer()
        {
            // The timer is created only when none exists, and it starts ticking at once.
            if (_timer == null)
            {
                _timer = new DispatcherTimer();
                _timer.Tick += TimerOnTick;
                _timer.Interval = TimeSpan.FromSeconds(1);
                _timer.Start();
            }
        }

        private void ResetTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                // Nothing restarts the timer after this, since InitTimer is only reached through
                // the constructor.
                _timer.Tick -= TimerOnTick;
                _timer = null;
            }
        }

        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            UpdateCurrentTime();
        }

        private string _currentUtcTime;
        public string CurrentUtcTime
        {
            get { return _currentUtcTime; }
            set
            {
                if (_currentUtcTime != value)
                {
                    _currentUtcTime = value;
                    RaisePropertyChanged("CurrentUtcTime");
                }
            }
        }

        private void UpdateCurrentTime()
        {
            DateTime now = DateTime.UtcNow;
            // At 13:30:15 UTC with a +3 hour offset the clock shows 16:30:15 and allMinutes is
            // 990. The two star widths are then 990 and MinutesInDay minus 990, so the marker
            // between them sits at that share of the day. The int cast drops the seconds.
            now = now + _utcOffset;
            CurrentUtcTime = string.Format("{0:HH:mm:ss}", now);
            int allMinutes =(int)(now - now.Date).TotalMinutes;
            BeforeCurrentTimeRangeWidth = new GridLength(allMinutes, GridUnitType.Star);
            AfterCurrentTimeRangeWidth = new GridLength(TimeRange.MinutesInDay -allMinutes, GridUnitType.Star);
        }

        private GridLength _beforeCurrentTimeRangeWidth;
        /// <summary>
        /// Raises a change notification on every set, so each tick notifies even when the minute
        /// has not moved.
        /// </summary>
        public GridLength BeforeCurrentTimeRangeWidth
        {
            get { return _beforeCurrentTimeRangeWidth; }
            set
            {
                _beforeCurrentTimeRangeWidth = value;
                RaisePropertyChanged("BeforeCurrentTimeRangeWidth");
            }
        }

        private GridLength _afterCurrentTimeRangeWidth;
        public GridLength AfterCurrentTimeRangeWidth
        {
            get { return _afterCurrentTimeRangeWidth; }
            set
            {
                _afterCurrentTimeRangeWidth = value;
                RaisePropertyChanged("AfterCurrentTimeRangeWidth");
            }
        }

        private ObservableCollection<TradeTimeKindItem> _tradeTimeKindList =
            new ObservableCollection<TradeTimeKindItem>();
        /// <summary>
        /// The custom kind is labelled with the configured custom zone's display name, which is
        /// null when none is set. UTC shows its plain localized name, and every other kind formats
        /// its name with its current offset.
        /// </summary>
        private void InitTradeTimeKind()
        {
            List<TradeTimeKindItem> tmpKindItems = new List<TradeTimeKindItem>();
            string tmpStrToBind = LocalizeDictionary.GetLocalizedString("Strings",
                "fmtStrTimeKindWithOffset", null);

            foreach (TradeTimeKind tmpTimeKind in Enum.GetValues(typeof(TradeTimeKind)))
            {
                string tmpString = LocalizeDictionary.GetLocalizedString("Strings", tmpTimeKind.ToString(), null);
                TimeSpan tmpSpan = GetUtcOffset(tmpTimeKind);

                if (tmpTimeKind == TradeTimeKind.custom)
                    tmpString = Config.Instance.Trading.CustomTimeZoneInfo?.DisplayName;
                else if (tmpTimeKind != TradeTimeKind.UTC)
                    tmpString = string.Format(tmpStrToBind, tmpString, TimeCommon.OffsetToHhMmString(tmpSpan));

                tmpKindItems.Add(new TradeTimeKindItem(){TimeKind = tmpTimeKind, DisplayString = tmpString});
            }

            // The same collection instance is cleared and refilled, so existing bindings keep
            // working.
            TradeTimeKindList.Clear();
            foreach (var item in tmpKindItems)
            {
                TradeTimeKindList.Add(item);
            }

            int selectedIndex = Config.Instance.ClockPanelConfig.TimeKindSelectedIndex;
            if (TradeTimeKindList != null && selectedIndex >= 0 && selectedIndex < TradeTimeKindList.Count)
            {
                // Assigning through the setter rebuilds the rows and the clock; an out-of-range
                // stored index leaves the selection untouched.
                TimeKindSelectedItem = TradeTimeKindList[selectedIndex];
            }
        }

        public ObservableCollection<TradeTimeKindItem> TradeTimeKindList
        {
            get { return _tradeTimeKindList; }
            set
            {
                _tradeTimeKindList = value;
                RaisePropertyChanged("TradeTimeKindList");
            }
        }

        public TradeTimeKindItem _timeKindSelectedItem;
        /// <summary>
        /// The getter reads the stored index rather than the backing field, so the selection
        /// survives the list being rebuilt with new item instances.
        /// </summary>
        public TradeTimeKindItem TimeKindSelectedItem
        {
            get
            {
                int selectedIndex = Config.Instance.ClockPanelConfig.TimeKindSelectedIndex;
                if (TradeTimeKindList != null && selectedIndex >= 0 && selectedIndex < TradeTimeKindList.Count)
                {
                    return TradeTimeKindList[selectedIndex];
                }
                return null;
            }

            set
            {
                // Matching is by reference against the current list; a null item or one not in the
                // list is ignored.
                if (TradeTimeKindList != null && value != null)
                {
                    for (int i = 0; i < TradeTimeKindList.Count; i++)
                    {
                        if (value == TradeTimeKindList[i])
                        {
                            _timeKindSelectedItem = value;
                            Config.Instance.ClockPanelConfig.TimeKindSelectedIndex = i;
                            InitItems();
                            UpdateCurrentTime();
                            RaisePropertyChanged("TimeKindSelectedItem");
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Server falls back to zero unless the latest trade session is open, and it uses whole
        /// hours, so 3 gives 03:00. Local uses the machine's offset at this instant, so it follows
        /// daylight saving. Custom falls back to zero when no custom zone is set.
        /// </summary>
        private TimeSpan GetUtcOffset(TradeTimeKind timeKind)
        {
            switch (timeKind)
            {
                case TradeTimeKind.Server:
                    SessionInfo info = _controller.GetTradeSessionInfo().LatestSessionInfo;
                    if (info == null || info.Status != SessionStatus.Open)
                        goto default;
                    return TimeSpan.FromHours(info.ServerTimeZoneOffset);
                case TradeTimeKind.Local:
                    return TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
                case TradeTimeKind.custom:
                    if (TimeCommon.CustomTimeZoneInfo == null)
                        goto default;
                    return Config.Instance.Trading.GetCustomTimeZoneToUtcOffset();
                case TradeTimeKind.UTC:
                default:
                    return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Resets up necessary things.
        /// </summary>
        public void Reset()
        {
            // Rows are kept; only ticking and event handling stop.
            ResetTimer();
            UnsubscribeToControllerEvents();
        }
    }
}
