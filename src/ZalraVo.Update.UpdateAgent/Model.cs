/*
 * Runs an update agent in three stages: it builds an HTTPS update client and download manager,
 * downloads an update on a pool thread, and then on a second pool thread installs it. Installing
 * means asking the user how to handle running copies of the application, copying the staged files
 * into the application folder, moving some folders to a user data path, and optionally starting
 * the application again. A single lazily created instance holds `_status`, which every stage reads
 * and writes. The instance re-raises the download manager's events as its own so a UI can follow
 * progress. `InitializeUpdateClient` must run before `DownloadUpdate`, because the download worker
 * uses the manager that it builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using log4net;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdateAgent.ProcessHelpers;
using ZalraVo.Update.UpdateServiceContract;

namespace ZalraVo.Update.UpdateAgent
{
    public class Model
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(Model));
        /// <summary>
        /// Created on the first read of `Instance`; the constructor is protected, so this instance
        /// is the only one this class itself creates.
        /// </summary>
        private static Model _instance;
        /// <summary>
        /// Shared status that the pool threads, the download manager's handlers and `Shutdown` all
        /// read and write. `Shutdown` uses it to decide whether to close at once or defer.
        /// </summary>
        private AgentStatus _status;
        private IServiceHost _pluginHost;
        /// <summary>
        /// Stays null until `InitializeUpdateClient` succeeds in building it.
        /// </summary>
        private DownloadManager _downloadManager;
        /// <summary>
        /// Defaults to -1 until a caller sets `AppProcessId`. It is read only by the condition of
        /// the wait loop in `UpdateApplicationAsync`.
        /// </summary>
        private int _appProcessId = -1;
        private readonly FileManager _fileManager;
        private IUpdateService _service;
        private readonly ServiceFactory _serviceFactory;
        private string _serviceAddress;
        /// <summary>
        /// Resolved against the application folder in `MoveFilesToAppData`, after the update files
        /// have been copied there.
        /// </summary>
        private string _appDataFileName = "AppData.xml";
        /// <summary>
        /// Set by `Shutdown` when it is called during `Updating`. The download worker checks it
        /// once `StartDownloading` returns, so a close that was requested mid-download happens
        /// after the download succeeds.
        /// </summary>
        private bool _closeAfterSuccessDownload;
        /// <summary>
        /// Milliseconds to wait after each status message during install, so a UI has time to show
        /// it.
        /// </summary>
        private const int Pause = 3000;

        #region Public properties
        public static Model Instance => _instance ?? (_instance = new Model());
        public AgentStatus Status => _status;
        /// <summary>
        /// Reads come from the service factory, and writes go through its `UpdateUID` method rather
        /// than being stored here.
        /// </summary>
        public string UID
        {
            get => _serviceFactory.UID;

            set => _serviceFactory.UpdateUID(value);
        }
        public int AppProcessId
        {
            get => _appProcessId;

            set => _appProcessId = value;
        }

        public string Version { get; private set; }
        public string ApplicationType { get; private set; }
        #endregion

        #region Events
        public event EventHandler NoFilesDownloaded;
        public event EventHandler DownloadStarting;
        public event EventHandler DownloadCompleted;
        public event EventHandler<DownloadFailedEventArgs> DownloadFailed;
        private void OnFilePreparingStatusChanged(string status)
        {
            FilePreparingStatusChanged?.Invoke(this, new TypedEventArgs<string>(status));
        }

        private void OnFileComparisionInitialized(int totalFiles)
        {
            FileComparisionInitialized?.Invoke(this, new TypedEventArgs<int>(totalFiles));
        }

        private void OnFileComparisionProgress(int fileNumber)
        {
            FileComparisionProgress?.Invoke(this, new TypedEventArgs<int>(fileNumber));
        }

        private void OnDisplayMessage(string message)
        {
            DisplayMessage?.Invoke(this, new TypedEventArgs<string>(message));
        }

        private void OnNoFilesDownloaded()
        {
            NoFilesDownloaded?.Invoke(this, EventArgs.Empty);
        }

        private void OnDownloadStarting()
        {
            DownloadStarting?.Invoke(this, EventArgs.Empty);
        }

        private void OnDownloadCompleted()
        {
            DownloadCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handlers run before the status becomes DownloadFailed, so they still see the previous
        /// status. An override must keep setting DownloadFailed.
        /// </summary>
        protected virtual void OnDownloadFailed(DownloadFailedEventArgs e)
        {
            DownloadFailed?.Invoke(this, e);
            _status = AgentStatus.DownloadFailed;
        }
        public event EventHandler<DownloadEventArgs> FilePartDownloaded;
        public event EventHandler<DownloadInitializedEventArgs> DownloadInitialized;
        public event EventHandler<TypedEventArgs<int>> UnpackingFilesStarting;
        private void OnUnpackingFilesStarting(int count)
        {
            UnpackingFilesStarting?.Invoke(this, new TypedEventArgs<int>(count));
        }

        public event EventHandler<TypedEventArgs<string>> UnpackingFileCompleted;
        private void OnUnpackingFileCompleted(string file)
        {
            UnpackingFileCompleted?.Invoke(this, new TypedEventArgs<string>(file));
        }

        public event EventHandler<MultipleAppRunningEventArgs> MultipleApplicationRunning;
        protected virtual void OnMultipleApplicationRunning(MultipleAppRunningEventArgs e)
        {
            MultipleApplicationRunning?.Invoke(this, e);
        }

        public event EventHandler<TypedEventArgs<int>> CopyFilesStarting;
        public event EventHandler<TypedEventArgs<string>> CopyFileCompleted;

        public event EventHandler<TypedEventArgs<string>> FilePreparingStatusChanged;

        private void OnCopyFileCompleted(string file)
        {
            CopyFileCompleted?.Invoke(this, new TypedEventArgs<string>(file));
        }

        private void OnCopyFilesStarting(int count)
        {
            CopyFilesStarting?.Invoke(this, new TypedEventArgs<int>(count));
        }

        public event EventHandler ShowWindowBeforeUpdateStarting;
        private void OnShowWindowBeforeUpdateStarting()
        {
            ShowWindowBeforeUpdateStarting?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler InstallUpdateStarting;
        private void OnInstallUpdateStarting()
        {
            InstallUpdateStarting?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler InstallUpdateCompleted;
        private void OnInstallUpdateCompleted()
        {
            InstallUpdateCompleted?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler InstallUpdateFailed;
        private void OnInstallUpdateFailed()
        {
            InstallUpdateFailed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler InstallUpdateCanceled;
        private void OnInstallUpdateCanceled()
        {
            InstallUpdateCanceled?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<TypedEventArgs<string>> DisplayMessage;
        public event EventHandler CloseAgent;

        private void OnCloseAgent()
        {
            CloseAgent?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<TypedEventArgs<int>> FileComparisionInitialized;
        public event EventHandler<TypedEventArgs<int>> FileComparisionProgress;


        #endregion

        /// <summary>
        /// The file manager and service factory are built once and kept for the instance's
        /// lifetime. The update client and download manager are rebuilt on each
        /// `InitializeUpdateClient` call.
        /// </summary>
        protected Model()
        {
            _status = AgentStatus.NotInitialized;
            _fileManager = new FileManager();
            _serviceFactory = new ServiceFactory();
        }

        #region Events handlers
        private void DownloadManager_DownloadNotification(object sender, TypedEventArgs<string> e)
        {
            OnDisplayMessage(e.Value);
        }

        private void DownloadManager_DownloadInitialized(object sender, DownloadInitializedEventArgs e)
        {
            DownloadInitialized?.Invoke(this, e);
        }

        private void DownloadManager_FilePartDownloaded(object sender, DownloadEventArgs e)
        {
            FilePartDownloaded?.Invoke(this, e);
        }

        /// <summary>
        /// The status is set before the event is raised, so handlers see `DownloadCompleted`.
        /// `DownloadUpdateAsync` also relies on this value when it decides whether to close the
        /// agent.
        /// </summary>
        private void DownloadManager_DownloadComplete(object sender, EventArgs e)
        {
            _status = AgentStatus.DownloadCompleted;
            OnDownloadCompleted();
        }

        private void DownloadManager_UnpackingFilesStarting(object sender, TypedEventArgs<int> e)
        {
            OnUnpackingFilesStarting(e.Value);
        }

        private void DownloadManager_UnpackingFileCompleted(object sender, TypedEventArgs<string> e)
        {
            OnUnpackingFileCompleted(e.Value);
        }

        private void DownloadManager_DownloadFailed(object sender, DownloadFailedEventArgs e)
        {
            OnDownloadFailed(e);
        }

        /// <summary>
        /// Returns the status to `Initialized` rather than leaving it at `Updating`, so a later
        /// `Shutdown` closes the agent at once instead of deferring.
        /// </summary>
        private void DownloadManager_NoFilesDownloaded(object sender, EventArgs e)
        {
            _status = AgentStatus.Initialized;
            OnNoFilesDownloaded();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Exposes a `ServiceCore` over the pipe named by the service factory. If building or
        /// opening fails, the error is only logged and `_pluginHost` may stay null.
        /// </summary>
        public void OpenPluginHost()
        {
            try
            {
                _logger.DebugFormat("Update Agent Pipe Name = {0}", _serviceFactory.PipeName);
                _pluginHost = _serviceFactory.BuildPipeServiceHost(new ServiceCore(), PipeServiceLogger);
                _pluginHost.Open();
            }
            catch (Exception ex)
            {
                _logger.Error("Error opening Plugin Host", ex);
            }
        }

        /// <summary>
        /// Any failure is logged and swallowed, including the null reference thrown when
        /// `OpenPluginHost` never built a host.
        /// </summary>
        public async Task ClosePluginHostAsync()
        {
            try
            {
                await _pluginHost.CloseAsync();
            }
            catch (Exception exception)
            {
                _logger.Error("Failed to close Plugin Host.", exception);
            }
        }

        /// <summary>
        /// Adapts the pipe host's log levels to log4net. Only `Error` maps to an error entry;
        /// `Debug`, `Info` and any other level are written at debug.
        /// </summary>
        private void PipeServiceLogger(LogLevels level, string message)
        {
            switch (level)
            {
                case LogLevels.Error:
                    _logger.Error(message);
                    break;
                case LogLevels.Debug:
                    _logger.Debug(message);
                    break;
                case LogLevels.Info:
                default:
                    _logger.Debug(message);
                    break;
            }
        }

        /// <summary>
        /// Errors are only logged, and the status keeps its previous value. If the client or
        /// manager was not built, DownloadUpdate later fails on its worker and sets DownloadFailed.
        /// </summary>
        public void InitializeUpdateClient(string serviceAddress, string applicationType = null, string version = null)
        {
            try
            {
                // These three values are stored before the client is built, so they keep the new
                // values even if `BuildHttpsClient` throws.
                _serviceAddress = serviceAddress;
                ApplicationType = applicationType;
                Version = version;
                _service = UpdateServiceFactory.BuildHttpsClient(_serviceAddress);
                _downloadManager = new DownloadManager(_fileManager, _service);
                _downloadManager.DownloadInitialized += DownloadManager_DownloadInitialized;
                _downloadManager.NoFilesDownloaded += DownloadManager_NoFilesDownloaded;
                _downloadManager.FilePartDownloaded += DownloadManager_FilePartDownloaded;
                _downloadManager.DownloadNotification += DownloadManager_DownloadNotification;
                _downloadManager.DownloadCompleted += DownloadManager_DownloadComplete;
                _downloadManager.UnpackingFilesStarting += DownloadManager_UnpackingFilesStarting;
                _downloadManager.UnpackingFileCompleted += DownloadManager_UnpackingFileCompleted;
                _downloadManager.DownloadFailed += DownloadManager_DownloadFailed;
                _downloadManager.FilePreparingStatusChanged += (sender, e) => OnFilePreparingStatusChanged(e.Value);
                _downloadManager.FileComparisionInitialized += DownloadManager_FileComparisionInitialized;
                _downloadManager.FileComparisionProgress += DownloadManager_FileComparisionProgress;
                // Reached only after the client is built and every handler is attached; any
                // exception before this point leaves the previous status unchanged.
                _status = AgentStatus.Initialized;
            }
            catch (Exception ex)
            {
                _logger.Error("Error initializing Update Client.", ex);
            }
        }

        private void DownloadManager_FileComparisionProgress(object sender, TypedEventArgs<int> e)
        {
            OnFileComparisionProgress(e.Value);
        }

        private void DownloadManager_FileComparisionInitialized(object sender, TypedEventArgs<int> e)
        {
            OnFileComparisionInitialized(e.Value);
        }

        /// <summary>
        /// The status is set to `Updating` on the caller's thread before the work is queued. A
        /// `Shutdown` call made right after this returns therefore defers instead of closing
        /// mid-download.
        /// </summary>
        public void DownloadUpdate(string applicationType, string version)
        {
            ApplicationType = applicationType;
            Version = version;
            _status = AgentStatus.Updating;
            ThreadPool.QueueUserWorkItem(_ => DownloadUpdateAsync(applicationType, version));
        }

        /// <summary>
        /// Runs on a pool thread. Its status changes come from the download manager's events during
        /// `StartDownloading`, which set `DownloadCompleted`, `DownloadFailed` or `Initialized`.
        /// </summary>
        private void DownloadUpdateAsync(string applicationType, string version)
        {
            try
            {
                _logger.DebugFormat("Start downloading: '{0}' version '{1}'", applicationType, version);
                _status = AgentStatus.Updating;
                OnDownloadStarting();
                // Handlers attached in `InitializeUpdateClient` run during this call and set
                // `_status`, so the check below sees the final download status.
                _downloadManager.StartDownloading(applicationType, version);

                // The agent closes here only if `Shutdown` asked to defer and the download ended
                // as `DownloadCompleted`. After a failure or a no-files result, the request stays
                // pending.
                if (_status == AgentStatus.DownloadCompleted && _closeAfterSuccessDownload)
                {
                    OnCloseAgent();
                }
            }
            catch (Exception e)
            {
                // This path sets `DownloadFailed` directly without raising the `DownloadFailed`
                // event; for example, when `_downloadManager` is null because initialization
                // failed.
                _logger.Error("Failed to download update.", e);
                _status = AgentStatus.DownloadFailed;
            }
        }

        /// <summary>
        /// Returns at once. The install runs on a pool thread, and the agent is closed through
        /// `Shutdown` when the install finishes.
        /// </summary>
        public void UpdateApplication(string appExecutable, int timeout, bool startAfterUpdate)
        {
            // The three arguments are packed into one tuple because `QueueUserWorkItem` hands the
            // callback a single object.
            Tuple<string, int, bool> args = Tuple.Create<string, int, bool>(appExecutable, timeout, startAfterUpdate);
            ThreadPool.QueueUserWorkItem(UpdateApplicationAsync, args);
        }

        /// <summary>
        /// Runs the install as a fixed sequence: show the window, wait `timeout` ms, resolve
        /// running processes with the user, copy the files, relocate the AppData folders, clean up,
        /// and optionally start the application. Nothing is awaited, so each step blocks this pool
        /// thread.
        /// </summary>
        private async void UpdateApplicationAsync(object param)
        {
            try
            {
                bool cancellation = false;

                // Any other argument type skips the whole install, and `Shutdown` then acts on
                // whatever status was set before.
                if (param is Tuple<string, int, bool> args)
                {
                    string scriptFilename = args.Item1;
                    int timeout = args.Item2;
                    bool startAfterUpdate = args.Item3;

                    OnShowWindowBeforeUpdateStarting();
                    // The `timeout` value is in milliseconds and gives the window time to appear
                    // before the install starts.
                    Thread.Sleep(timeout);
                    _status = AgentStatus.Updating;

                    OnInstallUpdateStarting();
                    Thread.Sleep(3000);

                    OnDisplayMessage("Waiting for the application closes...");
                    Thread.Sleep(3000);

                    // Repeats while the process with the stored id is reported as not running but
                    // the named executable still is. Each pass lists the executable's processes
                    // and lets the handlers choose an answer.
                    while (!_appProcessId.IsProcessRunning() && scriptFilename.IsProcessRunning())
                    {
                        List<ProcessInfo> processes = scriptFilename.GetWmiProcesses();
                        MultipleAppRunningEventArgs processesArgs = new MultipleAppRunningEventArgs(processes);
                        OnMultipleApplicationRunning(processesArgs);

                        // `Retry` re-checks the condition without acting, so the loop ends only
                        // once the executable's processes are gone or the stored process is
                        // running.
                        if (processesArgs.Answer == MultipleAppRunningEventArgs.UserAnswer.Retry)
                            continue;

                        if (processesArgs.Answer == MultipleAppRunningEventArgs.UserAnswer.StopAll)
                        {
                            // This flag stays true only if every kill succeeds; one failed kill
                            // keeps the loop going and the user is asked again.
                            bool success = true;
                            foreach (ProcessInfo process in processes)
                            {
                                try
                                {
                                    _logger.DebugFormat("Killing application process PID={0} ExecutablePath={1}.", process.ProcessId, process.ExecutablePath);
                                    ProcessHelper.KillProcess(process.ProcessId);
                                }
                                catch (Exception e)
                                {
                                    _logger.Error("Failed to kill process.", e);
                                    success = false;
                                }
                            }

                            if (success)
                                break;
                        }

                        // An answer other than `Retry`, `StopAll` or `Cancel` leaves the loop to
                        // run another pass.
                        if (processesArgs.Answer == MultipleAppRunningEventArgs.UserAnswer.Cancel)
                        {
                            cancellation = true;
                            break;
                        }
                    }

                    // On a cancel, no files are copied and the update folder is left untouched.
                    if (cancellation)
                    {
                        OnDisplayMessage("Updating application is stopped.");
                        _status = AgentStatus.UpdateCanceled;
                        OnInstallUpdateCanceled();
                        Thread.Sleep(Pause);
                    }
                    else
                    {

                        _logger.Debug("Start copying files...");
                        OnDisplayMessage("Start copying files...");
                        Thread.Sleep(Pause);

                        string targetFolder = FileManager.TargetAppFolder;
                        string sourceFolder = FileManager.TargetUpdateFolder;
                        string updaterFolder = Path.Combine(sourceFolder, "Updater");
                        _logger.DebugFormat("Application Folder = {0}", targetFolder);
                        _logger.DebugFormat("Update Folder = {0}", sourceFolder);

                        string updateInfoFile = Path.Combine(sourceFolder, "updateInfo.txt");
                        // The update notes are read and then deleted from the update folder before
                        // copying. This stops the copy from overwriting the application's notes
                        // file; the text is appended to it later instead.
                        string updateInfoText = _fileManager.ReadTextFile(updateInfoFile);
                        if (File.Exists(updateInfoFile))
                            File.Delete(updateInfoFile);

                        OnDisplayMessage("Copying files to destination folder...");
                        Thread.Sleep(Pause);
                        // Copies the update folder tree, including the `Updater` subfolder, into
                        // the application folder. Files that already exist are overwritten.
                        CopyFiles(sourceFolder, targetFolder);

                        // Runs after the copy because it reads `AppData.xml` from the application
                        // folder and moves freshly copied folders out of it.
                        MoveFilesToAppData(targetFolder);

                        if (!string.IsNullOrEmpty(updateInfoText))
                        {
                            string updateInfoFile2 = Path.Combine(targetFolder, "updateInfo.txt");
                            _fileManager.AppendOrCreate(updateInfoFile2, updateInfoText);
                        }

                        OnDisplayMessage("Deleting temporary files...");
                        Thread.Sleep(Pause);
                        _logger.Debug("Files copied successfelly. Deleting Update files...");
                        // Only the update folder's contents are removed, and the `Updater`
                        // subfolder is kept. Failures here are logged and do not fail the update.
                        DeleteFilesInUpdateFolder(sourceFolder, updaterFolder);
                        _logger.Debug("Temporary files are deleted from update folder.");

                        if (startAfterUpdate)
                        {
                            OnDisplayMessage("Starting application...");
                            Thread.Sleep(Pause);
                            // For example, "MyApp" becomes "MyApp.exe", while "MyApp.exe" is left
                            // as it is.
                            if (!scriptFilename.EndsWith(".exe"))
                                scriptFilename += ".exe";
                            // Shell execution starts the application as a separate process, and
                            // the argument tells it that it was started after an update.
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(scriptFilename) { Arguments = StartupHelper.ArgStartAfterUpdate, UseShellExecute = true });
                        }

                        _status = AgentStatus.UpdateCompleted;
                        OnInstallUpdateCompleted();
                        Thread.Sleep(Pause);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Failed to install update.", e);
                // Any exception in the install, including one from copying or from opening
                // `AppData.xml`, marks the update failed. The failure event is raised and the
                // agent is still shut down by the finally block.
                _status = AgentStatus.UpdateFailed;
                OnInstallUpdateFailed();
                Thread.Sleep(Pause);
            }
            finally
            {
                // Every path through the tuple branch leaves the status at UpdateCanceled,
                // UpdateCompleted or UpdateFailed. Shutdown therefore closes the agent
                // instead of deferring.
                Shutdown();
            }
        }

        /// <summary>
        /// Returns true and raises `CloseAgent` unless the status is `Updating`. In that case it
        /// returns false and records a pending close, which only `DownloadUpdateAsync` acts on.
        /// </summary>
        public bool Shutdown()
        {
            if (_status == AgentStatus.Updating)
            {
                _closeAfterSuccessDownload = true;
                return false;
            }
            else
            {
                _status = AgentStatus.Shutdown;

                OnCloseAgent();

                return true;
            }
        }
        #endregion

        #region Common private methods
        /// <summary>
        /// Mirrors every file under `sourceFolder` into `destinationFolder`, keeping relative
        /// paths. When `copyToAppData` is true, the progress events are suppressed so that AppData
        /// moves are not counted as update files.
        /// </summary>
        private void CopyFiles(string sourceFolder, string destinationFolder, bool copyToAppData = false)
        {
            // Takes the file list up front, so the count given to `OnCopyFilesStarting` matches
            // the number of completion events raised.
            List<string> sourceFiles = Directory.GetFiles(sourceFolder, "*", SearchOption.AllDirectories).ToList();

            if (!copyToAppData)
                OnCopyFilesStarting(sourceFiles.Count);

            foreach (string sourceFile in sourceFiles)
            {
                string relativeFileName = _fileManager.GetRelativeFileName(sourceFolder, sourceFile);
                string targetFile = Path.Combine(destinationFolder, relativeFileName);

                string targetDirectory = Path.GetDirectoryName(targetFile);
                // Creates each missing parent folder before copying, since `File.Copy` does not
                // create directories.
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }

                // Each file is tried up to five times with 100 ms between tries, so at most 400 ms
                // of waiting. If the fifth try fails, the exception is rethrown and aborts the
                // whole copy.
                int maxAttempts = 5;
                for (int attempt = 1; attempt <= maxAttempts; attempt++)
                {
                    try
                    {
                        CopyFileOrReplaceReadonlyFile(sourceFile, targetFile);
                        break;
                    }
                    catch
                    {
                        if (attempt < maxAttempts)
                        {
                            Thread.Sleep(100);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // A short pause after every file, on top of any retry waits.
                Thread.Sleep(100);

                if (!copyToAppData)
                    OnCopyFileCompleted(targetFile);
            }
        }

        /// <summary>
        /// Copies with overwrite, first clearing a read-only flag on an existing destination and
        /// setting it again afterward. This keeps the target's read-only state as it was before the
        /// copy.
        /// </summary>
        private void CopyFileOrReplaceReadonlyFile(string sourceFileName, string destinationFileName)
        {
            FileInfo destinationFileNameInfo = new FileInfo(destinationFileName);
            if (destinationFileNameInfo.Exists && destinationFileNameInfo.IsReadOnly)
            {
                // cannot overwrite a readonly file
                destinationFileNameInfo.IsReadOnly = false;
                File.Copy(sourceFileName, destinationFileName, true);

                // restore
                destinationFileNameInfo.IsReadOnly = true;
                return;
            }

            File.Copy(sourceFileName, destinationFileName, true);
        }

        /// <summary>
        /// Deletes the files at the top of `sourceFolder`, then every subfolder except
        /// `updaterFolder`. The first error stops the rest of the deletions, and it is only logged.
        /// </summary>
        private void DeleteFilesInUpdateFolder(string sourceFolder, string updaterFolder)
        {
            try
            {
                foreach (string file in Directory.GetFiles(sourceFolder, "*", SearchOption.TopDirectoryOnly).ToList())
                {
                    File.Delete(file);
                    Thread.Sleep(50);
                }

                foreach (var subDir in Directory.GetDirectories(sourceFolder))
                {
                    // Comparing full paths, ignoring case, means `updaterFolder` is kept even if
                    // the two paths are written differently.
                    if (!string.Equals(Path.GetFullPath(subDir), Path.GetFullPath(updaterFolder), StringComparison.OrdinalIgnoreCase))
                    {
                        Directory.Delete(subDir, true);
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Failed to delete temporary update files.", e);
            }
        }

        /// <summary>
        /// Reads `IsPortable` and `UserDataPath` from `AppData.xml` in the application folder. For
        /// a non-portable install, it moves each listed AppData folder from the application folder
        /// to the user data path.
        /// </summary>
        private void MoveFilesToAppData(string appFolder)
        {
            bool isPortable = true;
            string userDataPath = null;
            // Opening the file is outside the try, so a missing `AppData.xml` throws to
            // `UpdateApplicationAsync`, which marks the update failed.
            using (FileStream appData = new FileStream(Path.GetFullPath(Path.Combine(appFolder, _appDataFileName)), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                try
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(appData);
                    // `Convert.ToBoolean` accepts "True" or "False" in any case. Other text, or a
                    // missing node, throws, and the catch below logs the error without moving
                    // anything.
                    isPortable = Convert.ToBoolean(document.DocumentElement.SelectSingleNode("/AppData/IsPortable").InnerText);
                    // This is evaluated even for a portable install, so a missing `UserDataPath`
                    // node is logged as an error there too.
                    userDataPath = Path.GetFullPath(document.DocumentElement.SelectSingleNode("/AppData/UserDataPath").InnerText);



                    if (!isPortable)
                    {
                        foreach (var folder in FileManager.GetUpdatingAppDataFolders())
                        {
                            string src = Path.Combine(appFolder, folder);
                            string dest = Path.Combine(userDataPath, folder);
                            if (Directory.Exists(src))
                            {
                                // Each folder is copied and then deleted, which amounts to a move.
                                // A folder with the same name at the destination is merged into,
                                // and its files are overwritten.
                                CopyFiles(src, dest, true);
                                Directory.Delete(src, true);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("Failed parsing AppData.xml and moving files to AppData folder.", e);
                }
            }
        }
        #endregion
    }
}
