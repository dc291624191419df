using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer
{
    /// <summary>
    /// One bot of an algo server as its model last heard of it: the info, the status text and the
    /// newest log records (at most the given count). Status and log updates are asked from the
    /// server while anyone is subscribed; the server model applies them on its sync context.
    /// </summary>
    internal class AlgoBotModel : IAlgoBot, IDisposable
    {
        private readonly AlgoServerModel _server;
        private readonly int _maxLogsCount;
        private readonly LinkedList<AlgoLogRecordInfo> _logs = new LinkedList<AlgoLogRecordInfo>();
        private int _statusSubscribers;
        private int _logSubscribers;
        private bool _disposed;

        public AlgoBotModel(AlgoPluginModelInfo info, AlgoServerModel server, int maxLogsCount)
        {
            Info = info;
            _server = server;
            _maxLogsCount = maxLogsCount;
        }

        public event AlgoBotEventHandler Updated;
        public event AlgoBotEventHandler StateChanged;
        public event AlgoBotEventHandler StatusChanged;
        public event AlgoBotLogsEventHandler LogsUpdated;

        public AlgoPluginModelInfo Info { get; private set; }
        public string InstanceId => Info?.InstanceId;
        public string Status { get; private set; }
        public IReadOnlyCollection<AlgoLogRecordInfo> Logs => _logs.ToList();

        /// <summary>
        /// The server is asked once for the first subscriber and told once after the last one.
        /// </summary>
        public void SubscribeToStatusUpdates()
        {
            if (_statusSubscribers++ == 0)
                _ = _server.SubscribeToPluginStatusAsync(InstanceId);
        }

        public void UnsubscribeFromStatusUpdates()
        {
            if (_statusSubscribers > 0 && --_statusSubscribers == 0)
                _ = _server.UnsubscribeToPluginStatusAsync(InstanceId);
        }

        public void SubscribeToLogUpdates()
        {
            if (_logSubscribers++ == 0)
                _ = _server.SubscribeToPluginLogsAsync(InstanceId);
        }

        public void UnsubscribeFromLogUpdates()
        {
            if (_logSubscribers > 0 && --_logSubscribers == 0)
                _ = _server.UnsubscribeToPluginLogsAsync(InstanceId);
        }

        public void ClearLogs()
        {
            _logs.Clear();
            LogsUpdated?.Invoke(this, LogUpdateAction.RemoveAll, null);
        }

        internal void Update(AlgoPluginModelInfo info)
        {
            Info = info;
            Updated?.Invoke(this);
        }

        internal void UpdateState(AlgoPluginState state, string faultMessage)
        {
            Info.State = state;
            Info.FaultMessage = faultMessage;
            StateChanged?.Invoke(this);
        }

        internal void UpdateStatus(string status)
        {
            Status = status;
            StatusChanged?.Invoke(this);
        }

        /// <summary>
        /// New records are added at the end; the oldest ones past the limit are dropped and
        /// reported as removed.
        /// </summary>
        internal void UpdateLogs(List<AlgoLogRecordInfo> records)
        {
            foreach (var record in records)
                _logs.AddLast(record);
            LogsUpdated?.Invoke(this, LogUpdateAction.Add, records);

            var removed = new List<AlgoLogRecordInfo>();
            while (_logs.Count > _maxLogsCount)
            {
                removed.Add(_logs.First.Value);
                _logs.RemoveFirst();
            }
            if (removed.Count > 0)
                LogsUpdated?.Invoke(this, LogUpdateAction.Remove, removed);
        }

        /// <summary>
        /// Ends the subscriptions this bot still holds on the server.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            if (_statusSubscribers > 0)
                _ = _server.UnsubscribeToPluginStatusAsync(InstanceId);
            if (_logSubscribers > 0)
                _ = _server.UnsubscribeToPluginLogsAsync(InstanceId);
            _statusSubscribers = 0;
            _logSubscribers = 0;
        }
    }
}
