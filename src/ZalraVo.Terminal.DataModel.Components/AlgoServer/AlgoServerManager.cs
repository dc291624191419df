/*
 * Keeps the terminal's algo server models in a dictionary keyed by server name, built from the
 * saved algo config and accessed only through a dispatcher sync context. Each public operation
 * updates and saves the config where needed, looks up the model by name and returns the model's
 * own connect, disconnect or shutdown task. After a connect or disconnect finishes, the server's
 * saved Connect flag is set to match, and each model's RestoreConnectionState reads that flag to
 * decide whether to connect. Models request two-factor codes through a settable callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Algo.PkgLoader;
using ZalraVo.Terminal.AlgoCommon.Infrastracture;
using ZalraVo.Terminal.AlgoCommon.Logging;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer
{
    public class AlgoServerManager
    {
        public event AlgoServerEventHandler AlgoServerAdded;
        public event AlgoServerNameEventHandler AlgoServerRemoved;

        /// <summary>
        /// Keyed by server name, so a name appears at most once; Init keeps the first config entry
        /// for any repeated name.
        /// </summary>
        private readonly Dictionary<string, AlgoServerModel> _algoServers = new Dictionary<string, AlgoServerModel>();
        private readonly List<string> _predefinedServers = new List<string> { "localhost" };
        private readonly ISyncContext _dispatcherSync = new DispatcherSyncContext();

        public GetAlgoServerTwoFaCodeCallBackHandler GetAlgoServerTwoFaCodeCallBack;

        #region Construction

        /// <summary>
        /// The algo engine logs to the terminal log and loads packages the default way from before
        /// the first server model is made; the data model makes this manager first of its algo parts.
        /// </summary>
        static AlgoServerManager()
        {
            AlgoLoggerFactory.Initialize();
            PkgLoader.InitDefaults();
        }

        public AlgoServerManager()
        {
            Init();
        }

        /// <summary>
        /// The config list is read on the calling thread and the models are built on the sync
        /// context. The loop shares one try block, so an exception from one server is logged and
        /// leaves the later servers in the list unbuilt.
        /// </summary>
        private void Init()
        {
            var algoServers = Config.Instance.AlgoConfig.AlgoServers;
            _dispatcherSync.Invoke(() =>
            {
                try
                {
                    foreach (var algoServer in algoServers)
                    {
                        if (!_algoServers.ContainsKey(algoServer.Name))
                        {
                            var algoServerModel = new AlgoServerModel(algoServer, _dispatcherSync, GetAlgoServerTwoFaCodeAsync);
                            _algoServers[algoServerModel.Name] = algoServerModel;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to initialize algo servers: {0}", ex);
                }
            });
        }

        #endregion

        /// <summary>
        /// Asks each model to connect if its saved Connect flag is set. Because the loop shares one
        /// try block, a throw from one server skips the remaining ones.
        /// </summary>
        public void RestoreConnectionStates()
        {
            _dispatcherSync.Invoke(() =>
            {
                try
                {
                    foreach (var algoServer in _algoServers.Values)
                    {
                        algoServer.RestoreConnectionState();
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to restore algo servers connection state: {0}", ex);
                }
            });
        }

        /// <summary>
        /// Completes when every model's shutdown task has completed, and faults if any of them
        /// faults.
        /// </summary>
        public Task ShutdownConnectionsAsync()
        {
            return _dispatcherSync.Invoke(() =>
            {
                return Task.WhenAll(_algoServers.Values.Select(s => s.ShutdownAsync()));
            });
        }

        #region Public Methods

        /// <summary>
        /// Returns a new dictionary, so servers added or removed later are not reflected in it.
        /// </summary>
        public IReadOnlyDictionary<string, IAlgoServerModel> GetAlgoServers()
        {
            return _dispatcherSync.Invoke(() =>
            {
                return _algoServers.ToDictionary(pair => pair.Key, pair => (IAlgoServerModel)pair.Value);
            });
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the predefined list.
        /// </summary>
        public IEnumerable<string> GetPredefinedServers()
        {
            return new List<string>(_predefinedServers);
        }

        #endregion

        #region Connection Management

        /// <summary>
        /// The config is saved before connecting, so it persists even if the connect fails; only
        /// the Connect flag waits for the outcome. A new name creates a model, announces it and
        /// connects it, while a known name disconnects, swaps its config and reconnects. Example:
        /// if an existing server is changed and then fails to connect, it keeps the new settings
        /// but its saved Connect flag stays as it was.
        /// </summary>
        public async Task<AlgoServerConnectionResult> ChangeConnectionAsync(AlgoServerConfig config)
        {
            Config.Instance.AlgoConfig.UpdateAlgoServer(config);
            Config.Instance.SaveAlgoServers();

            var result = await _dispatcherSync.Invoke(() =>
            {
                try
                {
                    if (!_algoServers.TryGetValue(config.Name, out var algoServer))
                    {
                        algoServer = new AlgoServerModel(config, _dispatcherSync, GetAlgoServerTwoFaCodeAsync);
                        _algoServers[algoServer.Name] = algoServer;
                        AlgoServerAdded?.Invoke(algoServer);
                        return algoServer.ConnectAsync();
                    }
                    return algoServer.UpdateConnectionAsync(config);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Error updating config for Algo Server '{0}': {1}", config?.Name, ex);
                    return Task.FromResult(AlgoServerConnectionResult.InternalError);
                }
            });

            UpdateAlgoServerConnection(config.Name, true);

            return result;
        }

        /// <summary>
        /// An unknown name yields InternalError instead of throwing; UpdateAlgoServerConnection
        /// then finds no model and saves nothing.
        /// </summary>
        public async Task<AlgoServerConnectionResult> ConnectAlgoServerAsync(string name)
        {
            var result = await _dispatcherSync.Invoke(() =>
            {
                try
                {
                    if (!_algoServers.TryGetValue(name, out var algoServer))
                    {
                        LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to find Algo Server '{0}'", name);
                        return Task.FromResult(AlgoServerConnectionResult.InternalError);
                    }
                    return algoServer.ConnectAsync();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Error connecting Algo Server '{0}': {1}", name, ex);
                    return Task.FromResult(AlgoServerConnectionResult.InternalError);
                }
            });

            UpdateAlgoServerConnection(name, true);

            return result;
        }

        /// <summary>
        /// The password and the save choice go into the saved config before the model reconnects
        /// with them.
        /// </summary>
        public async Task<AlgoServerConnectionResult> ConnectAlgoServerAsync(string name, ProtectedString password, bool savePassword)
        {
            Config.Instance.AlgoConfig.UpdateAlgoServerPassword(name, password, savePassword);
            Config.Instance.SaveAlgoServers();

            var result = await _dispatcherSync.Invoke(() =>
            {
                try
                {
                    if (!_algoServers.TryGetValue(name, out var algoServer))
                    {
                        LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to find Algo Server '{0}'", name);
                        return Task.FromResult(AlgoServerConnectionResult.InternalError);
                    }
                    return algoServer.ConnectAsync(password, savePassword);
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Error connecting Algo Server '{0}': {1}", name, ex);
                    return Task.FromResult(AlgoServerConnectionResult.InternalError);
                }
            });

            UpdateAlgoServerConnection(name, true);

            return result;
        }

        /// <summary>
        /// Records Connect as false after the wait whatever the outcome, so the server is not
        /// connected on the next restore.
        /// </summary>
        public async Task DisconnectAlgoServerAsync(string name)
        {
            await _dispatcherSync.Invoke(() =>
            {
                try
                {
                    if (_algoServers.TryGetValue(name, out var algoServer))
                        return algoServer.DisconnectAsync();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to disconnect Algo Server '{0}': {1}", name, ex);
                }

                return Task.CompletedTask;
            });

            UpdateAlgoServerConnection(name, false);
        }

        /// <summary>
        /// Also clears the saved Connect flag, so stopping retries has the same effect on the next
        /// restore as a disconnect.
        /// </summary>
        public async Task StopReconnectingAlgoServerAsync(string name)
        {
            await _dispatcherSync.Invoke(() =>
            {
                try
                {
                    if (_algoServers.TryGetValue(name, out var algoServer))
                        return algoServer.StopReconnectingAsync();
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to stop reconnecting Algo Server '{0}': {1}", name, ex);
                }

                return Task.CompletedTask;
            });

            UpdateAlgoServerConnection(name, false);
        }

        /// <summary>
        /// Listeners hear of the removal, and the config is saved, before the shutdown finishes.
        /// The returned task is the model's shutdown, or a completed task when the name is unknown.
        /// </summary>
        public Task RemoveAlgoServerAsync(string name)
        {
            return _dispatcherSync.Invoke(() =>
            {
                try
                {
                    if (_algoServers.TryGetValue(name, out var algoServer))
                    {
                        _algoServers.Remove(algoServer.Name);
                        AlgoServerRemoved?.Invoke(name);
                        Config.Instance.AlgoConfig.RemoveAlgoServer(name);
                        Config.Instance.SaveAlgoServers();

                        return algoServer.ShutdownAsync();
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to remove Algo Server '{0}': {1}", name, ex);
                }

                return Task.CompletedTask;
            });
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Saves false in every case but saves true only when the model is Connected, so if a
        /// connect ended in Disconnected, the earlier saved value stays.
        /// </summary>
        private void UpdateAlgoServerConnection(string serverName, bool connect)
        {
            _dispatcherSync.Send(() =>
            {
                // do not save if connection fails
                try
                {
                    if (_algoServers.TryGetValue(serverName, out var algoServer))
                    {
                        if (connect && algoServer.State == AlgoServerStates.Connected)
                        {
                            Config.Instance.AlgoConfig.UpdateAlgoServerConnection(serverName, connect);
                            Config.Instance.SaveAlgoServers();
                        }
                        else if (!connect)
                        {
                            Config.Instance.AlgoConfig.UpdateAlgoServerConnection(serverName, connect);
                            Config.Instance.SaveAlgoServers();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.ErrorFormat(LogSource.AlgoServer, "Failed to update connection for Algo Server '{0}': {1}", serverName, ex);
                }
            });
        }

        /// <summary>
        /// Passed to every model; when no callback is set, or the callback returns null, the code
        /// is the empty string.
        /// </summary>
        private Task<string> GetAlgoServerTwoFaCodeAsync(string serverName, string login)
            => GetAlgoServerTwoFaCodeCallBack?.Invoke(serverName, login) ?? Task.FromResult(string.Empty);

        #endregion
    }
}
