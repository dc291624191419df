/*
 * Keeps alert and notification settings, and separately a list of alert profiles keyed by login
 * and server that lives in its own XML file. Each flag and the check interval are stored as
 * nullable data members. When a value is missing from the saved data, its getter substitutes a
 * static default the first time it runs and writes that default into the field. The profile list
 * is not a data member: LoadAlerts fills it from the file, SaveAlertsProfile and
 * UpdateAlertsProfiles change it and write it back, and the lookup methods search it, all under
 * one static lock. The file writes happen after the lock is released, and write failures are only
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class AlertsConfig : BaseConfig
    {
        /// <summary>
        /// These defaults are public, static and writable, so changing one affects every instance
        /// whose field is still unset at its next read.
        /// </summary>
        public static bool DefaultRemoveOldOrderAlerts = true;
        public static bool DefaultRemoveOldEconomicCalendarAlerts = true;
        public static bool DefaultEnablePushNotifications = true;

        public static bool DefaultNotifyOfOrderModifications = true;
        public static bool DefaultNotifyOfOrderExecution = true;
        public static bool DefaultNotifyOfMarginCall = true;
        public static bool DefaultNotifyOfMarginCallRevocation = true;
        public static bool DefaultNotifyOfStopOut = true;

        private const int DefaultAlertServiceCheckUpdateIntervalInSeconds = 30;
        /// <summary>
        /// Lower bound enforced by the interval getter, not by its setter.
        /// </summary>
        private const int MinAlertServiceCheckUpdateIntervalInSeconds = 5;

        [DataMember(Name = "RemoveOldOrderAlerts")]
        private bool? _removeOldOrderAlerts;
        [DataMember(Name = "RemoveOldEconomicCalendarAlerts")]
        private bool? _removeOldEconomicCalendarAlerts;
        [DataMember(Name = "EnablePushNotifications")]
        private bool? _enablePushNotifications;

        [DataMember(Name = "NotifyOfOrderModifications")]
        private bool? _notifyOfOrderModifications;
        [DataMember(Name = "NotifyOfOrderExecution")]
        private bool? _notifyOfOrderExecution;
        [DataMember(Name = "NotifyOfMarginCall")]
        private bool? _notifyOfMarginCall;
        [DataMember(Name = "NotifyOfMarginCallRevocation")]
        private bool? _notifyOfMarginCallRevocation;
        [DataMember(Name = "NotifyOfStopOut")]
        private bool? _notifyOfStopOut;

        [DataMember(Name = "AlertServiceCheckUpdateIntervalInSeconds")]
        private int? _alertServiceCheckUpdateIntervalInSeconds;

        public bool RemoveOldOrderAlerts
        {
            get
            {
                // The getter fills the field lazily, so once read, the default becomes a stored
                // value and is serialized with the config like an explicit choice.
                if (!_removeOldOrderAlerts.HasValue)
                    _removeOldOrderAlerts = DefaultRemoveOldOrderAlerts;

                return _removeOldOrderAlerts.Value;
            }
            set => _removeOldOrderAlerts = value;
        }

        public bool RemoveOldEconomicCalendarAlerts
        {
            get
            {
                if (!_removeOldEconomicCalendarAlerts.HasValue)
                    _removeOldEconomicCalendarAlerts = DefaultRemoveOldEconomicCalendarAlerts;

                return _removeOldEconomicCalendarAlerts.Value;
            }
            set => _removeOldEconomicCalendarAlerts = value;
        }

        /// <summary>
        /// Backed by the member serialized as EnablePushNotifications, whose name differs from this
        /// property's.
        /// </summary>
        public bool EnablePushNotificationsForRegularAlerts
        {
            get
            {
                if (!_enablePushNotifications.HasValue)
                    _enablePushNotifications = DefaultEnablePushNotifications;

                return _enablePushNotifications.Value;
            }
            set => _enablePushNotifications = value;
        }

        public bool NotifyOfOrderModifications
        {
            get
            {
                if (!_notifyOfOrderModifications.HasValue)
                    _notifyOfOrderModifications = DefaultNotifyOfOrderModifications;

                return _notifyOfOrderModifications.Value;
            }
            set => _notifyOfOrderModifications = value;
        }

        public bool NotifyOfOrderExecution
        {
            get
            {
                if (!_notifyOfOrderExecution.HasValue)
                    _notifyOfOrderExecution = DefaultNotifyOfOrderExecution;

                return _notifyOfOrderExecution.Value;
            }
            set => _notifyOfOrderExecution = value;
        }

        public bool NotifyOfMarginCall
        {
            get
            {
                if (!_notifyOfMarginCall.HasValue)
                    _notifyOfMarginCall = DefaultNotifyOfMarginCall;

                return _notifyOfMarginCall.Value;
            }
            set => _notifyOfMarginCall = value;
        }

        public bool NotifyOfMarginCallRevocation
        {
            get
            {
                if (!_notifyOfMarginCallRevocation.HasValue)
                    _notifyOfMarginCallRevocation = DefaultNotifyOfMarginCallRevocation;

                return _notifyOfMarginCallRevocation.Value;
            }
            set => _notifyOfMarginCallRevocation = value;
        }

        public bool NotifyOfStopOut
        {
            get
            {
                if (!_notifyOfStopOut.HasValue)
                    _notifyOfStopOut = DefaultNotifyOfStopOut;

                return _notifyOfStopOut.Value;
            }
            set => _notifyOfStopOut = value;
        }

        public int AlertServiceCheckUpdateIntervalInSeconds
        {
            get
            {
                // A missing value becomes 30; a value below 5, for example 2, is raised to 5 and
                // written back, so the stored field is corrected as well.
                if (!_alertServiceCheckUpdateIntervalInSeconds.HasValue)
                    _alertServiceCheckUpdateIntervalInSeconds = DefaultAlertServiceCheckUpdateIntervalInSeconds;

                if (_alertServiceCheckUpdateIntervalInSeconds < MinAlertServiceCheckUpdateIntervalInSeconds)
                    _alertServiceCheckUpdateIntervalInSeconds = MinAlertServiceCheckUpdateIntervalInSeconds;

                return _alertServiceCheckUpdateIntervalInSeconds.Value;
            }
            set => _alertServiceCheckUpdateIntervalInSeconds = value;
        }

        /// <summary>
        /// Not marked as a data member, so it stays out of this config's own serialization and is
        /// filled from the separate alerts file.
        /// </summary>
        private List<AlertsProfile> _alerts = new List<AlertsProfile>();

        /// <summary>
        /// Static, so all instances share it even though each holds its own _alerts list.
        /// </summary>
        private static readonly object _alertsLocker = new object();

        /// <summary>
        /// Only makes sure the list exists; it does not read any profiles from disk.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_alerts == null)
                _alerts = new List<AlertsProfile>();
        }

        public void LoadAlerts(string alertsFile)
        {
            List<AlertsProfile> alerts = null;

            try
            {
                // Any failure, including a missing or malformed file, is swallowed and leaves
                // alerts null.
                alerts = DataContractXmlSerializer<List<AlertsProfile>>.Deserialize(alertsFile);
            }
            catch
            {
            }

            lock (_alertsLocker)
            {
                // A failed load replaces the current profiles with an empty list rather than
                // keeping the old ones.
                if (alerts == null)
                {
                    _alerts = new List<AlertsProfile>();
                    return;
                }

                _alerts = alerts;
            }
        }

        public void SaveAlertsProfile(AlertsProfile alertsProfile, string alertsFile)
        {
            List<AlertsProfile> clonedAlerts;

            lock (_alertsLocker)
            {
                // A profile matches only if both login and server match; with duplicates the first
                // one wins.
                var alertsByServerAndLogin = _alerts.FirstOrDefault(x => x.LoginName == alertsProfile.LoginName && x.ServerName == alertsProfile.ServerName);
                if (alertsByServerAndLogin != null)
                {
                    // Only the alert list is moved into the existing profile; the passed profile
                    // object itself is not stored in this case.
                    alertsByServerAndLogin.AlertsList = alertsProfile.AlertsList;
                }
                else
                {
                    _alerts.Add(alertsProfile);
                }

                // Clones are taken inside the lock so the file write below can run unlocked and
                // cannot see later changes to the live profiles.
                clonedAlerts = new List<AlertsProfile>(_alerts.Select(x => x.Clone()).ToList());
            }
            try
            {
                DataContractXmlSerializer<List<AlertsProfile>>.Serialize(clonedAlerts, alertsFile);
            }
            catch (Exception exp)
            {
                LoggerClass.Instance.Debug(LogSource.Config, exp.ToString());
            }
        }

        /// <summary>
        /// Calls the handler once per profile under the lock, and the handler may change a profile
        /// in place. If any call returns true, the whole list is saved; a null handler does
        /// nothing.
        /// </summary>
        public void UpdateAlertsProfiles(Func<AlertsProfile, bool> updateHandler, string alertsFile)
        {
            if (updateHandler == null)
                return;

            List<AlertsProfile> alertsToSave;

            bool needSave = false;
            lock (_alertsLocker)
            {
                alertsToSave = new List<AlertsProfile>(_alerts.Count);

                foreach (var alertProfile in _alerts)
                {
                    var result = updateHandler(alertProfile);

                    // Every profile is added whatever the result, so the saved file holds the full
                    // list, not just the changed entries.
                    alertsToSave.Add(alertProfile);

                    if (result)
                        needSave = true;
                }
            }

            if (needSave)
            {
                try
                {
                    // This list holds the same profile objects as _alerts, not clones, and is
                    // written after the lock is released.
                    DataContractXmlSerializer<List<AlertsProfile>>.Serialize(alertsToSave, alertsFile);
                }
                catch (Exception exp)
                {
                    LoggerClass.Instance.Debug(LogSource.Config, exp.ToString());
                }
            }
        }

        /// <summary>
        /// Looks up the profile for the login and server address last used by the global connection
        /// settings, and returns null when none matches.
        /// </summary>
        public AlertsProfile GetAlertsForCurrentAccount()
        {
            var currentLogin = Config.Instance.Connection.LastUsedLogin;
            var currentServer = Config.Instance.Connection.LastUsedServerAddress();

            lock (_alertsLocker)
            {
                return _alerts.FirstOrDefault(x => x.LoginName == currentLogin && x.ServerName == currentServer);
            }
        }

        public AlertsProfile GetAlertsByAccountInfo(string login, string server)
        {
            lock (_alertsLocker)
            {
                // Compares both strings exactly and case-sensitively, returning the first match or
                // null.
                return _alerts.FirstOrDefault(x => x.LoginName == login && x.ServerName == server);
            }
        }
    }
}
