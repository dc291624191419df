// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the arguments of the events the feed and trade sessions raise.
using System;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    public class LogonEventArgs : EventArgs
    {
        public override string ToString() => "Logon";
    }

    public class LogoutEventArgs : EventArgs
    {
        public LogoutReason Reason { get; set; }

        public string Text { get; set; }
    }

    public class CacheEventArgs : EventArgs
    {
    }

    public class SessionInfoEventArgs : EventArgs
    {
        public SessionInfo Information { get; set; }
    }

    public class TickEventArgs : EventArgs
    {
        public Quote Tick { get; set; }
    }

    public class BarEventArgs : EventArgs
    {
        public AggregatedBarUpdate Update { get; set; }
    }

    public class NotificationEventArgs : EventArgs
    {
        public string Id { get; set; }

        public NotificationSeverity Severity { get; set; }

        public NotificationType Type { get; set; }

        public string Text { get; set; }
    }

    /// <summary>A notification that carries the data it is about.</summary>
    public class NotificationEventArgs<T> : NotificationEventArgs
    {
        public T Data { get; set; }
    }

    public class AccountInfoEventArgs : EventArgs
    {
        public AccountInfo Information { get; set; }
    }

    public class ExecutionReportEventArgs : EventArgs
    {
        public ExecutionReport Report { get; set; }
    }

    public class PositionReportEventArgs : EventArgs
    {
        public Position Report { get; set; }

        /// <summary>The position before the change; null for a new position.</summary>
        public Position Previous { get; set; }
    }

    public class TradeTransactionReportEventArgs : EventArgs
    {
        public TradeTransactionReport Report { get; set; }
    }

    public class ContingentOrderTriggerReportEventArgs : EventArgs
    {
        public ContingentOrderTriggerReport Report { get; set; }
    }

    public class TwoFactorAuthEventArgs : EventArgs
    {
        public TwoFactorAuth TwoFactorAuth { get; set; }

        public DateTime ReceivingTime { get; set; }

        public DateTime SendingTime { get; set; }

        public override string ToString() => $"{TwoFactorAuth?.Reason} {TwoFactorAuth?.Text}";
    }

    public enum TwoFactorReason
    {
        QrField,
        InputField,
        Email,
        PhoneCall
    }

    public class TwoFactorAuth
    {
        public TwoFactorReason Reason { get; set; }

        public string Text { get; set; }

        public DateTime Expire { get; set; }
    }
}
