/*
 * Presents an offline local-storage feed as a business adapter. The constructor stores the
 * properties and builds the feed from them, the feed's request status events are re-raised from
 * this adapter, and Dispose unhooks and disposes the feed once.
 */
using System;
using ZalraVo.Terminal.BusinessAdapter.BarSubscription;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.BusinessAdapter.FDKOfflineSource
{
    internal class FdkLocalStorageBusinessAdapter : IBusinessAdapter
    {
        private FdkLocalStorageFeeding _feed;
        private bool _disposed;

        public FdkLocalStorageBusinessAdapter(IProperties<BusinesAdapterProperty> properties)
        {
            Properties = properties;
            // Must follow the Properties assignment, because InitFeed reads log path, storage path
            // and storage type from it.
            InitFeed();
        }

        private void InitFeed()
        {
            // The casts throw InvalidCastException when a property holds a value of another type;
            // LogPath is set before InitFeedStorage runs.
            _feed = new FdkLocalStorageFeeding() {LogPath = (string)Properties[BusinesAdapterProperty.LogPath]};
            _feed.InitFeedStorage((string)Properties[BusinesAdapterProperty.StoragePath],
                (HistoryStorageType)Properties[BusinesAdapterProperty.StorageType], false);
            // Hooked only after InitFeedStorage, so statuses raised during initialization are not
            // forwarded.
            _feed.RequestStatusEvent += OnFeedingRequestStatusEvent;
        }

        private void OnFeedingRequestStatusEvent(object sender, RequestStatusEventArgs e)
        {
            // Re-raised with this adapter as sender rather than the feed.
            DispatchRequestStatus(e);
        }

        private void DispatchRequestStatus(RequestStatusEventArgs e)
        {
            // A status arriving before anyone subscribes to RequestStatusEvent is dropped.
            RequestStatusEvent?.Invoke(this, e);
        }

        public bool IsActive => throw new NotImplementedException();
        public bool IsAtLeastOneSessionActive { get; }
        public TradingState State => throw new NotImplementedException();
        public bool IsProxyInUse => false;
        public IProperties<BusinesAdapterProperty> Properties { get; private set; }
        /// <summary>
        /// Hands out the same feed instance built in InitFeed, typed as IFeed.
        /// </summary>
        public IFeed Feed => _feed;
        public ITrade Trade => throw new NotImplementedException();
        public IAccountState AccountState => throw new NotImplementedException();
        public QuoteSubscriptionManager.SubscriptionManager QuoteSubscriptionManager { get; }
        public BarSubscriptionManager BarSubscriptionManager { get; }
        public bool Start(LoginInfo login)
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
            throw new NotImplementedException();
        }

        public bool CanStop()
        {
            throw new NotImplementedException();
        }

        public long GetBytesReceived()
        {
            throw new NotImplementedException();
        }

        public long GetBytesSent()
        {
            throw new NotImplementedException();
        }

        public void GoOffline()
        {
            throw new NotImplementedException();
        }

        public ConnectionState ConnectionState => throw new NotImplementedException();
        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent;
        public event EventHandler<RequestStatusEventArgs> RequestStatusEvent;
        public void Dispose()
        {
            if (_disposed)
                return;

            // Unhooking before Dispose keeps a late status from the feed from reaching this
            // adapter's subscribers; the _disposed flag makes a second call a no-op.
            _feed.RequestStatusEvent -= OnFeedingRequestStatusEvent;
            _feed.Dispose();
            _disposed = true;
        }

        public event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent;

        public void TwoFactorAuthClientResponse(TwoFactorClientReason twoFactorClientReason, string code = "")
        {
            throw new NotImplementedException();
        }
    }
}
