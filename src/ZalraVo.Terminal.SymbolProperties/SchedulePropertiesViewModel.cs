/*
 * Builds a seven-day schedule that starts today, using the configured trade time kind, and lays
 * out each day as consecutive status ranges from its start up to 24:00. Init clears Items, creates
 * the seven day rows, and then works in one of two ways. With no pause periods, it fills each day
 * with one OpenMain range. Otherwise it places each pause, fills the gaps before pauses and after
 * the last one with OpenMain, and merges neighbouring ranges of equal status. Copying is split in
 * two: the command only raises CopyToClipboard, while ToClipboardString builds the text from the
 * selected rows.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class SchedulePropertiesViewModel : CollectionViewModelBase<ScheduleItemViewModel>
    {
        /// <summary>
        /// These two values bound every day. Hours24 is a full day's TimeSpan and serves as the end
        /// of each day's last range.
        /// </summary>
        private static TimeSpan Hours0 = new TimeSpan(0, 0, 0);
        private static TimeSpan Hours24 = new TimeSpan(24, 0, 0);

        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        /// <summary>
        /// Raised by the copy command. Whatever subscribes performs the actual clipboard write.
        /// </summary>
        internal event Action CopyToClipboard;

        public SchedulePropertiesViewModel()
        {
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand);
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        internal void Clear()
        {
            if (Items.Count > 0)
            {
                Items.Clear();
            }
        }

        internal void Init(StatusGroupInfo currentStatusGroup, List<PausePeriod> periods)
        {
            Items.Clear();

            // Items[0] is today's weekday, so index i in Items is also "days after today". The
            // pause offsets computed below rely on this.
            DateTime today = TimeCommon.TodayDateAccordingTimeKind(TradeTimeKind);

            InitializeSchedule(today.DayOfWeek);

            // Today's first open range normally starts at midnight. If the current status group's
            // range starts later than today's date value, its time of day is used instead; for
            // example, a start at 09:30 makes today begin at 09:30.
            TimeSpan startTime = Hours0;
            if (currentStatusGroup != null)
            {
                if (currentStatusGroup.CurrDateRange.StartTime.HasValue)
                {
                    DateTime startDateTime = TimeCommon.UtcToTimeKind(currentStatusGroup.CurrDateRange.StartTime.Value, Config.Instance.Trading.TradeTimeKind);
                    if (startDateTime > today)
                    {
                        startTime = startDateTime.TimeOfDay;
                    }
                }
            }

            // With no pauses, each day is a single OpenMain range. Today's range runs from
            // startTime to 24:00, and every other day runs from 00:00 to 24:00.
            if (periods == null || periods.Count == 0)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    TimeSpan start = i == 0 ? startTime : Hours0;
                    if (start < Hours24)
                    {
                        Items[i].TimeRanges.Add(new TimeRangeExt(start, Hours24) { SessionStatus = SymbolSessionStatus.OpenMain });
                    }
                }
            }
            else
            {
                foreach (PausePeriod period in periods)
                {
                    SymbolSessionStatus status = period.DisabledFeatures.GetClientSymbolSessionStatus();
                    // These are day offsets from today. For example, a pause from tomorrow 22:00
                    // to the day after at 02:00 gives fromDay 1 and toDay 2.
                    int fromDay = (period.StartTime.Date - today.Date).Days;
                    int toDay = (period.EndTime.Date - today.Date).Days;

                    // Only hours, minutes and seconds are kept, so fractions of a second are
                    // dropped.
                    TimeSpan start = new TimeSpan(period.StartTime.Hour, period.StartTime.Minute, period.StartTime.Second);
                    TimeSpan end = new TimeSpan(period.EndTime.Hour, period.EndTime.Minute, period.EndTime.Second);

                    // Walks every day the pause touches. Offsets before today or past the seventh
                    // day are skipped, so only the part of a pause that falls inside the week is
                    // drawn.
                    for (int i = fromDay; i < toDay + 1; i++)
                    {
                        if (i < 0 || i >= Items.Count)
                        {
                            continue;
                        }
                        // On the pause's first day, the gap before it is filled with OpenMain.
                        // That gap starts at the day's start (startTime for today) when the day is
                        // still empty, or otherwise at the last range's end. For example, an empty
                        // Tuesday with a pause from 12:00 to 13:00 first gets 00:00–12:00
                        // OpenMain.
                        if (i == fromDay)
                        {
                            if (!Items[i].TimeRanges.Any())
                            {
                                TimeSpan startOpenSessionTimeRange = i == 0 ? startTime : Hours0;
                                if (start > startOpenSessionTimeRange)
                                {
                                    Items[i].TimeRanges.Add(new TimeRangeExt(startOpenSessionTimeRange, start) { SessionStatus = SymbolSessionStatus.OpenMain });
                                }
                            }
                            else
                            {
                                TimeRangeExt lastTimeRange = Items[i].TimeRanges.Last();
                                if (lastTimeRange.End < start)
                                {
                                    Items[i].TimeRanges.Add(new TimeRangeExt(lastTimeRange.End, start) { SessionStatus = SymbolSessionStatus.OpenMain });
                                }
                            }
                            // For a pause inside a single day, a last range with the same status
                            // is stretched to the pause end instead of adding a new range. The
                            // continue then ends the loop, because i already equals toDay.
                            if (i == toDay)
                            {
                                if (Items[i].TimeRanges.Count > 0)
                                {
                                    List<TimeRangeExt> list = Items[i].TimeRanges;
                                    if (list[list.Count - 1].SessionStatus == status)
                                    {
                                        List<TimeRangeExt> list2 = Items[i].TimeRanges;
                                        list2[list2.Count - 1].End = end;
                                        continue;
                                    }
                                }
                                Items[i].TimeRanges.Add(new TimeRangeExt(start, end) { SessionStatus = status });

                            }
                            else if (i < toDay && start < Hours24)
                            {
                                // On the first day of a pause that spans several days, the pause
                                // runs to 24:00.
                                Items[i].TimeRanges.Add(new TimeRangeExt(start, Hours24) { SessionStatus = status });
                            }
                        }
                        else if (i > fromDay && i < toDay)
                        {
                            // Days strictly between the pause's first and last day are covered by
                            // the pause for the whole day.
                            Items[i].TimeRanges.Add(new TimeRangeExt(Hours0, Hours24) { SessionStatus = status });
                        }
                        else if (i > fromDay && i == toDay && end > Hours0)
                        {
                            // On the last day, the pause runs from midnight to its end. A pause
                            // that ends exactly at 00:00 adds nothing to that day.
                            Items[i].TimeRanges.Add(new TimeRangeExt(Hours0, end) { SessionStatus = status });
                        }
                    }
                }
                // This second pass closes every day up to 24:00. An empty day becomes one OpenMain
                // range, starting at startTime for today. A day ending early either has its
                // OpenMain last range stretched, or gets a new OpenMain range appended; for
                // example, a Tuesday ending with a pause at 13:00 gains 13:00–24:00.
                for (int i = 0; i < Items.Count; i++)
                {
                    ScheduleItemViewModel item = Items[i];
                    if (!item.TimeRanges.Any())
                    {
                        TimeSpan start = i == 0 ? startTime : Hours0;
                        if (start < Hours24)
                        {
                            item.TimeRanges.Add(new TimeRangeExt(start, Hours24) { SessionStatus = SymbolSessionStatus.OpenMain });
                        }
                    }
                    else
                    {
                        TimeRangeExt lastTimeRange = item.TimeRanges.Last();
                        if (lastTimeRange.End != Hours24)
                        {
                            if (lastTimeRange.SessionStatus == SymbolSessionStatus.OpenMain)
                            {
                                lastTimeRange.End = Hours24;
                            }
                            else
                            {
                                item.TimeRanges.Add(new TimeRangeExt(lastTimeRange.End, Hours24) { SessionStatus = SymbolSessionStatus.OpenMain });
                            }
                        }
                    }
                }
                // This last pass merges adjacent ranges with equal status. It walks backwards so
                // that RemoveAt never shifts indices it has yet to visit. For example, OpenMain
                // 00:00–12:00 followed by OpenMain 12:00–13:00 becomes a single range from 00:00
                // to 13:00.
                foreach (ScheduleItemViewModel item in Items)
                {
                    if (item.TimeRanges.Count >= 2)
                    {
                        for (int i = item.TimeRanges.Count - 1; i >= 1; i--)
                        {
                            if (item.TimeRanges[i].SessionStatus == item.TimeRanges[i - 1].SessionStatus)
                            {
                                item.TimeRanges[i - 1].End = item.TimeRanges[i].End;
                                item.TimeRanges.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The weekdays wrap modulo 7. Starting from Friday (5), for example, the order is Friday,
        /// Saturday, Sunday (0), Monday, and so on through Thursday.
        /// </summary>
        private void InitializeSchedule(DayOfWeek startDayOfWeek = DayOfWeek.Monday)
        {
            for (int i = 0; i < 7; i++)
            {
                Items.Add(new ScheduleItemViewModel() { DayOfWeek = (DayOfWeek)(((int)startDayOfWeek + i) % 7) });
            }
        }

        private TradeTimeKind TradeTimeKind
        {
            get { return Config.Instance.Trading.TradeTimeKind; }
        }

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        private void OnCopySelectionToClipboardCommand()
        {
            CopyToClipboard?.Invoke();
        }

        /// <summary>
        /// Returns an empty string when nothing is selected. The optional header is two line breaks
        /// followed by the localized title. Because the header leaves the builder non-empty, the
        /// first row then starts on its own line. Rows appear in SelectedItems order.
        /// </summary>
        public string ToClipboardString(bool isAddHeader)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (SelectedItems.Count > 0)
            {
                if (isAddHeader)
                {
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "symbolSchedule"));
                }
                foreach (ScheduleItemViewModel item in SelectedItems)
                {
                    item.AppendToClipboardString(sb);
                }
            }
            return sb.ToString();
        }
    }
}
