/*
 * Runs the update workflow for a host application by pairing an UpdateChecker, which finds newer
 * versions, with an AgentConnector, which downloads them and applies the update. Initialize wires
 * both objects' events into this class, which re-raises them; UpdateFolder must be set before
 * Initialize, because its value is handed to the connector there. After StartDetecting, a
 * discovered version is offered to VersionDiscovered handlers. If they request a download, the
 * checker is stopped and the agent downloads it, and completion or failure restarts detection.
 * StartUpdateAsync then kills the agent, copies its files into the update folder and asks it to
 * update the running executable.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdatePlugin.EventArgs;

namespace ZalraVo.Update.UpdatePlugin
{
	public class UpdatePluginCore
	{
        #region Events

        public event EventHandler<DiscoveredVersionEventArgs> VersionDiscovered;
        public event EventHandler<UpdateVersionEventArgs> VersionDownloaded;
        public event EventHandler<UpdateVersionEventArgs> DownloadingFailed;
        public event EventHandler<NotificationEventArgs> NotificationEvent;
        public event EventHandler<NotificationEventArgs> DebugNotification;

        #endregion

        #region Private fields

        private readonly ILog _logger = LogManager.GetLogger(typeof(UpdatePluginCore));

        private string _appType;
        private UpdateChecker _updateChecker;
        private AgentConnector _agentConnector;
        /// <summary>
        /// Version string of the last discovered download; StartDownloadingAsync uses it when no
        /// version is passed.
        /// </summary>
        private string _newVersion;
	    private string _updateFolder;

        #endregion

        #region Properties

	    public string UpdateFolder
	    {
		    get { return _updateFolder; }
		    set { _updateFolder = value; }
	    }

        public Version CurrentVersion { get; private set; }

        #endregion

        #region Private methods

        private void OnVersionDownloaded(UpdateVersionEventArgs e)
        {
            VersionDownloaded?.Invoke(this, e);
        }

        /// <summary>
        /// Handlers receive this same args object, and UpdateChecker_DiscoveredVersion reads
        /// Download and IsForgetVersion from it after they run.
        /// </summary>
        private void OnVersionDiscovered(ref DiscoveredVersionEventArgs args)
        {
            VersionDiscovered?.Invoke(this, args);
        }

        protected virtual void OnDownloadingFailed(UpdateVersionEventArgs e)
        {
            DownloadingFailed?.Invoke(this, e);
        }

        private void OnNotificationEvent(NotificationEventArgs e)
        {
            NotificationEvent?.Invoke(this, e);
        }

	    private void OnDebugNotification(NotificationEventArgs e)
	    {
	        DebugNotification?.Invoke(this, e);
	    }

		#endregion

		#region Public methods

		/// <summary>
		/// Each call adds handlers to the connector returned by AgentConnector.Instance and never
		/// removes earlier ones.
		/// </summary>
		public void Initialize(string appType, TimeSpan updatePeriod, string serviceAddress, Version currentVersion)
        {
			_agentConnector = AgentConnector.Instance;
	        // Passes the current _updateFolder value; setting UpdateFolder after this does not
	        // change what the connector received.
	        _agentConnector.Initialize(serviceAddress, _updateFolder);

            _agentConnector.DownloadingCompleted += AgentConnector_DownloadingCompleted;
            _agentConnector.DownloadingFailed += AgentConnector_DownloadingFailed;
	        _agentConnector.DebugNotification += DebugNotificationHandler;

			_appType = appType;

			// Periods under one second make the checker do a single check per StartDetecting.
			_updateChecker = new UpdateChecker(appType, updatePeriod, serviceAddress, currentVersion);
            _updateChecker.DiscoveredVersion += UpdateChecker_DiscoveredVersion;
            _updateChecker.NotificationEvent += NotificationEventHandler;
			_updateChecker.DebugNotification += DebugNotificationHandler;
        }

		public void Initialize(string appType, bool checkAtStartUp, TimeSpan updatePeriod, string serviceAddress, Version currentVersion)
		{
			_agentConnector = AgentConnector.Instance;
			_agentConnector.Initialize(serviceAddress, _updateFolder);

			_agentConnector.DownloadingCompleted += AgentConnector_DownloadingCompleted;
			_agentConnector.DownloadingFailed += AgentConnector_DownloadingFailed;
			_agentConnector.DebugNotification += DebugNotificationHandler;

			_appType = appType;

			_updateChecker = new UpdateChecker(appType, checkAtStartUp, updatePeriod, serviceAddress, currentVersion);
			_updateChecker.DiscoveredVersion += UpdateChecker_DiscoveredVersion;
			_updateChecker.NotificationEvent += NotificationEventHandler;
	        _updateChecker.DebugNotification += DebugNotificationHandler;
		}

		/// <summary>
		/// Replaces every appender on the root logger of this assembly's log4net repository with
		/// one date-rolling file appender, then sets the root level. Any failure is swallowed,
		/// which can leave logging partly configured.
		/// </summary>
		public static void SetupLogging(string logDirectory, string logFileNamePrefix, LogLevel logLevel)
		{
		    try
		    {
                var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(UpdatePluginCore).Assembly);

		        hierarchy.Root.RemoveAllAppenders();

		        // Each log line holds the timestamp, the thread padded to four characters, the
		        // level padded to five, the logger name and the message.
		        var logFormatter = new PatternLayout
		        {
		            ConversionPattern = "%d [%4t] %-5p %c %m%n"
		        };
		        logFormatter.ActivateOptions();

		        // With StaticLogFileName off and this date pattern, the file name is the prefix
		        // followed by the current date and .log, and a new file starts each day.
		        var fileAppender = new log4net.CustomRollingFileAppender
		        {
		            AppendToFile = true,
		            File = logDirectory + "/" + logFileNamePrefix,
		            RollingStyle = RollingFileAppender.RollingMode.Date,
		            DatePattern = "yyyy-MM-dd'.log'",
		            StaticLogFileName = false,
		            Layout = logFormatter
		        };
		        fileAppender.ActivateOptions();

		        hierarchy.Root.AddAppender(fileAppender);

		        hierarchy.Root.Level = CovertToLog4NetLevel(logLevel);

		        hierarchy.Configured = true;
		    }
		    catch
		    {
		        // ignored
		    }
		}

        /// <summary>
        /// Throws a plain Exception when Initialize has not run, whereas StartDetecting throws
        /// ApplicationException.
        /// </summary>
        public Version GetLastVersion()
        {
            if (_updateChecker != null)
            {
                return _updateChecker.GetLastVersion();
            }

            throw new Exception("Update plugin is not initialized.");
        }

		public LastVersionInfo GetLastVersionInfo()
		{
			if (_updateChecker != null)
			{
				return _updateChecker.GetLastVersionInfo(CurrentVersion);
			}

			throw new Exception("Update plugin is not initialized.");
		}

		/// <summary>
		/// Strictly greater, so equal versions are not newer.
		/// </summary>
		public bool IsVersionNewer(Version current, Version inspected)
		{
			return inspected > current;
        }

        private void NotificationEventHandler(object sender, NotificationEventArgs e)
        {
            OnNotificationEvent(e);
        }

        private void DebugNotificationHandler(object sender, NotificationEventArgs e)
        {
            OnDebugNotification(e);
        }

		private void AgentConnector_DownloadingCompleted(object sender, UpdateVersionEventArgs e)
		{
			OnVersionDownloaded(e);
			// Detection was stopped when the download began, so it restarts once the download
			// ends, whether it succeeded or failed.
			StartDetecting();
		}

		private void AgentConnector_DownloadingFailed(object sender, UpdateVersionEventArgs e)
		{
			OnDownloadingFailed(e);
			StartDetecting();
		}

		public List<LastVersionInfo> GetLastVersions()
		{
			return _updateChecker.GetLastVersions();
		}

		public void StartDetecting()
		{
			if (_updateChecker == null)
				throw new ApplicationException("Object is not initialized. Call Initialize before calling other methods.");

            LogDebug("Start detecting new version.");

            _updateChecker.Start();
        }

		public void StopDetecting()
		{
			if (_updateChecker == null)
				throw new ApplicationException("Object is not initialized. Call Initialize before calling other methods.");

            LogDebug("Stop detecting new version.");

            _updateChecker.Stop();
        }

		public Task ShutdownAgentAsync()
		{
			return _agentConnector.ShutdownUpdateAgentAsync();
		}

		/// <summary>
		/// The log treats timeout as milliseconds: 5000 is reported as 5 sec.
		/// </summary>
		public async Task StartUpdateAsync(int timeout, bool startAfterUpdate, bool isFullProcessPath = false)
		{
			// The agent process is killed before its files are copied and before the update
			// request is sent.
			await _agentConnector.KillUpdateAgentAsync().ConfigureAwait(false);

			// When copying fails, the update is not started and no exception reaches the caller.
			if (!await CopyAgentToUpdateFolderAsync().ConfigureAwait(false))
			{
				LogError("Failed copying agent files.");
				return;
			}

			LogDebug("Start updating application in " + timeout / 1000d + " sec.");

			// isFullProcessPath chooses between the full path and the bare file name of the
			// current process's main module.
			await _agentConnector.UpdateApplicationAsync(GetCurrentExecutable(isFullProcessPath), timeout, startAfterUpdate).ConfigureAwait(false);
		}

		private string GetCurrentExecutable(bool includeDirectory = false)
		{
			var processExecutable = Process.GetCurrentProcess().MainModule.FileName;
			if (includeDirectory)
				return processExecutable;
			return Path.GetFileName(processExecutable);
		}

        private async Task<bool> CopyAgentToUpdateFolderAsync()
        {
            LogDebug("Copying agent files.");
            try
            {
	            // The destination is Updater inside UpdateFolder, or Update\Updater under the
	            // application base directory when UpdateFolder is empty.
	            var updateFolder = GetAgentNewFilesFolder();
                var currentFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater");
	            // When the destination is missing, every agent file is copied.
	            var newAgentFiles = Directory.Exists(updateFolder) ? Directory.GetFiles(updateFolder) : Array.Empty<string>();

	            // Strips the folder path and one separator to leave bare names, so
	            // updateFolder\name.dll becomes name.dll.
	            for (var i = 0; i < newAgentFiles.Length; i++)
		            newAgentFiles[i] = newAgentFiles[i].Substring(updateFolder.Length + 1);
	            
                // Files already in the destination are kept; only missing ones are filled in from
                // the Updater folder next to the running application. If that folder does not
                // exist, the outer catch returns false.
                foreach (var file in Directory.GetFiles(currentFolder))
                {
	                if (newAgentFiles.Contains(Path.GetFileName(file)))
		                continue;

	                var destFile = Path.Combine(updateFolder, Path.GetFileName(file));
		            var destDirectory = Path.GetDirectoryName(destFile);
		            // Each file gets up to three tries, with a 300 ms pause after every failed
		            // try.
		            var attempts = 3;
		            var copied = false;
		            while (attempts > 0)
		            {
			            attempts--;
			            try
			            {
				            if (!Directory.Exists(destDirectory))
					            Directory.CreateDirectory(destDirectory);
				            File.Copy(file, destFile);
				            copied = true;
				            break;
			            }
			            catch (Exception ex)
			            {
				            if (attempts == 0)
					            LogError($"Failed updating file {destFile} after 3 attempts.", ex);
			            }
                        await Task.Delay(300).ConfigureAwait(false);
		            }

		            // The first file that cannot be copied stops the whole copy and returns false;
		            // files copied before it stay in place.
		            if (!copied)
			            return false;
	            }

                LogDebug("Agent files were copied successfully.");
                return true;
            }
            catch (Exception ex)
            {
                LogError("Failed to copy agent files.", ex);
                return false;
            }
        }

	    private string GetAgentNewFilesFolder()
	    {
			if(string.IsNullOrEmpty(_updateFolder))
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update\\Updater");

			return Path.Combine(_updateFolder, "Updater");
	    }

	    private async void UpdateChecker_DiscoveredVersion(object sender, DiscoveredVersionEventArgs e)
        {
            // Comment-only results from the checker carry no Version and are ignored.
            if (e.LastVersion.Version == null)
                return;

            // ToString(3) gives major.minor.build, the same form stored in _newVersion below.
            LogDebug("New version " + e.LastVersion.Version.ToString(3) + " detected.");

            OnVersionDiscovered(ref e);
            if (!e.Download)
            {
                // Forgetting makes this version the checker's current version. Because only
                // strictly newer versions are reported, it is not offered again.
                if (e.IsForgetVersion)
                {
                    _updateChecker.SetCurrentVersion(e.LastVersion.Version);
                }
                return;
            }

            // Polling stops while downloading, and the connector's completion or failure handler
            // restarts it.
            _updateChecker.Stop();

            _newVersion = e.LastVersion.Version.ToString(3);

			await StartDownloadingAsync().ConfigureAwait(false);
        }

		public Task StartDownloadingAsync(string version = null)
		{
			LogDebug("Start downloading files.");

			// An explicit version overrides the discovered one.
			return _agentConnector.StartDownloadingAsync(_appType, version ?? _newVersion);
		}

		public Task<AgentStatus?> GetAgentStatusAsync()
		{
			return _agentConnector.CheckAgentStatusAsync();
        }

	    /// <summary>
	    /// Same log-plus-notification pattern as UpdateChecker, so messages from both classes reach
	    /// DebugNotification subscribers.
	    /// </summary>
	    private void LogError(object message, Exception e = null)
	    {
		    if (e != null)
		    {
			    _logger.Error(message, e);
		    }
		    else
		    {
			    _logger.Error(message);
		    }

		    OnDebugNotification(new NotificationEventArgs(message.ToString(), e));
	    }

	    private void LogDebug(object message, Exception e = null)
	    {
		    if (e != null)
		    {
			    _logger.Debug(message, e);
		    }
		    else
		    {
			    _logger.Debug(message);
		    }

		    OnDebugNotification(new NotificationEventArgs(message.ToString(), e));
	    }

	    /// <summary>
	    /// Unrecognised values fall back to Level.All.
	    /// </summary>
	    private static Level CovertToLog4NetLevel(LogLevel level)
	    {
		    switch (level)
		    {
				case LogLevel.Off:
					return Level.Off;
				case LogLevel.Fatal:
					return Level.Fatal;
				case LogLevel.Error:
					return Level.Error;
				case LogLevel.Warn:
					return Level.Warn;
				case LogLevel.Info:
					return Level.Info;
				case LogLevel.Debug:
					return Level.Debug;
				case LogLevel.All:
					return Level.All;
				default:
					return Level.All;
		    }
	    }

        #endregion
    }
}
