/*
 * Event argument types that carry data from connection, quote, bar, trading and report events to
 * their handlers. Most are property bags with public setters that the raiser fills after
 * construction. The types holding lists create an empty list up front, so handlers can enumerate
 * or add without a null check.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.Common
{
    /// <summary>
    /// The constructor fixes the event type and text, and the private setters keep handlers from
    /// changing them.
    /// </summary>
    public class NotifyEventArgs:EventArgs
    {
        public NotifyEventType EventType { get; private set; }

        public string EventText { get; private set; }

        public NotifyEventArgs(NotifyEventType eventType, string text)
        {
            EventType = eventType;
            EventText = text;
        }
    }

    public class ConnectionStatusEventArgs : EventArgs
    {
        public ConnectionState State { get; set; }

        public string Message { get; set; }

        public ClientSide EventSource { get; set; }

        public string OrderEntryVersion { get; set; }
        public string TradeCaptureVersion { get; set; }
        public string QuoteFeedVersion { get; set; }
        public string QuoteStoreVersion { get; set; }

        public int? OrderEntryPort { get; set; }
        public int? TradeCapturePort { get; set; }
        public int? QuoteFeedPort { get; set; }
        public int? QuoteStorePort { get; set; }

        public ConnectionStateReason StateReason { get; set; }

        public string Login { get; set; }
        public string ServerName { get; set; }
        public string ServerAddress { get; set; }

        /// <summary>
        /// Only state, source and message are set here; the versions, ports, reason, login and
        /// server fields stay at their defaults until assigned, and the nullable ports tell an
        /// unknown port from a real number.
        /// </summary>
        public ConnectionStatusEventArgs(ConnectionState state, ClientSide source, string message = null)
        {
            State = state;
            EventSource = source;
            Message = message;
        }

        public override string ToString()
        {
            // Formats as source, state, message separated by comma and space; a null message
            // leaves nothing after the last separator.
            return string.Format("{0}, {1}, {2}", EventSource, State, Message);
        }
    }

    public class SymbolsEventArgs : EventArgs
    {
        public SymbolListReport Report { get; set; }
    }

    public class QuotesEventArgs : EventArgs
    {
        public FeedTick Tick { get; set; }
    }

    public class BarsEventArgs : EventArgs
    {
        public CommonBarUpdate CommonBarUpdate { get; set; }
    }

    public class QuotesHistoryEventArgs : EventArgs
    {
        public QuotesHistoryReport Report { get; set; }
    }

    public class BarsHistoryEventArgs : EventArgs
    {
        public EasyBarsReport Report { get; set; }
    }

    public class BarsHistoryBySymbolsEventArgs : EventArgs
    {
        public EasyBarsReportBySymbols Report { get; set; }
    }

    public class PairBarsHistoryEventArgs : EventArgs
    {
        public EasyPairBarsReport Report { get; set; }
    }

    public class PairBarsHistoryBySymbolsEventArgs : EventArgs
    {
        public EasyPairBarsReportBySymbols Report { get; set; }
    }

    /// <summary>
    /// Carries the same report type as PairBarsHistoryBySymbolsEventArgs; the two differ only by
    /// type name, so a handler tells them apart by the declared type.
    /// </summary>
    public class EasyPairBarsHistoryBySymbolsEventArgs : EventArgs
    {
        public EasyPairBarsReportBySymbols Report { get; set; }
    }

    public class ExecutionReportEventArgs : EventArgs
    {
        public ExecutionReport ExecReport { get; set; }
    }

    public class OrdersStatusReportEventArgs : EventArgs
    {
        public OrdersStatusReport Report { get; set; }
    }

    public class AccountInfoEventArgs : EventArgs
    {
        public AccountInfo PrevAccountInfo { get; set; }
        public AccountInfo AccountInfo { get; set; }

        public override string ToString()
        {
            // Delegates to AccountInfo, so AccountInfo must be set before this is formatted, or a
            // NullReferenceException is thrown.
            return AccountInfo.ToString();
        }
    }

    public class TradeServerInfoEventArgs : EventArgs
    {
        public TradeServerInfo TradeServerInfo { get; set; }
        public AccountInfo AccountInfo { get; set; }
    }

    public class TradeHistoryReportEventArgs : EventArgs
    {
        public TradeHistoryReport Report { get; set; }
    }

    public class TradeTransactionEventArgs : EventArgs
    {
        public TradeTransaction Transaction { get; set; }
    }

    public class MassTradeTransactionEventArgs : EventArgs
    {
        /// <summary>
        /// Starts empty; the public setter also lets a raiser swap in a list it built itself.
        /// </summary>
        public MassTradeTransactionEventArgs()
        {
            Transactions = new List<TradeTransaction>();
        }

        public List<TradeTransaction> Transactions { get; set; }
    }

    public class ContingentOrderTriggerReportEventArgs : EventArgs
    {
        public ContingentOrderTriggerReport Report { get; set; }
    }

    public class MassContingentOrderTriggerReportEventArgs : EventArgs
    {
        /// <summary>
        /// Unlike the other list holders, Reports has no setter: the list is created once here and
        /// can only be filled.
        /// </summary>
        public MassContingentOrderTriggerReportEventArgs()
        {
            Reports = new List<ContingentOrderTriggerReport>();
        }

        public List<ContingentOrderTriggerReport> Reports { get; }
    }

    public class DailyAccountSnapshotsEventArgs : EventArgs
    {
        public List<DailyAccountSnapshot> Snapshots { get; set; }

        /// <summary>
        /// Starts empty and can be replaced through the setter, as in the splits and dividends
        /// types below.
        /// </summary>
        public DailyAccountSnapshotsEventArgs()
        {
            Snapshots = new List<DailyAccountSnapshot>();
        }
    }

    public class SplitsEventArgs : EventArgs
    {
        public List<Split> Splits { get; set; }

        public SplitsEventArgs()
        {
            Splits = new List<Split>();
        }
    }

    public class DividendsEventArgs : EventArgs
    {
        public List<Dividend> Dividends { get; set; }

        public DividendsEventArgs()
        {
            Dividends = new List<Dividend>();
        }
    }
}
