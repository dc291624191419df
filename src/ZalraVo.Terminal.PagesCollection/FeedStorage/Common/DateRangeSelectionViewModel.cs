/*
 * Holds a selected date range From..To inside the bounds Min..Max, and exposes each date as a day
 * count from DateTime.MinValue for numeric binding. The From and To setters clamp into the bounds
 * and push the other end so that From never exceeds To. Reset sets the bounds from the 1970
 * default to the current trading-time moment rounded up to midnight, then selects the whole range.
 * UpdateBoundaries normalises new bounds to whole days and pulls the selection back only where it
 * fell outside them.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.FeedStorage.Common
{
    public class DateRangeSelectionViewModel : ViewModelBase
    {
        public static readonly DateTime DefaultMinDate = new DateTime(1970, 1, 1);

        private DateTime _min;
        private DateTime _max;
        private DateTime _from;
        private DateTime _to;

        public DateTime Min
        {
            get => _min;
            set
            {
                // Min and Max do not re-clamp From or To here; UpdateBoundaries does that
                // adjustment.
                if (_min == value)
                    return;

                _min = value;
                RaisePropertyChanged(nameof(Min));
                RaisePropertyChanged(nameof(MinDouble));
            }
        }

        public double MinDouble
        {
            get => ConvertToDouble(Min);
            set => Min = ConvertFromDouble(value);
        }

        public DateTime Max
        {
            get => _max;
            set
            {
                if (_max == value)
                    return;

                _max = value;
                RaisePropertyChanged(nameof(Max));
                RaisePropertyChanged(nameof(MaxDouble));
            }
        }

        public double MaxDouble
        {
            get => ConvertToDouble(Max);
            set => Max = ConvertFromDouble(value);
        }

        public DateTime From
        {
            get => _from;
            set
            {
                // The equality check runs on the raw value before clamping, so repeating the
                // current value never triggers any cascade.
                if (_from == value)
                    return;

                // Clamps against Max first and then Min, so if Min were later than Max the result
                // would be Min.
                if (value > Max)
                {
                    value = Max;
                }

                if (value < Min)
                {
                    value = Min;
                }

                // Pushes To forward before _from is stored; To's own check sees the old From,
                // which is not later than the new value, so this does not recurse back.
                if (To < value)
                {
                    To = value;
                }

                _from = value;
                RaisePropertyChanged(nameof(From));
                RaisePropertyChanged(nameof(FromDouble));
            }
        }

        public double FromDouble
        {
            get => ConvertToDouble(From);
            set => From = ConvertFromDouble(value);
        }

        public DateTime To
        {
            get => _to;
            set
            {
                if (_to == value)
                    return;

                if (value > Max)
                {
                    value = Max;
                }

                if (value < Min)
                {
                    value = Min;
                }

                // Mirror of From: moving To before From drags From back, keeping From <= To.
                if (From > value)
                {
                    From = value;
                }

                _to = value;
                RaisePropertyChanged(nameof(To));
                RaisePropertyChanged(nameof(ToDouble));
            }
        }

        public double ToDouble
        {
            get => ConvertToDouble(To);
            set => To = ConvertFromDouble(value);
        }

        public string DateTimeMask => TimeCommon.XamDateTimeEditorDateMask;

        public DateRangeSelectionViewModel()
        {
            Reset();
        }

        public void Reset()
        {
            // Uses the configured trade time kind for "now", and UpdateBoundaries rounds it up to
            // the next midnight so today is fully selectable.
            var maxDate = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            UpdateBoundaries(DefaultMinDate, maxDate);
            ResetSelectedRange();
        }

        public void ResetSelectedRange()
        {
            From = Min;
            To = Max;
        }

        /// <summary>
        /// Example: a min at 14:00 becomes that day's midnight, and a max at 09:30 becomes the
        /// following midnight. On the first Reset, From and To are still DateTime.MinValue, so From
        /// is raised to min, which also drags To up to min.
        /// </summary>
        public void UpdateBoundaries(DateTime min, DateTime max)
        {
            min = min.Date;
            max = max.DayCeiling();

            var selectedFrom = From;
            var selectedTill = To;

            Min = min;
            Max = max;

            // Only a selection start below the new min and a selection end above the new max are
            // moved; an in-bounds selection is kept as it was.
            if (selectedFrom < min)
            {
                From = min;
            }

            if (selectedTill > max)
            {
                To = max;
            }
        }

        /// <summary>
        /// Returns fractional days for times other than midnight; bounds are always midnights, so
        /// their values are whole numbers.
        /// </summary>
        private double ConvertToDouble(DateTime val)
        {
            return val.GetAbsoluteDay();
        }

        private DateTime ConvertFromDouble(double val)
        {
            // The cast truncates to whole days, so 740000.7 becomes day 740000 at midnight.
            return DateTimeExtensions.FromTotalDays((int)val);
        }
    }
}
