/*
 * Declares every callback a client session reports to as one abstract class whose members are all
 * abstract, so a derived listener must override each one, even those it leaves empty. The
 * callbacks fall into groups: connection events, login and logout steps, request outcomes paired
 * with the context object of the originating request, context-free updates, and raw receive and
 * send hooks. Many names are overloaded and differ only in the context type. The body that runs is
 * therefore chosen by the static type of the context argument.
 */
using System.Collections.Concurrent;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public abstract class ClientSessionListener
    {
        /// <summary>
        /// Paired with the overload below, which lacks a context. Both must be overridden, and only
        /// this one exposes the ConnectClientContext.
        /// </summary>
        public abstract void OnConnect(ClientSession clientSession, ConnectClientContext connectContext);

        public abstract void OnConnect(ClientSession clientSession);

        /// <summary>
        /// Error counterparts of OnConnect, split the same way by whether a ConnectClientContext is
        /// supplied, and each handed a Reason.
        /// </summary>
        public abstract void OnConnectError(ClientSession clientSession, ConnectClientContext connectContext, Reason reason);

        public abstract void OnConnectError(ClientSession clientSession, Reason reason);

        /// <summary>
        /// Both disconnect overloads pass an array of ClientContext and a Reason. This one also
        /// carries the DisconnectClientContext.
        /// </summary>
        public abstract void OnDisconnect(ClientSession clientSession, DisconnectClientContext disconnectContext, ClientContext[] contexts, Reason reason);

        public abstract void OnDisconnect(ClientSession clientSession, ClientContext[] contexts, Reason reason);

#pragma warning disable 1591

        /// <summary>
        /// Members from here to the restore are exempt from warning 1591, the missing XML comment
        /// warning. All two-factor callbacks carry the LoginRequestClientContext. Success, reject
        /// and error also add a TwoFactorLoginResponseClientContext as context2.
        /// </summary>
        public abstract void OnTwoFactorLoginRequest(ClientSession session, LoginRequestClientContext context, TwoFactorLogin message);

        public abstract void OnTwoFactorLoginSuccess(ClientSession session, LoginRequestClientContext context1, TwoFactorLoginResponseClientContext context2, TwoFactorLogin message);

        /// <summary>
        /// Reject is the only two-factor outcome handed a TwoFactorReject instead of a
        /// TwoFactorLogin message.
        /// </summary>
        public abstract void OnTwoFactorLoginReject(ClientSession session, LoginRequestClientContext context1, TwoFactorLoginResponseClientContext context2, TwoFactorReject message);

        public abstract void OnTwoFactorLoginError(ClientSession session, LoginRequestClientContext context1, TwoFactorLoginResponseClientContext context2, TwoFactorLogin message);

        /// <summary>
        /// OnLogout has three overloads: with a LoginRequestClientContext, with a
        /// LogoutClientContext, and with no context. Each needs its own override, and they are told
        /// apart only by argument type.
        /// </summary>
        public abstract void OnLogout(ClientSession session, LoginRequestClientContext context, Logout message);

        /// <summary>
        /// The login report and login reject callbacks use the same LoginRequestClientContext type
        /// as the two-factor callbacks and the first OnLogout.
        /// </summary>
        public abstract void OnLoginReport(ClientSession session, LoginRequestClientContext context, LoginReport message);

        public abstract void OnLoginReject(ClientSession session, LoginRequestClientContext context, LoginReject message);

        public abstract void OnLogout(ClientSession session, LogoutClientContext context, Logout message);

        public abstract void OnLogout(ClientSession session, Logout message);

        /// <summary>
        /// Resume takes its own TwoFactorLoginResumeClientContext rather than the login request
        /// context.
        /// </summary>
        public abstract void OnTwoFactorLoginResume(ClientSession session, TwoFactorLoginResumeClientContext context, TwoFactorLogin message);

        /// <summary>
        /// From here the request callbacks come in report and reject pairs sharing one context
        /// type. Rejects are handed the general Reject message, not a type specific to the request.
        /// </summary>
        public abstract void OnTradeServerInfoReport(ClientSession session, TradeServerInfoRequestClientContext context, TradeServerInfoReport message);

        public abstract void OnTradeServerInfoReject(ClientSession session, TradeServerInfoRequestClientContext context, Reject message);

        public abstract void OnAccountInfoReport(ClientSession session, AccountInfoRequestClientContext context, AccountInfoReport message);

        public abstract void OnAccountInfoReject(ClientSession session, AccountInfoRequestClientContext context, Reject message);

        public abstract void OnTradingSessionStatusReport(ClientSession session, TradingSessionStatusRequestClientContext context, TradingSessionStatusReport message);

        public abstract void OnTradingSessionStatusReject(ClientSession session, TradingSessionStatusRequestClientContext context, Reject message);

        /// <summary>
        /// Mass status has begin, item and end report callbacks plus a reject, all typed with the
        /// same OrderMassStatusRequestClientContext.
        /// </summary>
        public abstract void OnOrderMassStatusBeginReport(ClientSession session, OrderMassStatusRequestClientContext context, OrderMassStatusBeginReport message);

        public abstract void OnOrderMassStatusReport(ClientSession session, OrderMassStatusRequestClientContext context, OrderMassStatusReport message);

        public abstract void OnOrderMassStatusEndReport(ClientSession session, OrderMassStatusRequestClientContext context, OrderMassStatusEndReport message);

        public abstract void OnOrderMassStatusReject(ClientSession session, OrderMassStatusRequestClientContext context, Reject message);

        /// <summary>
        /// The mass status cancel pair uses its own OrderMassStatusCancelRequestClientContext,
        /// separate from the mass status request context above.
        /// </summary>
        public abstract void OnOrderMassStatusCancelReport(ClientSession session, OrderMassStatusCancelRequestClientContext context, OrderMassStatusCancelReport message);

        public abstract void OnOrderMassStatusCancelReject(ClientSession session, OrderMassStatusCancelRequestClientContext context, Reject message);

        /// <summary>
        /// Position, split, dividend and merger-and-acquisition lists each have exactly one report
        /// and one reject callback.
        /// </summary>
        public abstract void OnPositionListReport(ClientSession session, PositionListRequestClientContext context, PositionListReport message);

        public abstract void OnPositionListReject(ClientSession session, PositionListRequestClientContext context, Reject message);

        public abstract void OnSplitListReport(ClientSession session, SplitListRequestClientContext context, SplitListReport message);

        public abstract void OnSplitListReject(ClientSession session, SplitListRequestClientContext context, Reject message);

        public abstract void OnDividendListReport(ClientSession session, DividendListRequestClientContext context, DividendListReport message);

        public abstract void OnDividendListReject(ClientSession session, DividendListRequestClientContext context, Reject message);

        public abstract void OnMergerAndAcquisitionListReport(ClientSession session, MergerAndAcquisitionListRequestClientContext context, MergerAndAcquisitionListReport message);

        public abstract void OnMergerAndAcquisitionListReject(ClientSession session, MergerAndAcquisitionListRequestClientContext context, Reject message);

        /// <summary>
        /// New order callbacks all take NewOrderSingleClientContext. Every outcome except
        /// OnNewOrderSingleReject is handed an ExecutionReport, so the outcome is told by which
        /// method is invoked, not by the message type.
        /// </summary>
        public abstract void OnNewOrderSingleMarketNewReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocNewReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleNewReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        /// <summary>
        /// A new order has two rejection callbacks: this one with an ExecutionReport, and
        /// OnNewOrderSingleReject with a Reject.
        /// </summary>
        public abstract void OnNewOrderSingleRejectReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleReject(ClientSession session, NewOrderSingleClientContext context, Reject message);

        public abstract void OnNewOrderSingleMarketFillReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleMarketPartialFillReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleContingentMarketReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocCalculatedReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocRejectReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocExecutingReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocFillReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocPartialFillReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleLimitIocCancelledReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleCalculatedMoreReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleCalculatedLastReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleReplacedReport(ClientSession session, NewOrderSingleClientContext context, ExecutionReport message);

        /// <summary>
        /// Cancel-replace and cancel outcomes use their own request context types. Each More and
        /// Last pair has identical signatures apart from the name.
        /// </summary>
        public abstract void OnOrderCancelReplacePendingReplaceReport(ClientSession session, OrderCancelReplaceRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelReplaceRejectReport(ClientSession session, OrderCancelReplaceRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelReplaceReject(ClientSession session, OrderCancelReplaceRequestClientContext context, Reject message);

        public abstract void OnOrderCancelReplaceReplacedMoreReport(ClientSession session, OrderCancelReplaceRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelReplaceReplacedLastReport(ClientSession session, OrderCancelReplaceRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelReplaceCancelledMoreReport(ClientSession session, OrderCancelReplaceRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelReplaceCancelledLastReport(ClientSession session, OrderCancelReplaceRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelPendingCancelReport(ClientSession session, OrderCancelRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelRejectReport(ClientSession session, OrderCancelRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelReject(ClientSession session, OrderCancelRequestClientContext context, Reject message);

        public abstract void OnOrderCancelCancelledMoreReport(ClientSession session, OrderCancelRequestClientContext context, ExecutionReport message);

        public abstract void OnOrderCancelCancelledLastReport(ClientSession session, OrderCancelRequestClientContext context, ExecutionReport message);

        /// <summary>
        /// Close position reuses four NewOrderSingle callback names with a
        /// ClosePositionRequestClientContext. Those overloads are distinct from the
        /// NewOrderSingleClientContext ones above, so the same name can route to different bodies.
        /// </summary>
        public abstract void OnClosePositionPendingCloseReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleMarketNewReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        public abstract void OnClosePositionRejectReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        public abstract void OnClosePositionReject(ClientSession session, ClosePositionRequestClientContext context, Reject message);

        public abstract void OnClosePositionFillReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleMarketFillReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleMarketPartialFillReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        public abstract void OnNewOrderSingleRejectReport(ClientSession session, ClosePositionRequestClientContext context, ExecutionReport message);

        /// <summary>
        /// Close-by outcomes come as numbered 1 and 2 fill and reject reports, plus an unnumbered
        /// reject report and a Reject callback, all taking ClosePositionByRequestClientContext.
        /// </summary>
        public abstract void OnClosePositionByFillReport1(ClientSession session, ClosePositionByRequestClientContext context, ExecutionReport message);

        public abstract void OnClosePositionByRejectReport1(ClientSession session, ClosePositionByRequestClientContext context, ExecutionReport message);

        public abstract void OnClosePositionByRejectReport(ClientSession session, ClosePositionByRequestClientContext context, ExecutionReport message);

        public abstract void OnClosePositionByReject(ClientSession session, ClosePositionByRequestClientContext context, Reject message);

        public abstract void OnClosePositionByFillReport2(ClientSession session, ClosePositionByRequestClientContext context, ExecutionReport message);

        public abstract void OnClosePositionByRejectReport2(ClientSession session, ClosePositionByRequestClientContext context, ExecutionReport message);

        /// <summary>
        /// OCO callbacks are told apart by stop or limit in their names. All of them take
        /// OpenOcoOrdersRequestClientContext and an ExecutionReport.
        /// </summary>
        public abstract void OnOpenOcoOrdersRequestStopNewReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRejectReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestStopCalculatedReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestStopRejectReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestLimitNewReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestStopCancelledReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestLimitRejectReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestStopReplaceReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        public abstract void OnOpenOcoOrdersRequestLimitCalculatedReport(ClientSession session, OpenOcoOrdersRequestClientContext context, ExecutionReport message);

        /// <summary>
        /// These update callbacks take only the session and the message, so nothing in their
        /// arguments ties them to a request context.
        /// </summary>
        public abstract void OnAccountInfoUpdate(ClientSession session, AccountInfoUpdate message);

        public abstract void OnTradingSessionStatusUpdate(ClientSession session, TradingSessionStatusUpdate message);

        public abstract void OnBalanceUpdate(ClientSession session, BalanceUpdate message);

        /// <summary>
        /// Shares the ExecutionReport type with the request-scoped callbacks but has no context
        /// parameter, so it is a separate method from all of them.
        /// </summary>
        public abstract void OnExecutionReport(ClientSession session, ExecutionReport message);

        public abstract void OnPositionReport(ClientSession session, PositionReport message);

        public abstract void OnNotification(ClientSession session, Notification message);

#pragma warning restore 1591

        /// <summary>
        /// Takes the generic Message type rather than a typed message. Like OnSend, it sits outside
        /// the warning-exempt block.
        /// </summary>
        public abstract void OnReceive(ClientSession clientSession, Message message);

        /// <summary>
        /// Receives only the session and an integer size. No message is passed.
        /// </summary>
        public abstract void OnSend(ClientSession clientSession, int size);
    }
}
