/*
 * Defines the payload classes that events in the terminal pass to their handlers: market-data and
 * fundamentals results, alert-service data, account, order and session notifications, subscription
 * changes and chart window requests. Many list-carrying classes create an empty list in their
 * constructor, so a handler can enumerate the list even when nothing was filled in. Some classes,
 * such as SymbolGroupsEventArgs, give no such default, and those lists stay null until set.
 * Several classes derive from CancelEventArgs, so a handler can set Cancel for the code that
 * raised the event to check. The generic ItemsUpdatedEventArgs and ItemUpdatedEventArgs pair an
 * UpdateAction with the values that changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using ZalraVo.Terminal.Common.AlertService;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common
{
    /// <summary>
    /// The constructor starts FdsMergerAndAcquisitions as an empty list, so a handler gets an empty
    /// list rather than null when no results arrived; the public setter can still replace it.
    /// </summary>
    public class FdsMergerAndAcquisitionsEventArgs : EventArgs
    {
        public FdsMergerAndAcquisitionsEventArgs()
        {
            FdsMergerAndAcquisitions = new List<FdsMergerAndAcquisition>();
        }

        public List<FdsMergerAndAcquisition> FdsMergerAndAcquisitions { get; set; }
    }

    public class FdsIposEventArgs : EventArgs
    {
        public FdsIposEventArgs()
        {
            FdsIpos = new List<FdsIpoV2>();
        }
        public List<FdsIpoV2> FdsIpos { get; set; }
    }

    public class FdsUpcomingEarningsEventArgs : EventArgs
    {
        public FdsUpcomingEarningsEventArgs()
        {
            FdsUpcomingEarnings = new List<FdsUpcomingEarning>();
        }

        public List<FdsUpcomingEarning> FdsUpcomingEarnings { get; set; }
        /// <summary>
        /// Unlike FdsUpcomingEarnings, this list is not created by the constructor, so it stays
        /// null until a publisher assigns it and handlers must check for null.
        /// </summary>
        public List<FdsSymbol> FdsSymbols { get; set; }
    }

    public class FdsEarningsEventArgs : EventArgs
    {
        public FdsEarningsEventArgs()
        {
            FdsEarnings = new List<FdsEarning>();
        }

        public List<FdsEarning> FdsEarnings { get; set; }
    }

    public class FdsBalanceSheetsEventArgs : EventArgs
    {
        public FdsBalanceSheetsEventArgs()
        {
            FdsBalanceSheets = new List<FdsBalanceSheet>();
        }

        public List<FdsBalanceSheet> FdsBalanceSheets { get; set; }
    }

    public class FdsCashFlowsEventArgs : EventArgs
    {
        public FdsCashFlowsEventArgs()
        {
            FdsCashFlows = new List<FdsCashFlow>();
        }

        public List<FdsCashFlow> FdsCashFlows { get; set; }
    }
    public class FdsFundOwnershipsEventArgs : EventArgs
    {
        public FdsFundOwnershipsEventArgs()
        {
            FdsFundOwnerships = new List<FdsFundOwnership>();
        }

        public List<FdsFundOwnership> FdsFundOwnerships { get; set; }
    }

    public class FdsInsiderRostersEventArgs : EventArgs
    {
        public FdsInsiderRostersEventArgs()
        {
            FdsInsiderRosters = new List<FdsInsiderRoster>();
        }

        public List<FdsInsiderRoster> FdsInsiderRosters { get; set; }
    }

    public class FdsInstitutionalOwnershipsEventArgs : EventArgs
    {
        public FdsInstitutionalOwnershipsEventArgs()
        {
            FdsInstitutionalOwnerships = new List<FdsInstitutionalOwnership>();
        }

        public List<FdsInstitutionalOwnership> FdsInstitutionalOwnerships { get; set; }
    }

    public class FdsInsiderTransactionsEventArgs : EventArgs
    {
        public FdsInsiderTransactionsEventArgs()
        {
            FdsInsiderTransactions = new List<FdsInsiderTransaction>();
        }

        public List<FdsInsiderTransaction> FdsInsiderTransactions { get; set; }
    }

    public class FdsInsiderSummariesEventArgs : EventArgs
    {
        public FdsInsiderSummariesEventArgs()
        {
            FdsInsiderSummaries = new List<FdsInsiderSummary>();
        }

        public List<FdsInsiderSummary> FdsInsiderSummaries { get; set; }
    }
    public class FdsCompaniesEventArgs : EventArgs
    {
        public FdsCompaniesEventArgs()
        {
            FdsCompanies = new List<FdsCompany>();
        }

        public List<FdsCompany> FdsCompanies { get; set; }
    }
       public class MergerAndAcquisitionsEventArgs : EventArgs
    {
        public MergerAndAcquisitionsEventArgs()
        {
            MergerAndAcquisitions = new List<MergerAndAcquisition>();
        }

        public List<MergerAndAcquisition> MergerAndAcquisitions { get; set; }
    }
    public class MobileHubServerInfosEventArgs : EventArgs
    {
        public MobileHubServerInfosEventArgs()
        {
            ServerInfos = new List<MobileHubServer>();
        }

        public List<MobileHubServer> ServerInfos { get; set; }
    }
    /// <summary>
    /// UpdateType is fixed at construction and read-only, while the four lists are settable and
    /// start null; nothing here ties a given UpdateType to which lists get filled.
    /// </summary>
    public class MobileHubSymbolGroupsEventArgs : EventArgs
    {
        public MobileHubSymbolGroupsUpdates UpdateType { get; }

        public MobileHubSymbolGroupsEventArgs(MobileHubSymbolGroupsUpdates updateType)
        {
            UpdateType = updateType;
        }

        public List<MobileHubSymbol> MostTraded { get; set; }
        public List<MobileHubSymbol> TopRisers { get; set; }
        public List<MobileHubSymbol> TopFallers { get; set; }
        public List<MobileHubSymbol> MostVolatile { get; set; }
    }
    /// <summary>
    /// Sentiments starts as an empty list, so an event with no sentiment data still gives handlers
    /// something to enumerate.
    /// </summary>
    public class MobileHubSentimentsEventArgs : EventArgs
    {
        public List<MobileHubSymbol> Sentiments { get; set; }
        public MobileHubSentimentsEventArgs()
        {
            Sentiments = new List<MobileHubSymbol>();
        }
    }

    public class MobileHubConfigurationsEventArgs : EventArgs
    {
        private readonly CancellationToken _cancellationToken;
        public MobileHubConfigurations Configurations { get; }
        /// <summary>
        /// The token is read each time this property is evaluated, so it reflects a cancellation
        /// requested after the args were built; with a default CancellationToken it stays false.
        /// </summary>
        public bool IsRequestCancelled => _cancellationToken.IsCancellationRequested;

        public MobileHubConfigurationsEventArgs(MobileHubConfigurations configurations, CancellationToken cancellationToken)
        {
            Configurations = configurations;
            _cancellationToken = cancellationToken;
        }
    }
    /// <summary>
    /// DefaultSettings can only be set in the constructor, so every handler of one event sees the
    /// same object reference.
    /// </summary>
    public class DefaultSettingsEventArgs : EventArgs
    {
        public DefaultSettings DefaultSettings { get; }

        public DefaultSettingsEventArgs(DefaultSettings defaultSettings)
        {
            DefaultSettings = defaultSettings;
        }
    }
    /// <summary>
    /// Holds plain symbol names rather than MobileHubSymbol objects; with no constructor, all four
    /// lists start null.
    /// </summary>
    public class SymbolGroupsEventArgs : EventArgs
    {
        public List<string> MostTraded { get; set; }
        public List<string> TopRisers { get; set; }
        public List<string> TopFallers { get; set; }
        public List<string> MostVolatile { get; set; }
    }
    /// <summary>
    /// Alert starts as a new empty AlertDto rather than null.
    /// </summary>
    public class AlertServiceAlertEventArgs : EventArgs
    {
        public AlertDto Alert { get; set; }
        public AlertServiceAlertEventArgs()
        {
            Alert = new AlertDto();
        }
    }

    public class AlertServiceAlertsEventArgs : EventArgs
    {
        public List<AlertDto> Alerts { get; set; }

        public AlertServiceAlertsEventArgs()
        {
            Alerts = new List<AlertDto>();
        }
    }

    public class AlertServiceAlertSnapshotsEventArgs : EventArgs
    {
        public List<AlertSnapshotDto> Snapshots { get; set; }

        public AlertServiceAlertSnapshotsEventArgs()
        {
            Snapshots = new List<AlertSnapshotDto>();
        }
    }

    public class AlertServiceEmailSettingsEventArgs : EventArgs
    {
        public EmailSettingsDto Settings { get; set; }

        public AlertServiceEmailSettingsEventArgs()
        {
            Settings = new EmailSettingsDto();
        }
    }

    public class AlertServiceTelegramSettingsEventArgs : EventArgs
    {
        public TelegramSettingsDto Settings { get; set; }

        public AlertServiceTelegramSettingsEventArgs()
        {
            Settings = new TelegramSettingsDto();
        }
    }

    public class AlertServiceUserSettingsEventArgs : EventArgs
    {
        public UserSettingsDto Settings { get; set; }

        public AlertServiceUserSettingsEventArgs()
        {
            Settings = new UserSettingsDto();
        }
    }

    /// <summary>
    /// Adds an outcome to the settings payload; Settings still starts as an empty UserSettingsDto
    /// from the base constructor.
    /// </summary>
    public class AlertServiceUserSettingsModifiedEventArgs : AlertServiceUserSettingsEventArgs
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// IsSuccess defaults to false, so a publisher must set it to true for a success; ErrorMessage
    /// stays null unless assigned.
    /// </summary>
    public class OperationResultEventArgs : EventArgs
    {
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Availability is given at construction, but the public setter lets it be changed afterwards.
    /// </summary>
    public class ServiceAvailabilityEventArgs : EventArgs
    {
        public ServiceAvailabilityEventArgs(bool isAvailable)
        {
            IsAvailable = isAvailable;
        }

        public bool IsAvailable { get; set; }
    }

    /// <summary>
    /// Progress is a plain int; no range is enforced here.
    /// </summary>
    public class ProgressLoadingDataEventArgs : EventArgs
    {
        public int Progress { get; set; }
    }

    /// <summary>
    /// Adds the kind of change, an UpdateAction, to the trade transaction payload inherited from
    /// the base class.
    /// </summary>
    public class TradeTransactionUpdatedEventArgs : TradeTransactionEventArgs
    {
        public UpdateAction Action { get; set; }
    }

    public class ContingentOrderTriggerReportUpdatedEventArgs : ContingentOrderTriggerReportEventArgs
    {
        public UpdateAction Action { get; set; }
    }

    public class RequestStatusEventArgs : EventArgs
    {
        public ClientSide Side { get; set; }
        public Request Status { get; set; }

        public override string ToString()
        {
            // Produces "Side: Status" from the ToString of each value.
            return string.Format("{0}: {1}", Side, Status);
        }
    }

    public class TrafficUpdatedEventArgs : EventArgs
    {
        public long ReceivedBytes { get; set; }
        public long SentBytes { get; set; }

        public override string ToString()
        {
            // For example, 1024 received and 256 sent bytes give "ReceivedBytes = 1024, SentBytes
            // = 256".
            return string.Format("ReceivedBytes = {0}, SentBytes = {1}", ReceivedBytes, SentBytes);
        }
    }

    public class NetPositionReportEventArgs : EventArgs
    {
        public NetPositionReport Report { get; set; }

        public override string ToString()
        {
            // Report is dereferenced directly, so it must be assigned before ToString is called.
            return Report.ToString();
        }
    }

    /// <summary>
    /// The parameterless constructor leaves Report null and Action at its enum default. The other
    /// constructors default Action to Add through an optional parameter.
    /// </summary>
    public class NetPositionsUpdatedEventArgs : NetPositionReportEventArgs
    {
        public NetPositionsUpdatedEventArgs() { }
        public NetPositionsUpdatedEventArgs(NetPosition position, NetPosition prevPosition, PosReportType posReportType, UpdateAction action = UpdateAction.Add)
        {
            // Builds a new NetPositionReport instead of sharing a caller's object, so later
            // changes to this Report do not reach the source report.
            Report = new NetPositionReport() { Position = position, PreviousPosition = prevPosition, PosReportType = posReportType };
            Action = action;
        }
        /// <summary>
        /// Copies Position, PreviousPosition and PosReportType out of e.Report through the other
        /// constructor, so e and e.Report must not be null.
        /// </summary>
        public NetPositionsUpdatedEventArgs(NetPositionReportEventArgs e, UpdateAction action = UpdateAction.Add, NetPosition oldPosition = null)
            : this(e.Report.Position, e.Report.PreviousPosition, e.Report.PosReportType, action)
        {
        }

        public UpdateAction Action { get; set; }
    }

    public class ItemsUpdatedEventArgs<T> : EventArgs
    {
        public UpdateAction Action { get; private set; }
        /// <summary>
        /// Both lists start empty through their initializers, so the action-only constructor leaves
        /// two empty lists rather than nulls.
        /// </summary>
        public List<T> NewItems { get; private set; } = new List<T>();
        public List<T> OldItems { get; private set; } = new List<T>();

        /// <summary>
        /// A change that carries no items, such as Clear; both lists are empty.
        /// </summary>
        public ItemsUpdatedEventArgs(UpdateAction action)
        {
            Action = action;
        }

        public ItemsUpdatedEventArgs(UpdateAction action, List<T> newItems)
        {
            Action = action;
            // Both properties are set to the same list instance. Handlers see identical contents
            // in NewItems and OldItems, and a change made through one shows in the other.
            NewItems = newItems;
            OldItems = newItems;
        }

        public ItemsUpdatedEventArgs(UpdateAction action, List<T> newItems, List<T> oldItems)
        {
            Action = action;
            // The lists are stored as given, with no copy; passing null replaces the empty default
            // with null.
            NewItems = newItems;
            OldItems = oldItems;
        }
    }

    /// <summary>
    /// Single-value form of ItemsUpdatedEventArgs; Action and Value can only be set by the
    /// constructor.
    /// </summary>
    public class ItemUpdatedEventArgs<T> : EventArgs
    {
        public UpdateAction Action { get; private set; }
        public T Value { get; private set; }

        public ItemUpdatedEventArgs(UpdateAction action, T value)
        {
            Action = action;
            Value = value;
        }
    }

    public class MassNetPositionReportEventArgs : EventArgs
    {
        public MassNetPositionReportEventArgs()
        {
            // Positions starts empty, so a mass report with no positions still gives an enumerable
            // list.
            Positions = new System.Collections.Generic.List<NetPositionReport>();
        }

        public List<NetPositionReport> Positions { get; set; }
    }

    public class AccountStateUpdatedEventArgs : EventArgs
    {
        public AccountState AccountState { get; set; }
        /// <summary>
        /// IsSuccess defaults to false. ToString dereferences AccountState, so AccountState must be
        /// set first.
        /// </summary>
        public bool IsSuccess { get; set; }

        public override string ToString()
        {
            return AccountState.ToString();
        }
    }

    public class AccountStateInfoEventArgs : EventArgs
    {
        public AccountState AccountState { get; set; }

        public override string ToString()
        {
            return AccountState.ToString();
        }
    }

    public class SessionInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Carrying both PrevInfo and Info lets a handler compare the session state before and
        /// after; ToString shows only Info.
        /// </summary>
        public SessionInfo PrevInfo { get; set; }
        public SessionInfo Info { get; set; }

        public override string ToString()
        {
            return Info.ToString();
        }
    }

    public class TradeNotificationEventArgs : EventArgs
    {
        public TradeNotification Info { get; set; }

        public override string ToString()
        {
            return Info.ToString();
        }
    }

    public class TwoFactorAuthStateEventArgs : EventArgs
    {
        public DateTime ReceivingTime { get; set; }
        public DateTime? SendingTime { get; set; }
        public TwoFactorAuthState Info { get; set; }
        /// <summary>
        /// ToString shows only Info and leaves out both timestamps; SendingTime is nullable, while
        /// ReceivingTime always holds a value.
        /// </summary>
        public override string ToString()
        {
            return Info.ToString();
        }
    }

    public class DateEventArgs : EventArgs
    {
        public DateTime Date { get; set; }
    }
    public class QuoteDelayEventArgs : EventArgs
    {
        public double MaxDelayMilliseconds { get; set; }
    }

    public class BalanceNotificationEventArgs : EventArgs
    {
        public BalanceNotification Info { get; set; }

        public override string ToString()
        {
            return Info.ToString();
        }
    }

    /// <summary>
    /// Deriving from CancelEventArgs gives a Cancel flag that a handler can set for the raiser to
    /// inspect after the event.
    /// </summary>
    public class LogInNotificationEventArgs : CancelEventArgs
    {
        public LogInReason Reason { get; set; }

        public override string ToString()
        {
            return string.Format("Reason={0}", Reason);
        }
    }

    public class LoginChangedEventArgs : CancelEventArgs
    {
        public LoginInfo OldLogin { get; set; }
        public LoginInfo NewLogin { get; set; }

        public override string ToString()
        {
            // Each LoginInfo is formatted with its own ToString; a null login prints as an empty
            // value.
            return $"OldLogin={OldLogin}, NewLogin={NewLogin}";
        }
    }

    public class CloseByEventArgs : EventArgs
    {
        public Order Order { get; set; }
        public Order ByOrder { get; set; }

        public override string ToString()
        {
            // The null-conditional access prints a missing order as an empty id, so a null ByOrder
            // on order 12 gives "Close #12 by #".
            return string.Format("Close #{0} by #{1}", Order?.OrderId, ByOrder?.OrderId);
        }
    }

    public class NewOrderRequestEventArgs : EventArgs
    {
        public NewOrderRequest Nor { get; set; }
    }

    /// <summary>
    /// Carries two separate new-order requests; nothing here checks how they relate or whether
    /// either is null.
    /// </summary>
    public class New2OrderRequestsEventArgs : EventArgs
    {
        public NewOrderRequest Nor1 { get; set; }
        public NewOrderRequest Nor2 { get; set; }
    }

    public class ModifyOrderRequestEventArgs : EventArgs
    {
        public ModifyOrderRequest Mor { get; set; }
    }

    public class RequestHistoryPeriodEventArgs : CancelEventArgs
    {
        /// <summary>
        /// These backing fields are only surfaced while Period is SelectedPeriod.
        /// </summary>
        DateTime? _from, _to;

        public DateTime RequestDate { get; set; }

        public HistoryPeriod Period { get; set; }

        public DateTime? From
        {
            // For SelectedPeriod this returns the stored value; for any other period it computes
            // the start from RequestDate with GetBeginning, so a value set through From has no
            // visible effect. The stored value is kept and shows again if Period later becomes
            // SelectedPeriod.
            get { return Period == HistoryPeriod.SelectedPeriod ? _from : Period.GetBeginning(RequestDate); }
            set { _from = value; }
        }

        public DateTime? To
        {
            // Mirrors From: a stored value applies only for SelectedPeriod, and otherwise the end
            // is computed from RequestDate with GetEnding.
            get { return Period == HistoryPeriod.SelectedPeriod ? _to : Period.GetEnding(RequestDate); }
            set { _to = value; }
        }

        public override string ToString()
        {
            // A cancelled request prints only "Canceled"; otherwise it prints the period with the
            // resolved From and To bounds.
            return Cancel ? "Canceled" : string.Format("{0} ({1} - {2})", Period, From, To);
        }
    }

    public class TradeTransactionsRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Both bounds are nullable and are not checked against each other here.
        /// </summary>
        public DateTime? From { get; set; }
        public DateTime? To { get; set; }
        public bool IsSkipCancel { get; set; }
    }

    public class TradingEventArgs : EventArgs
    {
        public TradingEventType Event { get; set; }

        public override string ToString()
        {
            return string.Format("Event={0}", Event);
        }
    }

    public class SymbolEventArgs : EventArgs
    {
        public Symbol Symbol { get; set; }

        public override string ToString()
        {
            // Returns an empty string when Symbol is null instead of throwing.
            return Symbol != null ? Symbol.ToString() : string.Empty;
        }
    }

    public class SymbolNameEventArgs : EventArgs
    {
        public string SymbolName { get; set; }
    }

    public class SymbolNamesEventArgs : EventArgs
    {
        public List<string> SymbolNames { get; set; }
    }

    public class SymbolNamesSetEventArgs : EventArgs
    {
        /// <summary>
        /// The HashSet form of SymbolNamesEventArgs, so duplicate names collapse into one entry.
        /// </summary>
        public HashSet<string> SymbolNames { get; set; }
    }


    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(string text)
        {
            EventText = text;
        }

        /// <summary>
        /// EventText has a private setter and can only be set through the constructor.
        /// </summary>
        public string EventText { get; private set; }
    }

    public class OctMessageEventArgs : MessageEventArgs
    {
        public OctMessageEventArgs(string text, bool insufficientFunds = false)
            : base(text)
        {
            // InsufficientFunds defaults to false when the caller passes only the text.
            InsufficientFunds = insufficientFunds;
        }

        public bool InsufficientFunds { get; private set; }
    }

    public class DefaultVolumesEventArgs : EventArgs
    {
        /// <summary>
        /// Both values can only be set here and cannot be changed afterwards.
        /// </summary>
        public DefaultVolumesEventArgs(string uniqueSymbolName, decimal newVolume)
        {
            UniqueSymbolName = uniqueSymbolName;
            NewVolume = newVolume;
        }
        public string UniqueSymbolName { get; private set; }
        public decimal NewVolume { get; private set; }
    }

    public class SymbolProfileEventArgs : EventArgs
    {
        public ISymbolProfile SymbolProfile { get; set; }
        public bool IsApplyToAll { get; set; }
    }

    public class AlertEventArgs : EventArgs
    {
        public Alert Alert { get; set; }
    }

    public class SlippageControlProfileEventArgs : EventArgs
    {
        /// <summary>
        /// The symbol name and profile are fixed at construction, like in DefaultVolumesEventArgs.
        /// </summary>
        public SlippageControlProfileEventArgs(string uniqueSymbolName, ISlippageControlProfile newProfile)
        {
            UniqueSymbolName = uniqueSymbolName;
            SlippageControlProfile = newProfile;
        }
        public string UniqueSymbolName { get; private set; }
        public ISlippageControlProfile SlippageControlProfile { get; private set; }
    }

    public class EnabledEventArgs : EventArgs
    {
        public bool IsEnabled { get; set; }
    }

    public class AlertSettingsEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are get-only and fixed here; Owner is the WPF Window passed in by the
        /// caller.
        /// </summary>
        public AlertSettingsEventArgs(bool isLocalAlertSettings, Window owner)
        {
            IsLocalAlertSettings = isLocalAlertSettings;
            Owner = owner;
        }

        public bool IsLocalAlertSettings { get; }
        public Window Owner { get; }
    }

    public class ChartIndicatorWindowIdEventArgs : EventArgs
    {
        public string ChartName { get; set; }
        public string IndicatorGuid { get; set; }
        public string LineId { get; set; }
        public int WindowId { get; set; }
    }
    public class AddIndicatorWindowEventArgs : EventArgs
    {
        /// <summary>
        /// DefaultWindowId is fixed at construction, while WindowId is nullable and may be set by a
        /// handler; left null, no window id has been chosen.
        /// </summary>
        public int DefaultWindowId { get; }
        public int? WindowId { get; set; }
        /// <summary>
        /// A read-only view over the private dictionary, so handlers can add entries only through
        /// TryAddMapping.
        /// </summary>
        public IReadOnlyDictionary<int, int> IndicatorWindowIdMapping => _indicatorWindowIdMapping;
        Dictionary<int, int> _indicatorWindowIdMapping = new Dictionary<int, int>();

        public AddIndicatorWindowEventArgs(int defaultWindowId)
        {
            DefaultWindowId = defaultWindowId;
        }

        public void TryAddMapping(int defaultWindowId, int windowId)
        {
            // The first mapping for a default id wins: TryAddMapping(1, 3) and then
            // TryAddMapping(1, 5) leave 1 mapped to 3, and the caller is not told that the second
            // call was ignored.
            if (!_indicatorWindowIdMapping.ContainsKey(defaultWindowId))
            {
                _indicatorWindowIdMapping[defaultWindowId] = windowId;
            }
        }
    }
    public class Level2DepthEventArgs : EventArgs
    {
        public int Level2Depth { get; set; }
    }

    public class ChangeSubscriptionEventArgs : EventArgs
    {
        public List<string> ItemsToUnsubscribe { get; private set; }
        /// <summary>
        /// Maps an int key to a set of names, so a name appears at most once under each key.
        /// </summary>
        public Dictionary<int, HashSet<string>> ItemsToSubscribe { get; private set; }
        public List<string> ItemsToCloseBarsRequest { get; private set; }
        public List<string> HighLowBarUpdatesToSubscribe { get; private set; }
        public List<string> LastBarUpdatesToSubscribe { get; private set; }

        public ChangeSubscriptionEventArgs(List<string> itemsToUnsubscribe, Dictionary<int, HashSet<string>> itemsToSubscribe, List<string> itemsToCloseBarsRequest, List<string> highLowBarUpdatesToSubscribe, List<string> lastBarUpdatesToSubscribe)
        {
            // The caller's collections are stored by reference, with no copy and no null check, so
            // later changes to them show through these properties.
            ItemsToUnsubscribe = itemsToUnsubscribe;
            ItemsToSubscribe = itemsToSubscribe;
            ItemsToCloseBarsRequest = itemsToCloseBarsRequest;
            HighLowBarUpdatesToSubscribe = highLowBarUpdatesToSubscribe;
            LastBarUpdatesToSubscribe = lastBarUpdatesToSubscribe;
        }
    }

    public class StatusGroupsScheduleEventArgs : EventArgs
    {
        public string RequestId { get; set; }
        public StatusGroupsPausePeriods StatusGroupsPeriods { get; set; }
        public DateTime PausePeriodDateRequestTo { get; set; }
    }
}
