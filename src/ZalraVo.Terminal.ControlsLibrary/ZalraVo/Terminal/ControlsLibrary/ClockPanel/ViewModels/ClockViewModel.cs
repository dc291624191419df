/*
 * Drives one clock entry by holding its current time in a configured time zone, localized place
 * names and three mutually exclusive session flags. UpdateTime converts the current UTC time into
 * TimeZoneInf. The Time setter stores the value only when the hour or minute changes, then raises
 * notifications and recomputes the session flags from the MainSession, PreMarketTrading and
 * PostCloseSession ranges. UpdateLanguage re-raises the properties built from LocalizeDictionary
 * lookups so bindings pick up new text.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ControlsLibrary.ClockPanel.ViewModels
{
    public class ClockViewModel : ViewModelBase
    {
        private DateTime _time;
        private bool _isMainSession;
        private bool _isAdditionalSession;
        /// <summary>
        /// Starts true so the view shows the no-session state before any time has been stored.
        /// </summary>
        private bool _isNoAnySession = true;

        /// <summary>
        /// TimeZoneInf must be assigned first, because TimeZoneInfo.ConvertTimeFromUtc throws
        /// ArgumentNullException for a null zone.
        /// </summary>
        internal void UpdateTime()
        {
            Time = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInf);
        }

        /// <summary>
        /// Country, City, CityCountry and PropertyNames are computed on every read, so raising
        /// their names makes bindings fetch the text again in the current culture.
        /// </summary>
        internal void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Country));
            RaisePropertyChanged(nameof(City));
            RaisePropertyChanged(nameof(CityCountry));
            RaisePropertyChanged(nameof(PropertyNames));
        }

        public DateTime Time
        {
            get => _time;
            set
            {
                // Only hour and minute are compared, so calling UpdateTime every second notifies
                // at most once a minute. For example, 10:15:05 then 10:15:59 leaves the value
                // unchanged, and 10:16:00 replaces it. A first value at 00:00 matches the default
                // field and is not stored.
                if (_time.Hour != value.Hour || _time.Minute != value.Minute)
                {
                    _time = value;
                    RaisePropertyChanged(nameof(Time));
                    RaisePropertyChanged(nameof(TimeStr));

                    // Session flags are re-evaluated only here, so they change at most once per
                    // minute.
                    UpdateStatusImage();
                }
            }
        }
        public string TimeStr => Time.ToString(TimeCommon.HourMinuteFormat);

        public string CountryKey { get; set; }
        /// <summary>
        /// A null or empty key gives null without a dictionary lookup.
        /// </summary>
        public string Country => string.IsNullOrEmpty(CountryKey)
            ? null
            : LocalizeDictionary.GetLocalizedString("Strings", CountryKey);

        public string CityKey { get; set; }
        public string City => string.IsNullOrEmpty(CityKey)
            ? null
            : LocalizeDictionary.GetLocalizedString("Strings", CityKey);


        public string Stock { get; set; }
        public string OperatingMic { get; set; }
        public string Schedule { get; set; }

        public TimeRange MainSession { get; set; }
        public TimeRange PreMarketTrading { get; set; }
        public TimeRange PostCloseSession { get; set; }
        public TimeZoneInfo TimeZoneInf { get; set; }

        /// <summary>
        /// Shown only when a country key resolves to non-empty text.
        /// </summary>
        public bool IsToolTipVisible => !string.IsNullOrEmpty(Country);

        /// <summary>
        /// Example: City "Paris" and Country "France" give "Paris, France". City alone gives
        /// "Paris". If both are empty, the result is null.
        /// </summary>
        public string CityCountry
        {
            get
            {
                if (!string.IsNullOrEmpty(City) && !string.IsNullOrEmpty(Country))
                {
                    return $"{City}, {Country}";
                }
                if (!string.IsNullOrEmpty(City))
                {
                    return City;
                }
                if (!string.IsNullOrEmpty(Country))
                {
                    return Country;
                }

                return null;
            }
        }
        /// <summary>
        /// Builds a new list on every read. With OperatingMic "ABC" and Stock "Main", the first
        /// entry is "ABC - Main". Schedule and the pre-market and post-close ranges follow, each
        /// with a localized label. MainSession is not listed.
        /// </summary>
        public List<string> PropertyNames
        {
            get
            {
                List<string> names = new();

                if (!string.IsNullOrEmpty(OperatingMic) && !string.IsNullOrEmpty(Stock))
                {
                    names.Add($"{OperatingMic} - {Stock}");
                }
                else if (!string.IsNullOrEmpty(OperatingMic))
                {
                    names.Add(OperatingMic);
                }
                else if (!string.IsNullOrEmpty(Stock))
                {
                    names.Add(Stock);
                }

                if (!string.IsNullOrEmpty(Schedule))
                {
                    names.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "tradeSessionUtc")}: {Schedule}");
                }

                if (PreMarketTrading != null)
                {
                    names.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "preMarketTradingUtc")}: {PreMarketTrading}");
                }

                if (PostCloseSession != null)
                {
                    names.Add($"{LocalizeDictionary.GetLocalizedString("Strings", "postCloseSessionUtc")}: {PostCloseSession}");
                }

                return names;
            }
        }

        private void UpdateStatusImage()
        {
            // Server, local and UTC clocks keep their current flags and never show a session
            // state.
            if (CityKey == ClockPanelConfig.ServerTimeZoneKey || CityKey == ClockPanelConfig.LocalTimeZoneKey || CityKey == ClockPanelConfig.UtcTimeZoneKey)
            {
                return;
            }

            // The main session takes precedence. The pre-market and post-close ranges are checked
            // only when it is absent or not in range.
            if (MainSession != null && MainSession.IsTimeInRange)
            {
                SwitchSessionOnOff(true);
            }
            else if ((PreMarketTrading != null && PreMarketTrading.IsTimeInRange) ||
                     (PostCloseSession != null && PostCloseSession.IsTimeInRange))
            {
                IsMainSession = false;
                IsAdditionalSession = true;
                IsNoAnySession = false;
            }
            else
            {
                SwitchSessionOnOff(false);
            }
        }

        /// <summary>
        /// Afterwards exactly one of the three flags is true: main when isOn is true, and none
        /// otherwise.
        /// </summary>
        internal void SwitchSessionOnOff(bool isOn)
        {
            if (isOn)
            {
                IsMainSession = true;
                IsAdditionalSession = false;
                IsNoAnySession = false;
            }
            else
            {
                IsMainSession = false;
                IsAdditionalSession = false;
                IsNoAnySession = true;
            }
        }

        /// <summary>
        /// Like the other two flags, this raises a notification only when the value actually
        /// changes.
        /// </summary>
        public bool IsMainSession
        {
            get => _isMainSession;
            set
            {
                if (_isMainSession != value)
                {
                    _isMainSession = value;
                    RaisePropertyChanged(nameof(IsMainSession));
                }
            }
        }
        public bool IsAdditionalSession
        {
            get => _isAdditionalSession;
            set
            {
                if (_isAdditionalSession != value)
                {
                    _isAdditionalSession = value;
                    RaisePropertyChanged(nameof(IsAdditionalSession));
                }
            }
        }
        public bool IsNoAnySession
        {
            get => _isNoAnySession;
            set
            {
                if (_isNoAnySession != value)
                {
                    _isNoAnySession = value;
                    RaisePropertyChanged(nameof(IsNoAnySession));
                }
            }
        }
    }
}
