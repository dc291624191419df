/*
 * Keeps the terminal's algo-server settings: a list of named server entries plus alert and
 * notification switches and a packages folder. The switches and folder are data contract members
 * serialized with the config, while the server list is read and written separately through
 * LoadAlgoServers and SaveAlgoServers. All list access goes through one lock, and readers get
 * copies from AlgoServerConfig.Copy, so they never hold the stored entries. Updates match entries
 * by Name with ordinal string equality, and the first match wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class AlgoConfig : BaseConfig
    {
        /// <summary>
        /// Static, so this one lock is shared by every AlgoConfig instance, not just this one.
        /// </summary>
        private static readonly object _sync = new object();

        /// <summary>
        /// Not a DataMember, so it is never part of the config's own serialized form; it is only
        /// filled by the constructor, LoadDefaults or LoadAlgoServers.
        /// </summary>
        private List<AlgoServerConfig> _algoServers;

        [DataMember(Name = "HasAnyServerBeenRegistered")]
        private bool _hasAnyServerBeenRegistered;

        [DataMember(Name = "IsAlgoServerAlertsEnabled")]
        private bool _isAlgoServerAlertsEnabled;

        [DataMember(Name = "ShowPopupsForAlgoServerAlerts")]
        private bool _showPopupsForAlgoServerAlerts;

        [DataMember(Name = "SendEmailNotificationsForAlgoServerAlerts")]
        private bool _sendEmailNotificationsForAlgoServerAlerts;

        [DataMember(Name = "SendTelegramNotificationsForAlgoServerAlerts")]
        private bool _sendTelegramNotificationsForAlgoServerAlerts;

        [DataMember(Name = "CommonAlgoPackagesFolder")]
        private string _commonAlgoPackagesFolder;

        /// <summary>
        /// Builds a new list of copies on each call, so editing the result or its items has no
        /// effect until it is passed back through UpdateAlgoServer.
        /// </summary>
        public IList<AlgoServerConfig> AlgoServers
        {
            get
            {
                lock (_sync)
                    return _algoServers
                        .Select(s => s.Copy())
                        .ToList();
            }
        }

        /// <summary>
        /// Returns null when no entry has this name.
        /// </summary>
        public AlgoServerConfig GetAlgoServer(string name)
        {
            lock (_sync)
            {
                var server = _algoServers.FirstOrDefault(s => s.Name == name);
                return server?.Copy();
            }
        }

        public void UpdateAlgoServer(AlgoServerConfig config)
        {
            // Copies before taking the lock. ForgetUnsavedPassword is then applied only to the
            // stored copy, and the caller's object is left as it was.
            var copy = config.Copy();
            copy.ForgetUnsavedPassword();
            lock (_sync)
            {
                // Replaces the entry in place when the name exists, keeping its position;
                // otherwise the new entry is appended at the end.
                var index = _algoServers.IndexOf(s => s.Name == config.Name);
                if (index >= 0)
                    _algoServers[index] = copy;
                else
                    _algoServers.Add(copy);
            }
        }

        /// <summary>
        /// Changes the stored entry directly. An unknown name does nothing and gives no error.
        /// </summary>
        public void UpdateAlgoServerConnection(string name, bool connect)
        {
            lock (_sync)
            {
                var server = _algoServers.FirstOrDefault(s => s.Name == name);
                if (server != null)
                    server.Connect = connect;
            }
        }

        public void UpdateAlgoServerPassword(string name, ProtectedString password, bool savePassword)
        {
            lock (_sync)
            {
                var server = _algoServers.FirstOrDefault(s => s.Name == name);
                // An unknown name is ignored. The new Password and SavePassword are set before
                // ForgetUnsavedPassword runs, so that call works on the updated values.
                if (server != null)
                {
                    server.Password = password.Value;
                    server.SavePassword = savePassword;
                    server.ForgetUnsavedPassword();
                }
            }
        }

        /// <summary>
        /// Removes only the first entry with this name. Returns false if there is none.
        /// </summary>
        public bool RemoveAlgoServer(string name)
        {
            lock (_sync)
            {
                var index = _algoServers.IndexOf(s => s.Name == name);
                if (index >= 0)
                {
                    _algoServers.RemoveAt(index);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Replaces the whole list and does not merge. A missing file, a null result or any
        /// exception leaves the current list unchanged, and the exception is only logged at Debug
        /// level.
        /// </summary>
        public void LoadAlgoServers(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    // Reads the file outside the lock, which is then held only for the reference
                    // swap.
                    var newAlgoServers = DataContractXmlSerializer<List<AlgoServerConfig>>.Deserialize(file);
                    if (newAlgoServers != null)
                    {
                        lock (_sync)
                        {
                            _algoServers = newAlgoServers;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }
        }

        public void SaveAlgoServers(string file)
        {
            try
            {
                List<AlgoServerConfig> data;
                // Takes copies under the lock so the slower file write below runs without holding
                // it.
                lock (_sync)
                {
                    data = _algoServers
                        .Select(s => s.Copy())
                        .ToList();
                }
                DataContractXmlSerializer<List<AlgoServerConfig>>.Serialize(data, file);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }
        }

        /// <summary>
        /// These flag properties only pass through to the fields; their public names drop the
        /// "Server" word that the serialized member names keep.
        /// </summary>
        public bool HasAnyServerBeenRegistered
        {
            get => _hasAnyServerBeenRegistered;
            set => _hasAnyServerBeenRegistered = value;
        }

        public bool IsAlgoAlertsEnabled
        {
            get => _isAlgoServerAlertsEnabled;
            set => _isAlgoServerAlertsEnabled = value;
        }

        public bool ShowPopupsForAlgoAlerts
        {
            get => _showPopupsForAlgoServerAlerts;
            set => _showPopupsForAlgoServerAlerts = value;
        }

        public bool SendEmailNotificationsForAlgoAlerts
        {
            get => _sendEmailNotificationsForAlgoServerAlerts;
            set => _sendEmailNotificationsForAlgoServerAlerts = value;
        }

        public bool SendTelegramNotificationsForAlgoAlerts
        {
            get => _sendTelegramNotificationsForAlgoServerAlerts;
            set => _sendTelegramNotificationsForAlgoServerAlerts = value;
        }

        public string CommonAlgoPackagesFolder
        {
            // An empty or null stored value is replaced by
            // Config.DefaultAlgoCommonPackagesDirectory and written back to the field, so after a
            // read the default is also what gets serialized. This runs without the lock.
            get
            {
                if (string.IsNullOrEmpty(_commonAlgoPackagesFolder))
                    _commonAlgoPackagesFolder = Config.DefaultAlgoCommonPackagesDirectory;
                return _commonAlgoPackagesFolder;
            }
            set => _commonAlgoPackagesFolder = value;
        }

        /// <summary>
        /// Alerts are on by default but every delivery channel (popup, email, Telegram) is off.
        /// </summary>
        public AlgoConfig()
        {
            _algoServers = new List<AlgoServerConfig>();
            _hasAnyServerBeenRegistered = false;
            _isAlgoServerAlertsEnabled = true;
            _showPopupsForAlgoServerAlerts = false;
            _sendEmailNotificationsForAlgoServerAlerts = false;
            _sendTelegramNotificationsForAlgoServerAlerts = false;
        }

        /// <summary>
        /// Data contract deserialization skips constructors, so the non-member server list can be
        /// null afterwards; this restores an empty list.
        /// </summary>
        internal override void LoadDefaults()
        {
            lock (_sync)
            {
                if (_algoServers == null)
                    _algoServers = new List<AlgoServerConfig>();
            }
        }
    }
}
