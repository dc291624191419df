/*
 * Drives a separate updater agent process from the host application. It launches the agent
 * executable elevated and talks to it through pipe clients built by ServiceFactory. It then
 * initializes the agent, asks it to download a given application type and version, and polls its
 * status until the download ends, reporting through the DownloadingCompleted and DownloadingFailed
 * events. Initialize supplies the remote address and update folder, and StartDownloadingAsync
 * stores the app type and version that restarts and agent initialization reuse. Most remote calls
 * build a fresh client and dispose it in a finally block, while the monitor holds one client for
 * its whole loop. The tracked process and the _downloadMonitoring flag are state shared between
 * the public calls and the thread-pool monitor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using ZalraVo.Update.UpdateServiceContract;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdatePlugin.EventArgs;

namespace ZalraVo.Update.UpdatePlugin;

/// <summary>
/// Instance gives a shared object, but the constructor is public, so any separately created
/// instance has its own factory, tracked process and monitor flag.
/// </summary>
public class AgentConnector
{
    private static AgentConnector _instance;
    /// <summary>
    /// Set by Initialize; passed to the agent by InitializeAgent when the agent reports
    /// NotInitialized.
    /// </summary>
    private string _remoteServiceAddress;
    /// <summary>
    /// Used twice: as the directory holding the agent executable when starting from app data, and
    /// as the folder sent through SetUpdateFolder when it is not empty.
    /// </summary>
    private string _updateFolder;
    /// <summary>
    /// Relative path, combined either with the application's base directory or with _updateFolder.
    /// </summary>
    private const string _updaterFileName = @"Updater\ZalraVo.Update.UpdateAgent.exe";
    /// <summary>
    /// The same factory builds every pipe client, and its UID is put on the agent's command line.
    /// </summary>
    private ServiceFactory _factory;
    /// <summary>
    /// Read by the monitor loop on each pass; clearing it ends the loop at its next check, not
    /// immediately.
    /// </summary>
    private bool _downloadMonitoring;
    private const int DownloadMonitoringPeriod = 1000; //ms
    private string _appType;
    private string _version;
    /// <summary>
    /// Cached and rebuilt only when still null or when starting from app data, so an app-data path
    /// stays in use for later ordinary starts.
    /// </summary>
    private ProcessStartInfo _agentStartInfo;
    /// <summary>
    /// The only record of the agent process; an agent not started through this field counts as not
    /// running.
    /// </summary>
    private Process _agentProcess;

    public event EventHandler<UpdateVersionEventArgs> DownloadingCompleted;
    public event EventHandler<UpdateVersionEventArgs> DownloadingFailed;
    public event EventHandler<NotificationEventArgs> DebugNotification;

    private readonly ILog _logger = LogManager.GetLogger(typeof(AgentConnector));

    public static AgentConnector Instance => _instance ??= new AgentConnector();

    public AgentConnector()
    {
        _factory = new ServiceFactory();
        _logger.DebugFormat("UpdateAgent Pipe Name = {0}", _factory.PipeName);
    }

    // Проверяет состояние UpdateAgent
    // Если процесс не запущен возращает null
    public async Task<AgentStatus?> CheckAgentStatusAsync()
    {
        if (!IsUpdateAgentStarted()) {
            return null;
        }

        // Null is returned both when no agent is tracked and when connecting or the status call
        // fails, so callers cannot tell these cases apart.
        IServiceClient<ILocalContract> client = null;

        try {
            client = await BuildClientAsync().ConfigureAwait(false);
            return await client.Invoker.InvokeAsync(service => service.GetStatus()).ConfigureAwait(false);
        } catch {
            return null;
        } finally {
            await AnnihilateClientAsync(client).ConfigureAwait(false);
        }
    }

    public void Initialize(string remoteServiceAddress, string updateFolder)
    {
        _remoteServiceAddress = remoteServiceAddress;
        _updateFolder = updateFolder;
    }

    // Для первого запуска
    private async Task<AgentStatus?> RunUpdateAgentProcessAsync(bool isFromAppData = false)
    {
        // StartUpdateAgent may return without starting anything, for example when the executable
        // is missing; the loop below then spends all its tries and the method returns null.
        StartUpdateAgent(isFromAppData);

        // Подключиться к UpdateAgent не сразу после его запуска - необходима пауза
        TimeSpan delay = new TimeSpan(0, 0, 0, 2);
        IServiceClient<ILocalContract> client = null;
        AgentStatus? result = null;
        int maxTryCount = 5; //Максимально допустимое кол-во попыток. Причину смотреть в комментарии после цикла.
        int currentTryCount = 1;

        // Each try waits 2 seconds before connecting, so with 5 tries the last connection attempt
        // starts about 10 seconds after launch, plus the time spent on earlier failed calls.
        while (result == null && currentTryCount <= maxTryCount) {
            LogDebug($"Wait for UpdateAgent process to start ({delay.Seconds} seconds, try {currentTryCount} of {maxTryCount}).");
            await Task.Delay(delay).ConfigureAwait(false);

            try {
                // После обновления UpdateAgent и запуска процесса нужно заново подключиться к процессу, чтобы получить результат.
                if (client != null) {
                    // A client left from the previous attempt is released before a new one is
                    // built.
                    await AnnihilateClientAsync(client);
                }

                client = await BuildClientAsync().ConfigureAwait(false);
                result = await client.Invoker.InvokeAsync(service => service.GetStatus()).ConfigureAwait(false);
            } catch (EndpointNotFoundException ex) {
                LogError("UpdateAgent process has not run.", ex);
                await AnnihilateClientAsync(client).ConfigureAwait(false);
            } catch (Exception e) {
                LogError("Error getting UpdateAgent status.", e);
                await AnnihilateClientAsync(client).ConfigureAwait(false);
            } finally {
                currentTryCount++;
            }

        }
            //Причина такого цикла:
            //В рабочей версии отладка показала, что UpdateAgent не был сразу запущен. 
            //Решено было попробовать подключиться к процессу на срок 2 sec (delay) * 5 (maxTryCount) = 10 sec.

        if (client == null || (result == null)) {
            LogError("Failed to connect UpdateAgent. Stop trying.");
            return null;
        }
        LogDebug("Connected to UpdateAgent.");
        try {
            // NotInitialized means a freshly launched agent that has not been initialized yet. The
            // status is read again afterwards so the caller sees the state after initialization.
            if (result == AgentStatus.NotInitialized) {
                // Uses the remote address from Initialize and the app type and version stored by
                // StartDownloadingAsync.
                await client.Invoker.InvokeAsync(service => service.InitializeAgent(_remoteServiceAddress, _appType, _version)).ConfigureAwait(false);
            }
            result = await client.Invoker.InvokeAsync(service => service.GetStatus()).ConfigureAwait(false);
        } catch (Exception e) {
            LogError("Failed to initialize UpdateAgent.", e);
            return null;
        } finally {
            // This client is always disposed here, so callers that need the agent afterwards build
            // their own client.
            await AnnihilateClientAsync(client).ConfigureAwait(false);
        }

        return result;
    }

    private void StartUpdateAgent(bool isFromAppData)
    {
        if (IsUpdateAgentStarted()) {
            return;
        }

        // An exited process is disposed and forgotten so a new one can be started in its place.
        if (_agentProcess != null) {
            if (!_agentProcess.HasExited) {
                return;
            }

            _agentProcess.Dispose();
            _agentProcess = null;
        }

        // With isFromAppData the path becomes _updateFolder plus
        // Updater\ZalraVo.Update.UpdateAgent.exe; otherwise it is relative to the base directory.
        if ((_agentStartInfo == null) || isFromAppData) {
            string appDirectory = isFromAppData ? _updateFolder : AppDomain.CurrentDomain.BaseDirectory;
            string fileName = Path.Combine(appDirectory, _updaterFileName);
            if (!File.Exists(fileName)) {
                LogError($"Cannot start UpdateAgent: file '{fileName}' not found.");
                return;
            }

            // The runas verb with UseShellExecute asks the shell to run the agent elevated; the
            // arguments are the factory UID and this process's id.
            _agentStartInfo = new ProcessStartInfo(fileName) {
                Verb = "runas",
                Arguments = $"{_factory.UID} {Process.GetCurrentProcess().Id}",
                UseShellExecute = true
            };
        }

        _agentProcess = Process.Start(_agentStartInfo);

        LogDebug("UpdateAgent process started.");
    }

    public async Task<bool> ShutdownUpdateAgentAsync()
    {
        // No tracked running process counts as success without contacting the agent.
        if (IsUpdateAgentClosed()) {
            return true;
        }

        IServiceClient<ILocalContract> client = null;

        try {
            client = await BuildClientAsync().ConfigureAwait(false);
            await client.Invoker.InvokeAsync(service => service.ShutdownAgent()).ConfigureAwait(false);

            // Up to three 300 ms waits, about 900 ms in all: the count goes 3, 2, 1, 0, and if the
            // process is still running at 0 the method returns false.
            const int timeout = 300; //ms
            int tryCount = 3;

            while (!IsUpdateAgentClosed()) {
                if (tryCount == 0) {
                    return false;
                }

                await Task.Delay(timeout).ConfigureAwait(false);
                tryCount--;
            }
        } catch (EndpointNotFoundException e) {
            LogError("UpdateAgent process has not run or was stopped forcedly or killed.", e);
        } catch (Exception e) {
            LogError("Error shutdowning UpdateAgent.", e);
        } finally {
            await AnnihilateClientAsync(client).ConfigureAwait(false);
        }

        return true;
    }

    public async Task KillUpdateAgentAsync()
    {
        // Only a process started by this instance can be killed.
        if (_agentProcess == null || _agentProcess.HasExited) {
            return;
        }

        try {
            _agentProcess.Kill();
            _agentProcess.Dispose();
            _agentProcess = null;
        } catch {
            // If Kill throws, a normal shutdown request is sent to the agent instead.
            await ShutdownUpdateAgentAsync().ConfigureAwait(false);
        }
    }

    public async Task StartDownloadingAsync(string appType, string version)
    {
        _appType = appType;
        _version = version;

        await RestartDownloadingAsync().ConfigureAwait(false);
    }

    public async Task RestartDownloadingAsync()
    {
        // Only rejected when both values are empty; a call with just one of them set goes ahead.
        if (string.IsNullOrEmpty(_appType) && string.IsNullOrEmpty(_version)) {
            LogError("Application type and version are invalid.");
            return;
        }

        // The flag is cleared before the agent is started or queried, so a running monitor loop
        // ends at its next check.
        StopDownloadingMonitor();

        IServiceClient<ILocalContract> client = null;

        try {
            // Starts the agent from the application's base directory, not from the update folder.
            AgentStatus? status = await RunUpdateAgentProcessAsync().ConfigureAwait(false);
            if (status == null) {
                OnDownloadingFailed(UpdateReasons.AgentNotStarted);
                return;
            }

            // Any status other than Initialized is left to the monitor, which reports
            // DownloadCompleted or DownloadFailed.
            // No new download is requested.
            if (status != AgentStatus.Initialized) {
                LogDebug($"UpdateAgent is running. Status: {status}");
                StartDownloadingMonitor();
                return;
            }

            client = await BuildClientAsync().ConfigureAwait(false);

            if (!string.IsNullOrEmpty(_updateFolder)) {
                await client.Invoker.InvokeAsync(service => service.SetUpdateFolder(_updateFolder)).ConfigureAwait(false);
            }

            await client.Invoker.InvokeAsync(service => service.StartDownloading(_appType, _version)).ConfigureAwait(false);

            // Monitoring begins only after the download request has been sent.
            StartDownloadingMonitor();

        } catch (Exception ex) {
            LogError("Failed to start downloading update files.", ex);
            OnDownloadingFailed(UpdateReasons.UnknownError);
        } finally {
            await AnnihilateClientAsync(client).ConfigureAwait(false);
        }
    }

    public void StartDownloadingMonitor()
    {
        LogDebug("Start downloading monitor");
        _downloadMonitoring = true;
        // The async void monitor runs on a thread-pool thread; this call returns without waiting
        // for it.
        ThreadPool.QueueUserWorkItem(DownloadingMonitor);
    }

    public void StopDownloadingMonitor()
    {
        LogDebug("Stop downloading monitor");
        _downloadMonitoring = false;
    }

    private async Task<IServiceClient<ILocalContract>> BuildClientAsync()
    {
        // Every call creates a new pipe client; its log messages are routed through
        // PipeClientLogger.
        return await _factory.BuildPipeClientAsync(PipeClientLogger).ConfigureAwait(false);
    }

    private void PipeClientLogger(LogLevels level, string message)
    {
        // Any level other than Error is logged as debug.
        switch (level) {
            case LogLevels.Debug:
                _logger.Debug(message);
                break;
            case LogLevels.Error:
                _logger.Error(message);
                break;
            default:
                _logger.Debug(message);
                break;
        }
    }

    /// <summary>
    /// Disposal errors are logged and swallowed so that finally blocks never replace the method's
    /// own result or exception.
    /// </summary>
    private async Task AnnihilateClientAsync(IServiceClient<ILocalContract> client)
    {
        if (client == null) {
            return;
        }

        try {
            await client.DisposeAsync().ConfigureAwait(false);
        } catch (Exception e) {
            LogError("Error closing client.", e);
        }
    }

    /// <summary>
    /// Runs as async void on a thread-pool thread, so every exception is caught inside. One client
    /// is reused for all polls. The loop ends on DownloadCompleted, DownloadFailed, Initialized or
    /// the first exception, and each failure raises DownloadingFailed exactly once.
    /// </summary>
    private async void DownloadingMonitor(object state)
    {
        IServiceClient<ILocalContract> client = null;
        try {
            client = await BuildClientAsync().ConfigureAwait(false);
            while (_downloadMonitoring) {
                try {
                    AgentStatus? statusResult = await client.Invoker.InvokeAsync(service => service.GetStatus()).ConfigureAwait(false);
                    if (statusResult == AgentStatus.DownloadCompleted) {
                        // After DownloadCompleted the loop still waits one 1000 ms period before
                        // the cleared flag ends it, whereas the failure branch uses continue and
                        // skips that wait.
                        _downloadMonitoring = false;
                        OnDownloadingCompleted();
                    } else if (statusResult == AgentStatus.DownloadFailed || statusResult == AgentStatus.Initialized) {
                        // Initialized again means the agent found nothing to download.
                        OnDownloadingFailed(UpdateReasons.DownloadFailed);
                        _downloadMonitoring = false;
                        continue;
                    }
                } catch (EndpointNotFoundException exc) {
                    LogError("UpdateAgent process has not run or was stopped forcedly or killed.", exc);
                    OnDownloadingFailed(UpdateReasons.AgentNotStarted);
                    break;
                } catch (CommunicationException exc) {
                    LogError("UpdateAgent process had been run but was stopped forcedly.", exc);
                    OnDownloadingFailed(UpdateReasons.AgentNotStarted);
                    break;
                } catch (Exception err) {
                    LogError("Unknown error while UpdateAgent is downloading files.", err);
                    OnDownloadingFailed(UpdateReasons.UnknownError);
                    break;
                }

                // Statuses other than DownloadCompleted, DownloadFailed and Initialized are polled
                // again every 1000 ms.
                await Task.Delay(DownloadMonitoringPeriod).ConfigureAwait(false);
            }
        } catch (Exception error) {
            LogError("Unknown error.", error);
            OnDownloadingFailed(UpdateReasons.UnknownError);
        } finally {
            await AnnihilateClientAsync(client).ConfigureAwait(false);
        }
    }

    private void OnDownloadingCompleted()
    {
        LogDebug($"Downloading completed. Version: {_version}");
        // Raised on the thread that runs the caller, which for the monitor is a thread-pool
        // thread.
        DownloadingCompleted?.Invoke(this, new UpdateVersionEventArgs(_version, UpdateReasons.DownloadSuccess));
    }

    private void OnDownloadingFailed(UpdateReasons reason)
    {
        // Failures are written at debug level here; the cause is already logged as an error by the
        // caller.
        LogDebug($"Downloading failed. Version: {_version}");
        DownloadingFailed?.Invoke(this, new UpdateVersionEventArgs(_version, reason));
    }

    private bool IsUpdateAgentStarted()
    {
        // True only when a process is tracked and has not exited.
        return _agentProcess is { HasExited: false };
    }

    private bool IsUpdateAgentClosed()
    {
        return !IsUpdateAgentStarted();
    }

    public async Task UpdateApplicationAsync(string applicationExecutable, int timeout, bool startAfterUpdate)
    {
        IServiceClient<ILocalContract> client = null;

        try {
            // Starts the agent from the update folder unless a tracked agent is still running, in
            // which case that one is used.
            AgentStatus? status = await RunUpdateAgentProcessAsync(true).ConfigureAwait(false);
            if (status == null) {
                // Caught by this method's own catch, so it is only logged; no caller sees a
                // failure from this method.
                throw new Exception("UpdateAgent process has not run.");
            }

            client = await BuildClientAsync().ConfigureAwait(false);

            if (!string.IsNullOrEmpty(_updateFolder)) {
                await client.Invoker.InvokeAsync(service => service.SetUpdateFolder(_updateFolder)).ConfigureAwait(false);
            }

            // The agent is told to update the folder this application runs from.
            string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
            await client.Invoker.InvokeAsync(service => service.SetAppFolder(appDirectory)).ConfigureAwait(false);

            // Timeout and startAfterUpdate are forwarded unchanged to the agent.
            await client.Invoker.InvokeAsync(service => service.UpdateApplication(applicationExecutable, timeout, startAfterUpdate)).ConfigureAwait(false);
        } catch (Exception ex) {
            LogError("Failed to start updating the application.", ex);
        } finally {
            await AnnihilateClientAsync(client).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Besides logging, every error is also raised as a DebugNotification, so subscribers see each
    /// message with its exception.
    /// </summary>
    private void LogError(object message, Exception e = null)
    {
        if (e != null) {
            _logger.Error(message, e);
        } else {
            _logger.Error(message);
        }

        OnDebugNotification(message.ToString(), e);
    }

    /// <summary>
    /// Debug messages are forwarded to DebugNotification as well, so subscribers see all progress
    /// messages, not only errors.
    /// </summary>
    private void LogDebug(object message, Exception e = null)
    {
        if (e != null) {
            _logger.Debug(message, e);
        } else {
            _logger.Debug(message);
        }

        OnDebugNotification(message.ToString(), e);
    }

    private void OnDebugNotification(string message, Exception exception = null)
    {
        DebugNotification?.Invoke(this, new NotificationEventArgs(message, exception));
    }
}
