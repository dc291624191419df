/*
 * Coordinates the storage API catalog with terminal events. The online and custom symbol
 * collections wrap the API catalog's collections, and state changes run on the sync context.
 * Online storage starts once both a feed connection and the symbol list have arrived, restarts
 * when symbols arrive again while ready, and closes when the feed disconnects from Ready. Custom
 * storage opens as soon as its settings are given. Every start, restart and close is queued on a
 * task processor, and each public method does nothing while Config.IsWineDetected is set.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.FeedStorage.Adapters;
using ZalraVo.Terminal.FeedStorage.Models;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.FeedStorage
{
    internal class FeedStorageCatalog : IFeedStorageCatalog
    {
        private readonly ZalraVo.FeedStorage.Api.ISymbolCatalog _apiSymbolCatalog;
        private readonly ISyncContext _syncContext;
        /// <summary>
        /// Every storage start, restart and close is enqueued here through EnqueueSafely;
        /// CloseAsync closes it after queuing the final close.
        /// </summary>
        private readonly TaskQueueProcessor _taskProcessor = new TaskQueueProcessor();
        private readonly ISymbolProvider _symbolProvider;
        private readonly ICurrencyProvider _currencyProvider;
        private readonly SymbolCollection _onlineCollection;
        private readonly SymbolCollection _customCollection;

        /// <summary>
        /// A combination of StateFlags. Only a step into or out of Ready triggers a start or a
        /// close of online storage.
        /// </summary>
        private StateFlags _initState;
        private bool _isOnlineStorageReady;
        private OnlineFeedStorageSettingsAdapter _onlineSettings;
        private CustomFeedStorageSettingsAdapter _customSettings;


        public FeedStorageCatalog(ZalraVo.FeedStorage.Api.ISymbolCatalog apiSymbolCatalog, ISyncContext syncContext, ISymbolProvider symbolProvider, ICurrencyProvider currencyProvider)
        {
            if (apiSymbolCatalog == null)
            {
                throw new ArgumentNullException(nameof(apiSymbolCatalog));
            }

            if (syncContext == null)
            {
                throw new ArgumentNullException(nameof(syncContext));
            }

            if (symbolProvider == null)
            {
                throw new ArgumentNullException(nameof(symbolProvider));
            }

            if (currencyProvider == null)
            {
                throw new ArgumentNullException(nameof(currencyProvider));
            }

            _apiSymbolCatalog = apiSymbolCatalog;
            _syncContext = syncContext;
            _symbolProvider = symbolProvider;
            _currencyProvider = currencyProvider;
            _onlineCollection = new SymbolCollection(apiSymbolCatalog.OnlineCollection, syncContext, symbolProvider, currencyProvider);
            _customCollection = new SymbolCollection(apiSymbolCatalog.CustomCollection, syncContext, symbolProvider, currencyProvider);
        }

        public ISymbolCollection OnlineCollection => _onlineCollection;
        public ISymbolCollection CustomCollection => _customCollection;

        /// <summary>
        /// Returns null for any origin other than Online or Custom.
        /// </summary>
        public ISymbolData GetSymbol(string symbolName, AlgoSymbolOrigin origin)
        {
            if (origin == AlgoSymbolOrigin.Online)
            {
                return OnlineCollection[symbolName];
            }
            if (origin == AlgoSymbolOrigin.Custom)
            {
                return CustomCollection[symbolName];
            }
            return null;
        }

        public void StartCustomStorage(CustomFeedStorageSettings customSettings)
        {
            // Under Wine this returns before the null check, so a null argument does not throw
            // there.
            if (Config.IsWineDetected)
                return;

            if (customSettings == null)
            {
                throw new ArgumentNullException(nameof(customSettings));
            }

            // The settings are stored on the sync context before the open is queued, so the queued
            // task reads these settings.
            _syncContext.Invoke(() =>
            {
                _customSettings = new CustomFeedStorageSettingsAdapter(customSettings);
                EnqueueSafely(StartCustomStorageAsync, nameof(StartCustomStorageAsync));
            });
        }

        public void InitSession(OnlineFeedStorageSettings onlineSettings)
        {
            if (Config.IsWineDetected)
                return;

            if (onlineSettings == null)
            {
                throw new ArgumentNullException(nameof(onlineSettings));
            }

            // This only stores the settings. Online storage is started later by state changes, and
            // the queued task reads whatever settings were stored last.
            _syncContext.Invoke(() => { _onlineSettings = new OnlineFeedStorageSettingsAdapter(onlineSettings); });
        }

        public void OnFeedConnectionStatusUpdated(ConnectionState state)
        {
            if (Config.IsWineDetected)
                return;

            _syncContext.Invoke(() =>
            {
                if (ConnectionStateInfo.IsConnected(state))
                {
                    // The start is queued only on the step into Ready. Example: with symbols
                    // already arrived (2), a connection makes it 3 and queues the start; a second
                    // connect event goes from 3 to 3 and queues nothing.
                    var prevState = _initState;

                    _initState |= StateFlags.FeedConnected;
                    if (prevState != StateFlags.Ready && _initState == StateFlags.Ready)
                    {
                        EnqueueSafely(StartOnlineStorageAsync, nameof(StartOnlineStorageAsync));
                    }
                }
                else if (ConnectionStateInfo.IsDisconnected(state))
                {
                    var prevState = _initState;
                    // Both flags are cleared, not just FeedConnected, so after a reconnect the
                    // symbols must arrive again before online storage restarts. Example: 3 becomes
                    // 0 and a close is queued, while 1 becomes 0 with nothing queued.
                    _initState &= ~StateFlags.Ready;

                    if (prevState == StateFlags.Ready && _initState != StateFlags.Ready)
                    {
                        EnqueueSafely(CloseOnlineStorageAsync, nameof(CloseOnlineStorageAsync));
                    }
                }
            });
        }

        public void OnSymbolsArrived()
        {
            if (Config.IsWineDetected)
                return;

            _syncContext.Invoke(() =>
            {
                var prevState = _initState;

                _initState |= StateFlags.SymbolsArrived;
                // If the state was already Ready, a new symbol list restarts online storage
                // instead of starting it.
                if (prevState != StateFlags.Ready && _initState == StateFlags.Ready)
                {
                    EnqueueSafely(StartOnlineStorageAsync, nameof(StartOnlineStorageAsync));
                }
                else if (prevState == StateFlags.Ready)
                {
                    EnqueueSafely(RestartOnlineStorageAsync, nameof(RestartOnlineStorageAsync));
                }

                // Symbol properties of the custom collection are refreshed on every symbol
                // arrival, whatever the state.
                _customCollection.UpdateSymbolProperties();
            });
        }

        public Task CloseAsync()
        {
            if (Config.IsWineDetected)
                return Task.CompletedTask;

            return _syncContext.Invoke(() =>
            {
                // Resetting to None means later events must rebuild Ready from scratch.
                _initState = StateFlags.None;
                EnqueueSafely(CloseStorageAsync, nameof(CloseStorageAsync));
                // Returns the task processor's Close task to the caller.
                return _taskProcessor.Close();
            });
        }

        private async Task StartOnlineStorageAsync()
        {
            // Failures are logged rather than thrown, so the queued task completes normally.
            try
            {
                await _syncContext.Invoke(() => _apiSymbolCatalog.ConnectClient(_onlineSettings));
                // The flag is set on the sync context only after the connect task completes.
                _syncContext.Invoke(() => _isOnlineStorageReady = true);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to start online feed storage: {0}", ex);
            }
        }

        private async Task RestartOnlineStorageAsync()
        {
            try
            {
                await _syncContext.Invoke(() =>
                {
                    _isOnlineStorageReady = false;
                    // The connect runs in the continuation whether or not the disconnect faulted;
                    // a disconnect fault is only logged.
                    return _apiSymbolCatalog.DisconnectClient().ContinueWith(t =>
                    {
                        if (t.IsFaulted)
                        {
                            LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to disconnect online feed storage: {0}", t.Exception);
                        }

                        return _apiSymbolCatalog.ConnectClient(_onlineSettings);
                    }).Unwrap();
                });
                _syncContext.Invoke(() => _isOnlineStorageReady = true);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to restart online feed storage: {0}", ex);
            }
        }

        private async Task CloseOnlineStorageAsync()
        {
            try
            {
                await _syncContext.Invoke(() =>
                {
                    _isOnlineStorageReady = false;
                    return _apiSymbolCatalog.DisconnectClient();
                });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to close online feed storage: {0}", ex);
            }
        }

        private async Task StartCustomStorageAsync()
        {
            try
            {
                await _syncContext.Invoke(() => _apiSymbolCatalog.OpenCustomStorage(_customSettings));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to start feed storage: {0}", ex);
            }
        }

        private async Task CloseStorageAsync()
        {
            try
            {
                await _syncContext.Invoke(() =>
                {
                    _isOnlineStorageReady = false;
                    return _apiSymbolCatalog.CloseCatalog();
                });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.FeedStorage, "Failed to close feed storage: {0}", ex);
            }
        }

        /// <summary>
        /// If Enqueue throws, the task is dropped and only a debug message is logged; the caller
        /// never sees the error.
        /// </summary>
        private void EnqueueSafely(TaskItemFactory taskItem, string taskName)
        {
            try
            {
                _taskProcessor.Enqueue(taskItem);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.FeedStorage, "Failed to enqueue '" + taskName + "' task: " + ex.Message);
            }
        }

        /// <summary>
        /// Ready is the combination of both flags, so a check for Ready needs both events to have
        /// occurred.
        /// </summary>
        [Flags]
        private enum StateFlags
        {
            None = 0,
            FeedConnected = 1,
            SymbolsArrived = 2,
            Ready = FeedConnected | SymbolsArrived
        }
    }
}
