/*
 * Keeps a collection of clock items, one for each configured city that is not hidden and whose
 * time zone can be built, and keeps their times and session flags current. A dispatcher timer
 * created in Init calls Update once a second to refresh every clock. Controller callbacks
 * registered in the constructor do four jobs: they feed in the server's time-zone offset and
 * whether its session is open, mark the session off when the trading connection goes offline,
 * relabel clocks on a language change, and rebuild the collection when the visible cities change.
 * All access to Items goes through one lock object, and Reset stops the timer and empties the
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.ControlsLibrary.ClockPanel.ViewModels
{
    public class ClockPanelViewModel : CollectionViewModelBase<ClockViewModel>
    {
        /// <summary>
        /// Created by InitTimer but only started by Update; null before Init and after Reset.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Whole-hour offset of the server clock from UTC, taken from the latest session update and
        /// read by ServerTimeZoneInfo each time it builds the server zone.
        /// </summary>
        private int _serverTimeZoneOffset;
        /// <summary>
        /// Latest known server session state, shared by session updates, the trading-offline
        /// handler and InitCities, so clocks created later start with the same state.
        /// </summary>
        private bool _serverSessionIsOn;
        /// <summary>
        /// Guards Items and the two server fields across the controller callbacks, the timer and
        /// Init/Reset.
        /// </summary>
        private object _locker = new object();

        public ClockPanelViewModel(IController controller)
        {
            // Feed and trade session updates go to the same handler, so whichever arrives last
            // sets the server offset and session flag.
            controller.SubscribeOnFeedSessionUpdate(OnSessionUpdate);
            controller.SubscribeOnTradeSessionUpdate(OnSessionUpdate);
            controller.SubscribeOnConnectionStatusUpdate(OnController_ConnectionStatusEvent);
            controller.SubscribeOnClockItemsVisibilityChanged(OnClockItemsVisibilityChanged);
            controller.LanguageChanged += OnController_LanguageChanged;
        }

        /// <summary>
        /// Only the server, local and UTC clocks follow the server session state. The server clock
        /// also gets a zone rebuilt from the new offset, so an offset of 3 gives a UTC+03:00 clock.
        /// Updates with no info are ignored.
        /// </summary>
        private void OnSessionUpdate(object sender, SessionInfoEventArgs e)
        {
            if (e == null || e.Info == null)
                return;

            lock (_locker)
            {
                _serverTimeZoneOffset = e.Info.ServerTimeZoneOffset;
                _serverSessionIsOn = e.Info.IsOpened;

                var serverCity = Items.FirstOrDefault(i => i.CityKey == ClockPanelConfig.ServerTimeZoneKey);
                if (serverCity != null)
                {
                    serverCity.TimeZoneInf = ServerTimeZoneInfo;
                    serverCity.SwitchSessionOnOff(_serverSessionIsOn);
                }

                var localCity = Items.FirstOrDefault(i => i.CityKey == ClockPanelConfig.LocalTimeZoneKey);
                localCity?.SwitchSessionOnOff(_serverSessionIsOn);

                var utcCity = Items.FirstOrDefault(i => i.CityKey == ClockPanelConfig.UtcTimeZoneKey);
                utcCity?.SwitchSessionOnOff(_serverSessionIsOn);
            }
        }

        /// <summary>
        /// Only a trading-side offline state matters here, and it forces the session flag off on
        /// the same three clocks. The work is queued on the UI dispatcher and leaves the server
        /// offset as it was.
        /// </summary>
        private void OnController_ConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.EventSource == ClientSide.Trading && e.State == ConnectionState.Offline)
                {
                    lock (_locker)
                    {
                        _serverSessionIsOn = false;

                        var serverCity = Items.FirstOrDefault(i => i.CityKey == ClockPanelConfig.ServerTimeZoneKey);
                        serverCity?.SwitchSessionOnOff(_serverSessionIsOn);

                        var localCity = Items.FirstOrDefault(i => i.CityKey == ClockPanelConfig.LocalTimeZoneKey);
                        localCity?.SwitchSessionOnOff(_serverSessionIsOn);

                        var utcCity = Items.FirstOrDefault(i => i.CityKey == ClockPanelConfig.UtcTimeZoneKey);
                        utcCity?.SwitchSessionOnOff(_serverSessionIsOn);
                    }
                }
            }), DispatcherPriority.Normal);
        }

        private void OnClockItemsVisibilityChanged(object sender, EventArgs e)
        {
            UpdateItemsVisibility();
        }

        private void OnController_LanguageChanged(object sender, EventArgs e)
        {
            // Queued on the UI dispatcher. An exception while relabelling is swallowed, so one
            // failing item stops the rest of the loop without reaching the caller.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
            {
                try
                {
                    lock (_locker)
                    {
                        foreach (ClockViewModel item in Items)
                        {
                            item.UpdateLanguage();
                        }
                    }
                }
                catch
                {
                }
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Does nothing while the panel is hidden. Otherwise the collection is rebuilt from scratch
        /// only when it no longer matches the visible-city list, and Update then refreshes the new
        /// clocks and restarts the timer if one exists.
        /// </summary>
        private void UpdateItemsVisibility()
        {
            if (!Config.Instance.ClockPanelConfig.IsVisible)
                return;

            lock (_locker)
            {
                if (IsItemsVisibilityChanged())
                {
                    Items.Clear();
                    InitCities();
                    Update();
                }
            }
        }

        /// <summary>
        /// Returns true when the counts differ or some item's key is absent from VisibleCities.
        /// Items {A, B} against {A, C} have equal counts, but B is not found, so the result is
        /// true; against {B, A} the result is false because order is not compared.
        /// </summary>
        private bool IsItemsVisibilityChanged()
        {
            List<string> cities = Config.Instance.ClockPanelConfig.VisibleCities;

            bool isItemsVisibilityChanged = false;

            if (Items.Count == cities.Count)
            {
                foreach (var item in Items)
                {
                    if (cities.Any(c => c == item.CityKey) == false)
                    {
                        isItemsVisibilityChanged = true;
                        break;
                    }
                }
            }
            else
                isItemsVisibilityChanged = true;

            return isItemsVisibilityChanged;
        }

        /// <summary>
        /// The clocks and the timer must both exist before Update, so that Update refreshes the
        /// clocks and then starts the timer.
        /// </summary>
        public void Init()
        {
            InitCities();
            InitTimer();
            Update();
        }

        /// <summary>
        /// The server entry gets a zone made from the current offset instead of a system zone. Any
        /// exception for a city, such as FindSystemTimeZoneById not finding its zone id, is
        /// swallowed and that city is left out. Items must be cleared first, or cities are appended
        /// twice.
        /// </summary>
        private void InitCities()
        {
            lock (_locker)
            {
                foreach (var item in ClockPanelConfig.GetCities())
                {
                    try
                    {
                        if (Config.Instance.ClockPanelConfig.HiddenCities.Any(s => s == item.City))
                            continue;

                        ClockViewModel city;
                        if (item.City != ClockPanelConfig.ServerTimeZoneKey)
                        {
                            city = new ClockViewModel()
                            {
                                CountryKey = item.Country,
                                CityKey = item.City,
                                Stock = item.Stock,
                                OperatingMic = item.OperatingMic,
                                Schedule = item.Schedule,
                                MainSession = item.MainSession,
                                PreMarketTrading = item.PreMarketTrading,
                                PostCloseSession = item.PostCloseSession,
                                TimeZoneInf = TimeZoneInfo.FindSystemTimeZoneById(item.TimeZone)
                            };
                        }
                        else
                        {
                            city = new ClockViewModel()
                            {
                                CityKey = ClockPanelConfig.ServerTimeZoneKey,
                                TimeZoneInf = ServerTimeZoneInfo
                            };
                        }

                        // New server, local and UTC clocks take the last known session state, so
                        // they agree with clocks that were updated earlier.
                        if (city.CityKey == ClockPanelConfig.ServerTimeZoneKey || city.CityKey == ClockPanelConfig.LocalTimeZoneKey || city.CityKey == ClockPanelConfig.UtcTimeZoneKey)
                        {
                            city.SwitchSessionOnOff(_serverSessionIsOn);
                        }

                        Items.Add(city);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private TimeZoneInfo ServerTimeZoneInfo
        {
            get
            {
                // A new zone is built on each read, with whole hours only and no daylight rules;
                // CreateCustomTimeZone throws for offsets beyond fourteen hours either way.
                return TimeZoneInfo.CreateCustomTimeZone(ClockPanelConfig.ServerTimeZoneKey, new TimeSpan(_serverTimeZoneOffset, 0, 0), ClockPanelConfig.ServerTimeZoneKey, ClockPanelConfig.ServerTimeZoneKey);
            }
        }

        /// <summary>
        /// The timer is not started here; Update starts it after the first refresh.
        /// </summary>
        private void InitTimer()
        {
            _timer = new DispatcherTimer();
            _timer.Tick += Timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 1);
        }

        /// <summary>
        /// Resets up necessary things.
        /// </summary>
        public void Reset()
        {
            // The timer is dropped first, and Update cannot restart a null timer afterwards, so
            // only a new Init brings back clocks and ticking.
            ResetTimer();

            lock (_locker)
            {
                Items.Clear();
            }
        }

        private void ResetTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                // Unhooking the handler and dropping the reference makes Update's null checks skip
                // the timer from now on.
                _timer.Tick -= Timer_Tick;
                _timer = null;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Update();
        }

        private void Update()
        {
            // The timer is stopped while the clocks update and restarted afterwards, so the next
            // tick comes a full interval after the update finishes. After Reset, or before Init,
            // the timer is null and is neither stopped nor started.
            _timer?.Stop();

            lock (_locker)
            {
                foreach (var item in Items)
                {
                    item.UpdateTime();
                }
            }

            _timer?.Start();
        }
    }
}
