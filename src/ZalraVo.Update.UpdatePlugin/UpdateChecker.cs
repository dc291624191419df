/*
 * Polls an update service for a newer application version and reports it through events. Start
 * launches a background loop that, unless paused, asks the service for the latest and the latest
 * forced version. It compares them with the current version and raises DiscoveredVersion when one
 * is newer. It then waits one period, or stops after a single check when the period is zero. Each
 * query builds its own service client and closes it in a finally block. Start and Stop swap the
 * running task and its cancellation source under one lock, while Pause and Resume only flip a
 * volatile flag that the loop polls.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using ZalraVo.Update.Common;
using ZalraVo.Update.UpdatePlugin.EventArgs;
using ZalraVo.Update.UpdateServiceContract;
using ZalraVo.Update.UpdateServiceContract.Entities;
using log4net;

namespace ZalraVo.Update.UpdatePlugin
{
	public class UpdateChecker
    {
        public event EventHandler<DiscoveredVersionEventArgs> DiscoveredVersion;
        public event EventHandler<NotificationEventArgs> NotificationEvent;
		public event EventHandler<NotificationEventArgs> DebugNotification;
		
		/// <summary>
		/// Logs only for a non-null result but raises the event in either case; the polling loop
		/// only calls it with non-null values.
		/// </summary>
		private void OnDiscoveredVersion(LastVersionInfo versionInfo)
		{
			if (versionInfo != null)
				LogDebug(String.Format("Checking updates: There is new version on server: {0} ({1}) forced={2}.", versionInfo.Version, versionInfo.Date, versionInfo.IsForced));

            DiscoveredVersion?.Invoke(this, new DiscoveredVersionEventArgs(versionInfo));
		}

        /// <summary>
        /// Later checks compare against this version, and only strictly newer versions are
        /// reported, so this version and any older one are not announced again.
        /// </summary>
        public void SetCurrentVersion(Version version)
        {
            _currentVersion = version;
        }

        private void OnNotificationEvent(string message, Exception exception = null)
        {
            NotificationEvent?.Invoke(this, new NotificationEventArgs(message, exception));
        }

	    protected virtual void OnDebugNotification(string message, System.Exception exception = null)
	    {
	        DebugNotification?.Invoke(this, new NotificationEventArgs(message, exception));
	    }

	    private readonly ILog _logger = LogManager.GetLogger(typeof(UpdateChecker));

	    private readonly int _oldCurrentVersion;
        private readonly TimeSpan _period;
        /// <summary>
        /// Poll interval of the loop while paused, so a Resume takes effect within about this long.
        /// </summary>
        private readonly TimeSpan _pausePeriod = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Guards _cts and _checkNewVersionTask, which Start and StopCheckNewVersionTask replace
        /// together.
        /// </summary>
        private readonly object _sync = new object();
        private readonly string _appType;
        private readonly string _serviceAddress;
  
        private Task _checkNewVersionTask;
	    private CancellationTokenSource _cts;

        private Version _currentVersion;
        private bool _checkAtStartUp;
        /// <summary>
        /// Volatile because Pause and Resume write it on the caller's thread while the loop reads
        /// it on another.
        /// </summary>
        private volatile bool _paused;
		/// <summary>
		/// Upper bound on the number of entries requested by GetLastVersions.
		/// </summary>
		private const int _lastVersionsCount = 10;
		/// <summary>
		/// A zero period marks one-shot mode: the loop checks once and then exits.
		/// </summary>
		private readonly TimeSpan _timeDummy = TimeSpan.FromSeconds(0);

        public UpdateChecker(string appType, TimeSpan period, string serviceAddress, Version currentVersion)
        {
            _currentVersion = currentVersion;
            // Periods shorter than one second collapse to _timeDummy. For example, 500 ms becomes
            // zero, and the checker then runs one check per Start.
            _period = period >= TimeSpan.FromSeconds(1) ? period : _timeDummy;

            _appType = appType;
            _serviceAddress = serviceAddress;
        }

		public UpdateChecker(string appType, bool checkAtStartUp, TimeSpan period, string serviceAddress, Version currentVersion)
        {
	        _currentVersion = currentVersion;
	        _oldCurrentVersion = _currentVersion.ToLegacyIntVersion();
            _period = period >= TimeSpan.FromSeconds(1) ? period : _timeDummy;
			_checkAtStartUp = checkAtStartUp;
            _appType = appType;
            _serviceAddress = serviceAddress;
        }

        #region Public methods
        public void Start()
        {
	        // The locked part of StopCheckNewVersionTask runs synchronously before this call
	        // returns, so the old fields are cleared before the new task is stored below. The old
	        // loop may still be finishing a service call.
	        StopCheckNewVersionTask();

            lock (_sync)
            {
				_cts = new CancellationTokenSource();
		        // Unwrap makes the stored task track the whole async loop rather than the outer
		        // task, which completes at the loop's first await.
		        _checkNewVersionTask = Task.Factory.StartNew(async () => await CheckVersionAsync(_cts.Token),
		            TaskCreationOptions.LongRunning).Unwrap();
            }

			var notificationMessage = _period == _timeDummy ? 
						 $"Checking updates started: Address=\"{_serviceAddress}\"."
						: $"Checking updates started: Period={_period} sec, Address=\"{_serviceAddress}\".";

			LogDebug(notificationMessage);
         
            OnNotificationEvent(notificationMessage);
        }

		/// <summary>
		/// Declared async void, so callers regain control at the first await; Stop and Start never
		/// wait for the old loop to end, and any exception from it is discarded.
		/// </summary>
		private async void StopCheckNewVersionTask()
		{
			Task taskToAwait;

            lock (_sync)
            {
	            // With nothing running, repeated Stop calls return without effect.
	            if (_checkNewVersionTask == null)
		            return;

				// Cancelling makes the loop's Task.Delay throw OperationCanceledException, which
				// CheckVersionAsync swallows. A service query that is already running is not
				// interrupted.
				_cts?.Cancel();
				_cts?.Dispose();
				_cts = null;
				taskToAwait = _checkNewVersionTask;
		        _checkNewVersionTask = null;
            }
			
			try
			{
                await taskToAwait.ConfigureAwait(false);
			}
			catch
			{}
        }

        /// <summary>
        /// Returns null after logging, instead of throwing, when the client cannot be built.
        /// </summary>
        private IUpdateService CreateService()
        {
            try
            {
                return UpdateServiceFactory.BuildHttpsClient(_serviceAddress);
            }
            catch (Exception ex)
            {
                LogError("Checking updates error: Can't create Update Service.", ex);
            }

            return null;
        }
  
        public void Stop()
        {
	        // Returns before the loop has actually ended, because StopCheckNewVersionTask is not
	        // awaited.
	        StopCheckNewVersionTask();
	        LogDebug("Checking updates stopped.");
        }

        public void Pause()
        {
            _paused = true;
            LogDebug("Checking updates paused.");
        }

        public void Resume()
        {
            _paused = false;
            LogDebug("Checking updates resumed.");
        }

        /// <summary>
        /// Returns null both when nothing newer exists and when the service sent only a comment,
        /// because that result carries no Version.
        /// </summary>
        public Version GetLastVersion()
        {
	        var versionInfo = GetLastVersionInfo(_currentVersion);
	        if (versionInfo == null)
		        return null;
	        return versionInfo.Version;
        }
		
		/// <summary>
		/// A forced version wins whenever it is newer; otherwise the regular one is returned if
		/// newer, and the comparison uses the field _currentVersion. With current 1.2.0: forced
		/// 1.2.5 and regular 1.3.0 give 1.2.5; forced 1.1.0 and regular 1.3.0 give 1.3.0; if both
		/// are at or below 1.2.0, the result is null.
		/// </summary>
		public LastVersionInfo GetLastVersionInfo(Version currentVersion)
        {
            IUpdateService client = null;
            try
            {
                client = CreateService();
				LogDebug($"Receiving the last version for {_appType}...");

				LastVersionInfo lastVersion = null, forcedVersion = null;
	            try
	            {
		            var versionInfo = client.GetLastVersionInfo(_appType);
		            // A reply with neither Version nor Type is treated as a message from the
		            // service. Only its Comment is returned, without querying the forced version
		            // and without comparing.
		            if (versionInfo != null && versionInfo.Version == null && versionInfo.Type == null)
			            return new LastVersionInfo { Comment = versionInfo.Comment };
	                var forcedVersionInfo = client.GetLastForcedVersionInfo(_appType);

                    if (versionInfo == null && forcedVersionInfo == null)
			            return null;
	                
	                lastVersion = versionInfo != null ? versionInfo.ToLastVersionInfo() : null;
	                forcedVersion = forcedVersionInfo != null ? forcedVersionInfo.ToLastVersionInfo() : null;
	            }
	            catch (Exception ex)
	            {
	                // Service failures here are logged and swallowed, leaving both results null so
	                // the method returns null. This includes the failure caused by a null client
	                // from CreateService.
	                LogError("UpdateChecker: faild to get last VersionInfo - " + ex.Message, ex);
	            }
				
				if (lastVersion != null)
                    LogDebug($"Received the last version: {lastVersion}.");

				if (forcedVersion != null)
                    LogDebug($"Received the last version: {forcedVersion}.");

                if (forcedVersion != null && (forcedVersion.Version > _currentVersion))
                    return forcedVersion;
	            if (lastVersion != null && (lastVersion.Version > _currentVersion))
		            return lastVersion;

	            return null;
            }
			catch (EndpointNotFoundException endpointEx)
			{
                // Appends every nested inner exception message on its own line before rethrowing,
                // so the log shows the underlying cause.
                var e = endpointEx.InnerException;
			    var message = "Receiving last version error.";
				for (; e != null; e = e.InnerException)
                {
                    message = message + '\n' + e.Message;
				}

				LogError(message, endpointEx);
				throw;
			}
			catch (Exception ex)
            {
                LogError("Receiving last version error.", ex);
                throw;
            }
            finally
            {
                // Runs on every exit path, including the early returns, so each client is closed
                // or aborted.
                AnnihilateClient(client);
            }
        }

	    /// <summary>
	    /// Same query and decision as the public overload; the polling loop uses this one.
	    /// </summary>
	    private LastVersionInfo GetLastVersionInfo()
	    {
		    IUpdateService client = null;
		    try
		    {
			    client = CreateService();
			    LogDebug($"Receiving the last version for {_appType}...");

			    LastVersionInfo lastVersion = null, forcedVersion = null;
			    try
			    {
				    var versionInfo = client.GetLastVersionInfo(_appType);
				    if (versionInfo != null && versionInfo.Version == null && versionInfo.Type == null)
					    return new LastVersionInfo { Comment = versionInfo.Comment };
				    var forcedVersionInfo = client.GetLastForcedVersionInfo(_appType);

				    if (versionInfo == null && forcedVersionInfo == null)
					    return null;

				    lastVersion = versionInfo != null ? versionInfo.ToLastVersionInfo() : null;
				    forcedVersion = forcedVersionInfo != null ? forcedVersionInfo.ToLastVersionInfo() : null;
			    }
			    catch (Exception ex)
			    {
				    LogError("UpdateChecker: faild to get last VersionInfo - " + ex.Message, ex);
			    }

			    if (lastVersion != null)
				    LogDebug($"Received the last version: {lastVersion}.");

			    if (forcedVersion != null)
				    LogDebug($"Received the last version: {forcedVersion}.");

			    if (forcedVersion != null && (forcedVersion.Version > _currentVersion))
				    return forcedVersion;
			    if (lastVersion != null && lastVersion.Version > _currentVersion)
				    return lastVersion;

			    return null;
		    }
		    catch (EndpointNotFoundException endpointEx)
		    {
			    var e = endpointEx.InnerException;
			    var message = "Receiving last version error.";
			    for (; e != null; e = e.InnerException)
			    {
				    message = message + '\n' + e.Message;
			    }

			    LogError(message, endpointEx);
			    throw;
		    }
		    catch (Exception ex)
		    {
			    LogError("Receiving last version error.", ex);
			    throw;
		    }
		    finally
		    {
			    AnnihilateClient(client);
		    }
	    }

		/// <summary>
		/// Unlike GetLastVersionInfo, this never throws: any failure is logged and returns null.
		/// </summary>
		public List<LastVersionInfo> GetLastVersions()
		{
            IUpdateService client = null;
		    try
			{
                client = CreateService();
                LogDebug($"GetLastVersions for {_appType}...");
							
				var serviceVersion = GetServiceVersion(client);

				// Services that report no version, a non-numeric version or a version below 2 get
				// no list call, and null is returned.
				if (serviceVersion == null || serviceVersion < 2)
					return null;

				List<VersionInfo> versionInfo = client.GetLastVersions(_appType, _lastVersionsCount);
				if (versionInfo == null)
					return null;

				var lastVersions = new List<LastVersionInfo>();
				foreach (var version in versionInfo)
				{
                    LastVersionInfo lastVersionInfo;
                    // Entries without Version and Type become comment-only items, as in
                    // GetLastVersionInfo.
                    if (version != null && version.Version == null && version.Type == null)
					    lastVersionInfo = new LastVersionInfo { Comment = version.Comment };
                    else
                        lastVersionInfo = version.ToLastVersionInfo();
					lastVersions.Add(lastVersionInfo);
				}

				return lastVersions;
			}
			catch (Exception ex)
			{
				LogError("GetLastVersions error: " + ex.Message, ex);
				return null;
			}
			finally
			{
                AnnihilateClient(client);
			}
		}

		/// <summary>
		/// Null means unknown: empty text, non-numeric text, or a service whose call throws.
		/// </summary>
		private int? GetServiceVersion(IUpdateService service)
		{
			try
			{
				var result = service.GetServiceVersion();

				if (string.IsNullOrEmpty(result))
					return null;
				
				int intResult;
				return int.TryParse(result, out intResult) ? intResult : (int?)null;
			}
			catch 
			{
				_logger.Debug("Current update service is not support GetServiceVersion method");
				return null;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Ends on cancellation, after one pass in one-shot mode, or on the first unexpected
		/// exception.
		/// </summary>
		private async Task CheckVersionAsync(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // No service calls are made while paused; the flag is checked again every
                    // _pausePeriod.
                    if (_paused)
                        await Task.Delay(_pausePeriod, cancellationToken);
                    else
                    {
	                    // An exception rethrown by this query ends the whole loop through the
	                    // outer catch.
	                    var lastVersion = GetLastVersionInfo();
	                    if (lastVersion != null)
	                    {
		                    OnDiscoveredVersion(lastVersion);
	                    }
		                    // Checked after every query, whether or not a version was found.
		                    if (_period == _timeDummy)
			                    break;
		                    if (!cancellationToken.IsCancellationRequested)
			                    await Task.Delay(_period, cancellationToken);
                    }
                }
            }
            catch (OperationCanceledException)
            {}
            catch (Exception ex)
            {
                // The loop is not restarted here; checking resumes only after another Start call.
                LogError("Checking updates error.", ex);
                OnNotificationEvent("Checking updates error. Restart checking for updates.");
            }
        }

        /// <summary>
        /// Closes the channel behind the proxy. A faulted channel is aborted, and a Close that
        /// fails falls back to Abort.
        /// </summary>
        private void AnnihilateClient(IUpdateService client)
        {
            LogDebug("Checking updates: Closing Update Service.");

            if (client == null)
                return;

            var channel = (IClientChannel)client;
            try
            {
                if (channel.State == CommunicationState.Faulted)
                    channel.Abort();
                else
                {
                    try
                    {
                        channel.Close();
                    }
                    catch (Exception ex)
                    {
                        LogDebug("Error closing Update Service channel.", ex);
                        try
                        {
                            channel.Abort();
                        }
                        catch (Exception exInner)
                        {
                            LogDebug("Error aborting Update Service channel.", exInner);
                            // Subscribers are notified only when both Close and Abort have failed.
                            OnNotificationEvent("Error closing Update Service.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError("Error closing Update Service.", ex);
                OnNotificationEvent("Error closing Update Service.");
            }
        }

	    /// <summary>
	    /// Writes to log4net and mirrors the text, plus the exception if any, to DebugNotification.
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

		    OnDebugNotification(message.ToString(), e);
	    }

	    /// <summary>
	    /// Every call raises DebugNotification, whatever the configured log4net level.
	    /// </summary>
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

		    OnDebugNotification(message.ToString(), e);
	    }
	    #endregion
    }
}
