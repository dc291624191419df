/*
 * Edits the date range used by the history filter, either through a combo of named periods or two
 * nullable date editors bound to dependency properties. Picking a named period fills the dates
 * from GetBeginning and GetEnding relative to the time passed to the constructor. Editing a date
 * by hand switches the combo to AllHistory, and the _checkValueChanged flag stops the dialog's own
 * date writes from doing the same. The OK button saves From and To into Config, looks for the
 * named period whose bounds match those dates, and saves that period too.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection
{
    public partial class HistoryPeriodDialog : Window
    {
        public static readonly DependencyProperty CustomDateEnabledProperty = DependencyProperty.Register("CustomDateEnabled", typeof(bool), typeof(HistoryPeriodDialog), new PropertyMetadata(false));
        /// <summary>
        /// Static field initializers run once when the type is initialized, so these defaults
        /// reflect the Config filter at that moment and not later changes.
        /// </summary>
        public static readonly DependencyProperty FromDateTimeProperty = DependencyProperty.Register("FromDateTime", typeof(DateTime?), typeof(HistoryPeriodDialog), new PropertyMetadata(Config.Instance.ToolBox.History.Filter.From));
        public static readonly DependencyProperty ToDateTimeProperty = DependencyProperty.Register("ToDateTime", typeof(DateTime?), typeof(HistoryPeriodDialog), new PropertyMetadata(Config.Instance.ToolBox.History.Filter.To));
        /// <summary>
        /// Reference time from which every period's beginning and ending are computed.
        /// </summary>
        private DateTime _currentDateTime;
        /// <summary>
        /// While true, a change from the date editor resets the combo to AllHistory.
        /// </summary>
        private bool _checkValueChanged;

        public bool CustomDateEnabled
        {
            get { return (bool)GetValue(CustomDateEnabledProperty); }
            set { SetValue(CustomDateEnabledProperty, value); }
        }

        public DateTime? FromDateTime
        {
            get { return (DateTime?)GetValue(FromDateTimeProperty); }
            set { SetValue(FromDateTimeProperty, value); }
        }

        public DateTime? ToDateTime
        {
            get { return (DateTime?)GetValue(ToDateTimeProperty); }
            set { SetValue(ToDateTimeProperty, value); }
        }


        /// <summary>
        /// To return history period type of the selected time range
        /// </summary>
        public HistoryPeriod Period
        {
            get
            {
                // These indexes must follow the combo's item order. For example, index 10 gives
                // Min5, and -1 or any unlisted index gives SelectedPeriod.
                switch (periodCombo.SelectedIndex)
                {
                    case 0: return HistoryPeriod.Today;
                    case 1: return HistoryPeriod.ThisWeek;
                    case 2: return HistoryPeriod.ThisMonth;
                    case 3: return HistoryPeriod.Days7;
                    case 4: return HistoryPeriod.Days30;
                    case 5: return HistoryPeriod.Days90;
                    case 6: return HistoryPeriod.Days180;
                    case 7: return HistoryPeriod.Days360;
                    case 8: return HistoryPeriod.Days720;
                    case 9: return HistoryPeriod.ThisYear;
                    case 10: return HistoryPeriod.Min5;
                    case 11: return HistoryPeriod.Min15;
                    case 12: return HistoryPeriod.AllHistory;
                    default: return HistoryPeriod.SelectedPeriod;
                }
            }
            set
            {
                switch (value)
                {
                    case HistoryPeriod.Today: periodCombo.SelectedIndex = 0; break;
                    case HistoryPeriod.ThisWeek: periodCombo.SelectedIndex = 1; break;
                    case HistoryPeriod.ThisMonth: periodCombo.SelectedIndex = 2; break;
                    case HistoryPeriod.Days7: periodCombo.SelectedIndex = 3; break;
                    case HistoryPeriod.Days30: periodCombo.SelectedIndex = 4; break;
                    case HistoryPeriod.Days90: periodCombo.SelectedIndex = 5; break;
                    case HistoryPeriod.Days180: periodCombo.SelectedIndex = 6; break;
                    case HistoryPeriod.Days360: periodCombo.SelectedIndex = 7; break;
                    case HistoryPeriod.Days720: periodCombo.SelectedIndex = 8; break;
                    case HistoryPeriod.ThisYear: periodCombo.SelectedIndex = 9; break;
                    case HistoryPeriod.Min5: periodCombo.SelectedIndex = 10; break;
                    case HistoryPeriod.Min15: periodCombo.SelectedIndex = 11; break;
                    case HistoryPeriod.AllHistory: periodCombo.SelectedIndex = 12; break;
                    // Values without a combo item, SelectedPeriod among them, clear the selection,
                    // and the selection change handler then returns early.
                    default: periodCombo.SelectedIndex = -1; break;
                }
            }
        }

        /// <summary>
        /// The reference time and the flag are set before InitializeComponent, so handlers that
        /// fire during loading already see them.
        /// </summary>
        public HistoryPeriodDialog(DateTime currentDateTime)
        {
            _currentDateTime = currentDateTime;
            _checkValueChanged = true;
            DataContext = this;
            CustomDateEnabled = true;
            InitializeComponent();
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // Lowered so that date writes caused by the Period assignments below do not switch the
            // combo to AllHistory.
            _checkValueChanged = false;

            Config.Instance.ToolBox.History.Filter.From = FromDateTime == null ? null : FromDateTime;
            Config.Instance.ToolBox.History.Filter.To = ToDateTime == null ? null : ToDateTime;

            // The chosen dates are the selected period when one date is missing or the dates match
            // no named period.
            Period = HistoryPeriod.SelectedPeriod;

            if (FromDateTime != null && ToDateTime != null)
            {
                // Periods are tried in enum declaration order, and the first one whose bounds
                // equal the chosen dates wins.
                var historyperiods = Enum.GetValues(typeof(HistoryPeriod));

                foreach (HistoryPeriod period in historyperiods)
                {
                    var beg = period.GetBeginning(_currentDateTime);
                    var end = period.GetEnding(_currentDateTime);

                    // Subtracting Millisecond removes the millisecond part. For example,
                    // 10:00:00.250 and 10:00:00.000 compare as equal, although ticks below one
                    // millisecond still count.
                    if (DateTime.Compare(beg.AddMilliseconds(-beg.Millisecond), ((DateTime)FromDateTime).AddMilliseconds(-FromDateTime.Value.Millisecond)) == 0 &&
                        DateTime.Compare(end.AddMilliseconds(-end.Millisecond), ((DateTime)ToDateTime).AddMilliseconds(-ToDateTime.Value.Millisecond)) == 0)
                    {
                        Period = period;
                        break;
                    }
                }
            }
            else if (FromDateTime == null && ToDateTime == null)
            {
                // With both dates cleared the filter falls back to Min15 rather than AllHistory.
                Period = HistoryPeriod.Min15;
            }
            // Saves the matched period, or SelectedPeriod or Min15 from the rules above.
            Config.Instance.ToolBox.History.Filter.Period = Period;

            this.Close();
        }

        private void periodCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A deselection, such as setting index -1, adds no item and changes nothing.
            if (e.AddedItems.Count <= 0)
                return;

            HistoryPeriod historyPeriod;

            // Items that carry a period name fill in the dates. AllHistory keeps whatever dates are
            // already in the editors.
            if (e.AddedItems[0] is DateTimeRangeFromBeggining dateTimeRangeFromBeggining)
            {
                // The item's historyPeriod text must be a HistoryPeriod name, or Enum.Parse
                // throws.
                historyPeriod = (HistoryPeriod)Enum.Parse(typeof(HistoryPeriod), dateTimeRangeFromBeggining.historyPeriod);

                if (historyPeriod != HistoryPeriod.AllHistory)
                {
                    // Raising the flag stops these writes from reaching dtpToDate_ValueChanged, so
                    // the combo is not reset to AllHistory.
                    _checkValueChanged = false;
                    FromDateTime = historyPeriod.GetBeginning(_currentDateTime);
                    ToDateTime = historyPeriod.GetEnding(_currentDateTime);
                    _checkValueChanged = true;
                }
            }
            else
            {
                // Items without a period name fall back to the saved filter period, select it, and
                // refill the dates from it.
                historyPeriod = Config.Instance.ToolBox.History.Filter.Period;
                Period = historyPeriod;

                _checkValueChanged = false;
                FromDateTime = historyPeriod.GetBeginning(_currentDateTime);
                ToDateTime = historyPeriod.GetEnding(_currentDateTime);
                _checkValueChanged = true;
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Raised by the date editor's value change, including writes made by this class while the
        /// flag is still true.
        /// </summary>
        private void dtpToDate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Hand-edited dates mean the range no longer matches a named period, so the combo
            // shows AllHistory.
            if (_checkValueChanged)
                Period = HistoryPeriod.AllHistory;
        }
    }
}
