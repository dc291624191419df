using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces.AlgoBacktester;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides functionality to manipulate an algo servers, robots, indicators and obtain their configurations
    /// </summary>
    public interface IAlgo
    {
        /// <summary>
        /// Gets or sets algo server 2 FA code callback
        /// </summary>
        GetAlgoServerTwoFaCodeCallBackHandler GetAlgoServerTwoFaCodeCallBack { get; set; }

        /// <summary>
        /// Restores algo server connections states
        /// </summary>
        void RestoreAlgoServerConnectionStates();

        /// <summary>
        /// Shutdown all algo server connections
        /// </summary>
        /// <returns>Void task</returns>
        Task ShutdownAlgoServerConnectionsAsync();

        /// <summary>
        /// Changes an algo server connection
        /// </summary>
        /// <param name="config">Algo server config</param>
        /// <returns>Awaitable task with connection result</returns>
        Task<AlgoServerConnectionResult> ChangeAlgoServerConnectionAsync(AlgoServerConfig config);

        /// <summary>
        /// Connect to algo server
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <returns>Awaitable task with connection result</returns>
        Task<AlgoServerConnectionResult> ConnectAlgoServerAsync(string serverName);

        /// <summary>
        /// Connect to algo server
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <param name="password">Password</param>
        /// <param name="savePassword">Save password in algo server config</param>
        /// <returns>Awaitable task with connection result</returns>
        Task<AlgoServerConnectionResult> ConnectAlgoServerAsync(string serverName, ProtectedString password, bool savePassword);

        /// <summary>
        /// Disconnect from algo server
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <returns>Void task</returns>
        Task DisconnectAlgoServerAsync(string serverName);

        /// <summary>
        /// Stop reconnecting to algo server
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <returns>Void task</returns>
        Task StopReconnectingAlgoServerAsync(string serverName);

        /// <summary>
        /// Remove specified disconnected algo server
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <returns>Void task</returns>
        Task RemoveAlgoServerAsync(string serverName);

        /// <summary>
        /// Gets algo servers
        /// </summary>
        /// <returns>Read-only dictionary with pairs algo server model</returns>
        IReadOnlyDictionary<string, IAlgoServerModel> GetAlgoServers();

        /// <summary>
        /// Gets predefined algo servers
        /// </summary>
        /// <returns>Enumeration of predefined algo server names</returns>
        IEnumerable<string> GetPredefinedAlgoServers();

        /// <summary>
        /// Subscribes to an algo server adding event
        /// </summary>
        /// <param name="handler">Algo server event handler</param>
        void SubscribeOnAlgoServerAdded(AlgoServerEventHandler handler);

        /// <summary>
        /// Unsubscribes from an algo server adding event
        /// </summary>
        /// <param name="handler">Algo server event handler</param>
        void UnsubscribeOnAlgoServerAdded(AlgoServerEventHandler handler);

        /// <summary>
        /// Notifies an algo server removed from the UI.
        /// This notifications are used to cleanup some stuff when algo server is removed.
        /// </summary>
        /// <param name="handler">Algo server name event handler</param>
        void SubscribeOnAlgoServerRemoved(AlgoServerNameEventHandler handler);

        /// <summary>
        /// Unsubscribes from an algo server removing event
        /// </summary>
        /// <param name="handler">Algo server name event handler</param>
        void UnsubscribeOnAlgoServerRemoved(AlgoServerNameEventHandler handler);

        /// <summary>
        /// Gets backtester runner
        /// </summary>
        /// <returns>Backtester runner</returns>
        IBacktesterRunner GetBacktesterRunner();

        /// <summary>
        /// Saves backtester config
        /// </summary>
        /// <param name="config">Backtester config</param>
        /// <param name="filePath">Frile path</param>
        /// <param name="validate">Validate config</param>
        void SaveBacktesterConfig(AlgoBacktesterConfig config, string filePath, bool validate);

        /// <summary>
        /// Loads backtester config
        /// </summary>
        /// <param name="filePath">Frile path</param>
        AlgoBacktesterConfig LoadBacktesterConfig(string filePath);

        /// <summary>
        /// Loads backtester results
        /// </summary>
        /// <param name="path">Frile path</param>
        AlgoBacktesterResults LoadBacktesterResults(string path);
    }
}
