/*
 * Edits an order that opens at a chosen future time, on top of the OCO editor's fields. OpenAtTime
 * starts one hour after the trade-time clock's current time. Its setter re-announces both validity
 * flags, and their getters recompute against the current time but call OnDataChanged only when the
 * result flips. A one-second DispatcherTimer, started and stopped by VisibilityChanged,
 * re-announces IsOpenAtTimeValid so a bound view re-reads it and sees when the open time has
 * passed. Reset stops and drops the timer, after which VisibilityChanged does nothing.
 */
using System;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels
{
    public class ObdOrderEditorViewModel : OcoOrderEditorViewModel
    {
        private DispatcherTimer _timer;
        private DateTime _openAtTime;

        /// <summary>
        /// These hold the last computed results, so OnDataChanged runs only when a result changes
        /// and not on every read.
        /// </summary>
        private bool _isOpenAtTimeValid;
        private bool _isExpirationValid;

        public ObdOrderEditorViewModel()
        {
            IsTopHorizontalLineVisible = false;
            IsBottomHorizontalLineVisible = false;

            _openAtTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind).AddMinutes(60);

            InitTimer();
        }

        public DateTime OpenAtTime
        {
            get { return _openAtTime; }
            set
            {
                if (_openAtTime != value)
                {
                    _openAtTime = value;
                    RaisePropertyChanged(nameof(OpenAtTime));
                    RaisePropertyChanged(nameof(IsOpenAtTimeValid));
                    RaisePropertyChanged(nameof(IsExpirationValid));
                }
            }
        }

        public bool IsOpenAtTimeValid
        {
            get
            {
                var isValid = _openAtTime > TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                if (_isOpenAtTimeValid != isValid)
                {
                    _isOpenAtTimeValid = isValid;
                    OnDataChanged();
                }
                return _isOpenAtTimeValid;
            }
        }
        public override bool IsExpirationValid
        {
            get
            {
                if (OrderType == OrderType.Market) return true;

                // A null ExpirationTime makes the lifted comparison false, so the result is true.
                // With expiration at 10:00 and open at 10:00 the order is invalid, because
                // expiration must be strictly later than the open time.
                var isValid = IsExpirationTimeEnabled ? !(ExpirationTime <= OpenAtTime) : true;
                if (_isExpirationValid != isValid)
                {
                    _isExpirationValid = isValid;
                    OnDataChanged();
                }
                return _isExpirationValid;

            }
        }

        private void InitTimer()
        {
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(IsOpenAtTimeValid));
        }

        public override void Reset()
        {
            base.Reset();
            ResetTimer();
        }

        private void ResetTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= Timer_Tick;
                // Once the field is null, VisibilityChanged and any later Reset call skip the
                // timer.
                _timer = null;
            }
        }

        internal void VisibilityChanged(bool isObdVisible)
        {
            if (_timer != null)
            {
                if(isObdVisible)
                    _timer.Start();
                else
                    _timer.Stop();
            }
        }

        protected override void EnableExpirationCalendar()
        {
            if (IsExpirationTimeEnabled)
            {
                // Reading IsOpenAtTimeValid here may itself raise OnDataChanged. The default
                // expiration is one day after the open time, or one day after now if the open time
                // has already passed.
                if(IsOpenAtTimeValid)
                    ExpirationTime = OpenAtTime.AddDays(1);
                else
                    ExpirationTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind).AddDays(1);
            }
            else
                ExpirationTime = null;
        }
    }
}
