/*
 * Declares the business adapter contract. It defines keys for the adapter's settings, the adapter
 * kinds, and an interface that joins connection lifecycle, request status, two-factor auth and
 * disposal with access to the feed, trading, account state and the quote and bar subscription
 * managers.
 */
using System;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public enum BusinesAdapterProperty
    {
        StoragePath,
        StorageType,
        LogPath,
        IsSecureConnection,
        TradeTimeKind,
        ExcludeMessagesFromLogs,
        IsSaveLevel2
    }

    public enum BusinessAdapterType
    {
        Fdk,
        FdkOffline
    }
    public interface IBusinessAdapter : IConnectable, INotifyRequestStatus, ITwoFactorAuth, IDisposable
    {
        bool IsActive { get; }

        bool IsAtLeastOneSessionActive { get; }

        TradingState State { get; }

        bool IsProxyInUse { get; }

        /// <summary>
        /// Keyed by the BusinesAdapterProperty values declared above.
        /// </summary>
        IProperties<BusinesAdapterProperty> Properties { get; }

        IFeed Feed { get; }

        ITrade Trade { get; }

        IAccountState AccountState { get; }

        QuoteSubscriptionManager.SubscriptionManager QuoteSubscriptionManager { get; }

        BarSubscription.BarSubscriptionManager BarSubscriptionManager { get; }
    }

    /// <summary>
    /// Connection lifecycle shared by the adapter: starting with login details, stopping, going
    /// offline, traffic byte counters and a connection status event.
    /// </summary>
    public interface IConnectable
    {
        bool Start(LoginInfo login);

        void Stop();

        bool CanStop();

        long GetBytesReceived();

        long GetBytesSent();

        void GoOffline();

        ConnectionState ConnectionState { get; }

        event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent;
    }
}
