/*
 * Holds the alerts kept for one server and login pair as a serializable list that callers can add
 * to, remove from, clear, enumerate and copy. The three private fields are what DataContract
 * serialization reads and writes, under the keys Server, Login and Alerts. The public properties
 * and methods all work on those same fields. The serializer does not run the constructor, so a
 * file without an Alerts entry leaves the list null, and only the AlertsList getter replaces it
 * with an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Name = "AlertsProfile", Namespace = "ZalraVo.Terminal")]
    public class AlertsProfile : IEnumerable<Alert>
    {
        [DataMember(Name = "Server")]
        private string _serverName;

        [DataMember(Name = "Login")]
        private string _loginName;

        [DataMember(Name = "Alerts")]
        private List<Alert> _alertsList;

        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        public List<Alert> AlertsList
        {
            // On first read with a null field, this creates an empty list and stores it, so
            // callers of this property never get null.
            get { return _alertsList ?? (_alertsList = new List<Alert>()); }
            set { _alertsList = value; }
        }

        public AlertsProfile()
        {
            _alertsList = new List<Alert>();
        }

        /// <summary>
        /// Add, Remove and Clear use the field rather than AlertsList, so none of them creates the
        /// list, and on a null field they do nothing. Add accepts duplicates, and Remove drops only
        /// the first equal alert.
        /// </summary>
        public void Add(Alert alert)
        {
            if (_alertsList != null)
            {
                _alertsList.Add(alert);
            }
        }

        public void Remove(Alert alert)
        {
            if (_alertsList != null)
            {
                _alertsList.Remove(alert);
            }
        }

        public void Clear()
        {
            if (_alertsList != null)
            {
                _alertsList.Clear();
            }
        }

        public IEnumerator<Alert> GetEnumerator()
        {
            // Hands out the list's own enumerator, so adding or removing alerts during a foreach
            // makes that enumerator throw.
            return _alertsList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _alertsList.GetEnumerator();
        }

        /// <summary>
        /// The clone gets its own list object holding the same alerts, so adding or removing alerts
        /// on one does not change the other.
        /// </summary>
        public AlertsProfile Clone()
        {
            // Reads through AlertsList, so a source whose list is null gets an empty one, and the
            // copy starts empty too.
            return new AlertsProfile()
            {
                ServerName = ServerName,
                LoginName = LoginName,
                AlertsList = new List<Alert>(AlertsList)
            };
        }
    }
}
