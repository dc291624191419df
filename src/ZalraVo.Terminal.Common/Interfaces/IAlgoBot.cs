using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides support for getting bot-related information
    /// </summary>
    public interface IAlgoBot
    {
        /// <summary>
        /// Bot updated event
        /// </summary>
        event AlgoBotEventHandler Updated;

        /// <summary>
        /// Bot's state updated event
        /// </summary>
        event AlgoBotEventHandler StateChanged;

        /// <summary>
        /// Bot's status updated event
        /// </summary>
        event AlgoBotEventHandler StatusChanged;

        /// <summary>
        /// Bot's logs updated event
        /// </summary>
        event AlgoBotLogsEventHandler LogsUpdated;


        /// <summary>
        /// Gets the bot information
        /// </summary>
        AlgoPluginModelInfo Info { get; }

        /// <summary>
        /// Gets the bot instance id
        /// </summary>
        string InstanceId { get; }

        /// <summary>
        /// Gets the bot status
        /// </summary>
        string Status { get; }

        /// <summary>
        /// Get all bot logs
        /// </summary>
        IReadOnlyCollection<AlgoLogRecordInfo> Logs { get; }

        /// <summary>
        /// Subscribes to a status updates
        /// </summary>
        void SubscribeToStatusUpdates();

        /// <summary>
        /// Unsubscribes from a status updates
        /// </summary>
        void UnsubscribeFromStatusUpdates();

        /// <summary>
        /// Subscribe to log updates
        /// </summary>
        void SubscribeToLogUpdates();

        /// <summary>
        /// Unsubscribe from log updates
        /// </summary>
        void UnsubscribeFromLogUpdates();

        /// <summary>
        /// Clears the bot logs
        /// </summary>
        void ClearLogs();
    }
}
