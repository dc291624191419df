/*
 * Keeps two sets of demo server addresses fetched from the funding service, one for all on-demand
 * funding and one for the broker, and answers per-server funding status from them. The constructor
 * starts Initialize without awaiting it; Initialize arms a one-shot timer and fetches both lists,
 * so status checks report false until the first fetch lands and ServersUpdated fires. Each timer
 * tick refetches and re-arms, giving a refresh 12 hours after the previous one ends. A
 * reader-writer lock guards the sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.DataModel.Components.DemoAccountFunding
{
    public class DemoAccountFundingManager : IDisposable
    {
        /// <summary>
        /// Set once in the constructor: true only when a service address is configured, in which
        /// case _serviceClient is non-null.
        /// </summary>
        private readonly bool _isServiceAvailable;
        private readonly FundingServiceClient _serviceClient;

        private readonly ReaderWriterLockSlim _locker = new();
        private readonly HashSet<string> _allServers = new();
        private readonly HashSet<string> _brokerServers = new();
        private readonly TimeSpan ServersUpdateTimeSpan = TimeSpan.FromHours(12);

        private Timer _timer;

        public event EventHandler ServersUpdated;

        public DemoAccountFundingManager()
        {
            if (!string.IsNullOrEmpty(AppInfoLoader.Instance.AccountManagementServiceAddress))
            {
                _serviceClient = new FundingServiceClient(AppInfoLoader.Instance.AccountManagementServiceAddress);
                _isServiceAvailable = true;
            }
            else
            {
                _isServiceAvailable = false;
            }

            Initialize();
        }

        public void Dispose()
        {
            ResetTimer();
        }

        public DemoServerFundingStatus GetServerStatus(string serverAddress)
        {
            if (!_isServiceAvailable)
            {
                return GetDefaultServerStatus();
            }

            try
            {
                // The read lock lets many callers check status at once and blocks them only during
                // the brief set swap in UpdateServersAsync.
                using var readLock = _locker.ReaderLock();

                // HashSet<string> uses its default ordinal comparer, so the address must match
                // exactly; a null address yields false rather than throwing.
                bool isBrokerServer = _brokerServers.Contains(serverAddress);
                bool allOnDemandFundingAvailable = _allServers.Contains(serverAddress);
                return new DemoServerFundingStatus(isBrokerServer, allOnDemandFundingAvailable);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Warn(LogSource.DemoAccountFunding, $"Error obtaining status for demo account funding server '{serverAddress}': {ex.Message}");
                return GetDefaultServerStatus();
            }
        }

        private void InitTimer()
        {
            _timer = new Timer(OnTimerTick);
            StartTimer();
        }

        private void ResetTimer()
        {
            try
            {
                if (_timer != null)
                {
                    // Disarming before Dispose stops a further callback from being scheduled. A
                    // tick already running still reaches StartTimer, which then finds _timer null
                    // or disposed, and the exception is swallowed.
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _timer.Dispose();
                    _timer = null;
                }
            }
            catch
            {
                // Ignore
            }
        }

        private void StartTimer()
        {
            try
            {
                // A one-shot due time with no period, so the next tick is scheduled only after the
                // current update finishes and ticks never overlap.
                _timer?.Change(ServersUpdateTimeSpan, Timeout.InfiniteTimeSpan);
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Because this is an async void timer callback, the catch keeps exceptions from escaping
        /// onto the thread pool, and finally re-arms the timer whether or not the update succeeded.
        /// </summary>
        private async void OnTimerTick(object state)
        {
            try
            {
                await UpdateServersAsync();
            }
            catch
            {
                // Ignore
            }
            finally
            {
                StartTimer();
            }
        }

        private async void Initialize()
        {
            try
            {
                if (!_isServiceAvailable)
                {
                    return;
                }

                InitTimer();
                
                await UpdateServersAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.DemoAccountFunding, $"Error initializing demo account funding configuration: {ex}");
            }
        }

        /// <summary>
        /// Both requests run outside the lock so readers aren't blocked by network I/O. The sets
        /// are swapped together under one writer lock, so a reader never sees a new all-servers set
        /// next to an old broker set. FundingServiceClient returns an empty list on any failure, so
        /// a failed request clears the matching set.
        /// </summary>
        private async Task UpdateServersAsync(CancellationToken cancelToken = default)
        {
            try
            {
                var allDemoServers = await _serviceClient.GetAvailableServersAsync(GetAllServersAppId(), cancelToken).ConfigureAwait(false);
                LoggerClass.Instance.DebugFormat(LogSource.DemoAccountFunding, "Updated all demo servers with funding allowed: {0}", string.Join(", ", allDemoServers));

                var brokerDemoServers = await _serviceClient.GetAvailableServersAsync(GetBrokerAppId(), cancelToken).ConfigureAwait(false);
                LoggerClass.Instance.DebugFormat(LogSource.DemoAccountFunding, "Updated broker demo servers with funding allowed: {0}", string.Join(", ", brokerDemoServers));
                
                using (_locker.WriterLock())
                {
                    _allServers.Clear();
                    _allServers.UnionWith(allDemoServers);
                    
                    _brokerServers.Clear();
                    _brokerServers.UnionWith(brokerDemoServers);
                }
                
                ServersUpdated?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Warn(LogSource.DemoAccountFunding, $"Error updating demo servers with funding allowed: {ex}");
            }
        }

        private string GetAllServersAppId()
        {
            return AppInfoLoader.Instance.GetAppId(string.Empty);
        }

        private string GetBrokerAppId()
        {
            return AppInfoLoader.Instance.GetAppId();
        }

        /// <summary>
        /// Fallback when no service is configured or the lookup throws: neither broker nor
        /// on-demand funding.
        /// </summary>
        private DemoServerFundingStatus GetDefaultServerStatus()
        {
            return new DemoServerFundingStatus(false, false);
        }
    }
}
