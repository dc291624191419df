using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer
{
    /// <summary>
    /// Passes the alerts an algo server sends on to the alert views, tagged with the server's
    /// name. The views stay subscribed across a reconnect: it is disposed only at shutdown.
    /// </summary>
    internal class AlgoAlertsModel : IAlgoAlertsModel, IDisposable
    {
        public AlgoAlertsModel(string serverName)
        {
            ServerName = serverName;
        }

        public event AlgoAlertsUpdateEventHandler AlgoAlertsUpdateEvent;

        public string ServerName { get; }

        internal void AddAlerts(List<AlgoAlertUpdate> alerts)
        {
            if (alerts == null || alerts.Count == 0)
                return;
            AlgoAlertsUpdateEvent?.Invoke(alerts);
        }

        public void Dispose()
        {
        }
    }
}
