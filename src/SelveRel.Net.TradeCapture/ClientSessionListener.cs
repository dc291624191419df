/*
 * Declares the callbacks a consumer implements to hear everything a trade-capture session reports.
 * These cover connection changes, login and two-factor steps, logout, trade and account downloads,
 * trade and trigger-history subscriptions and downloads with their cancels, unsolicited updates,
 * and raw send and receive notifications. Every member is abstract, so a subclass has to implement
 * all of them, even ones it ignores. Many callbacks come as overloads that differ only in the
 * request context passed. Events that carry no context, such as trade updates, notifications and
 * trigger-history updates, call the context-free forms.
 */
namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Abstract base with no state and no default behaviour. ClientSession keeps one instance in
    /// listener_ and calls it from each Event.Dispatch, catching and discarding anything the
    /// implementation throws.
    /// </summary>
    public abstract class ClientSessionListener
    {
        /// <summary>
        /// Connect and connect-error each come in two forms. One receives the ConnectClientContext
        /// of a connect request, the other has no context argument.
        /// </summary>
        public abstract void OnConnect(ClientSession clientSession, ConnectClientContext connectContext);
        public abstract void OnConnect(ClientSession clientSession);
        public abstract void OnConnectError(ClientSession clientSession, ConnectClientContext connectContext, SelveRel.Net.Core.Reason reason);
        public abstract void OnConnectError(ClientSession clientSession, SelveRel.Net.Core.Reason reason);
        /// <summary>
        /// Disconnect callbacks receive an array of core ClientContext objects and the reason. The
        /// two overloads differ only by the leading DisconnectClientContext parameter.
        /// </summary>
        public abstract void OnDisconnect(ClientSession clientSession, DisconnectClientContext disconnectContext, SelveRel.Net.Core.ClientContext[] contexts, SelveRel.Net.Core.Reason reason);
        public abstract void OnDisconnect(ClientSession clientSession, SelveRel.Net.Core.ClientContext[] contexts, SelveRel.Net.Core.Reason reason);
        /// <summary>
        /// The two-factor request callback gets only the login context. Success, reject and error
        /// receive the login context and the two-factor response context, as context1 and context2
        /// in that order.
        /// </summary>
        public abstract void OnTwoFactorLoginRequest(ClientSession session, LoginRequestClientContext context, TwoFactorLogin message);
        public abstract void OnTwoFactorLoginSuccess(ClientSession session, LoginRequestClientContext context1, TwoFactorLoginResponseClientContext context2, TwoFactorLogin message);
        public abstract void OnTwoFactorLoginReject(ClientSession session, LoginRequestClientContext context1, TwoFactorLoginResponseClientContext context2, TwoFactorReject message);
        public abstract void OnTwoFactorLoginError(ClientSession session, LoginRequestClientContext context1, TwoFactorLoginResponseClientContext context2, TwoFactorLogin message);
        /// <summary>
        /// OnLogout has three overloads, told apart by the type of context: a
        /// LoginRequestClientContext, a LogoutClientContext, or none. C# picks among them by the
        /// static type of the argument, so passing null needs a cast to resolve the ambiguity.
        /// </summary>
        public abstract void OnLogout(ClientSession session, LoginRequestClientContext context, Logout message);
        public abstract void OnLoginReport(ClientSession session, LoginRequestClientContext context, LoginReport message);
        public abstract void OnLoginReject(ClientSession session, LoginRequestClientContext context, LoginReject message);
        public abstract void OnLogout(ClientSession session, LogoutClientContext context, Logout message);
        public abstract void OnLogout(ClientSession session, Logout message);
        public abstract void OnTwoFactorLoginResume(ClientSession session, TwoFactorLoginResumeClientContext context, TwoFactorLogin message);
        /// <summary>
        /// Trade subscription follows the same pattern as the download groups below: Begin,
        /// per-item and End report callbacks plus a Reject, all taking the same request context
        /// type.
        /// </summary>
        public abstract void OnTradeSubscribeBeginReport(ClientSession session, TradeSubscribeRequestClientContext context, TradeSubscribeBeginReport message);
        public abstract void OnTradeSubscribeReport(ClientSession session, TradeSubscribeRequestClientContext context, TradeSubscribeReport message);
        public abstract void OnTradeSubscribeEndReport(ClientSession session, TradeSubscribeRequestClientContext context, TradeSubscribeEndReport message);
        public abstract void OnTradeSubscribeReject(ClientSession session, TradeSubscribeRequestClientContext context, Reject message);
        public abstract void OnTradeUnsubscribeReport(ClientSession session, TradeUnsubscribeRequestClientContext context, TradeUnsubscribeReport message);
        public abstract void OnTradeUnsubscribeReject(ClientSession session, TradeUnsubscribeRequestClientContext context, Reject message);
        public abstract void OnTradeDownloadBeginReport(ClientSession session, TradeDownloadRequestClientContext context, TradeDownloadBeginReport message);
        public abstract void OnTradeDownloadReport(ClientSession session, TradeDownloadRequestClientContext context, TradeDownloadReport message);
        public abstract void OnTradeDownloadEndReport(ClientSession session, TradeDownloadRequestClientContext context, TradeDownloadEndReport message);
        public abstract void OnTradeDownloadReject(ClientSession session, TradeDownloadRequestClientContext context, Reject message);
        /// <summary>
        /// Cancel callbacks take the cancel request's own context type, not the download request's
        /// context. The cancel report and reject events in ClientSession complete that context
        /// after the callback.
        /// </summary>
        public abstract void OnTradeDownloadCancelReport(ClientSession session, TradeDownloadCancelRequestClientContext context, TradeDownloadCancelReport message);
        public abstract void OnTradeDownloadCancelReject(ClientSession session, TradeDownloadCancelRequestClientContext context, Reject message);
        public abstract void OnAccountDownloadBeginReport(ClientSession session, AccountDownloadRequestClientContext context, AccountDownloadBeginReport message);
        public abstract void OnAccountDownloadReport(ClientSession session, AccountDownloadRequestClientContext context, AccountDownloadReport message);
        public abstract void OnAccountDownloadEndReport(ClientSession session, AccountDownloadRequestClientContext context, AccountDownloadEndReport message);
        public abstract void OnAccountDownloadReject(ClientSession session, AccountDownloadRequestClientContext context, Reject message);
        public abstract void OnAccountDownloadCancelReport(ClientSession session, AccountDownloadCancelRequestClientContext context, AccountDownloadCancelReport message);
        public abstract void OnAccountDownloadCancelReject(ClientSession session, AccountDownloadCancelRequestClientContext context, Reject message);
        /// <summary>
        /// OnTriggerHistoryUpdateReport is declared three times: with a subscribe context, with a
        /// download context, and with no context. Overload resolution uses the static type of the
        /// context argument.
        /// </summary>
        public abstract void OnTriggerHistorySubscribeBeginReport(ClientSession session, TriggerHistorySubscribeRequestClientContext context, TriggerHistorySubscribeBeginReport message);
        public abstract void OnTriggerHistoryUpdateReport(ClientSession session, TriggerHistorySubscribeRequestClientContext context, TriggerHistoryUpdateReport message);
        public abstract void OnTriggerHistorySubscribeEndReport(ClientSession session, TriggerHistorySubscribeRequestClientContext context, TriggerHistorySubscribeEndReport message);
        public abstract void OnTriggerHistorySubscribeReject(ClientSession session, TriggerHistorySubscribeRequestClientContext context, Reject message);
        public abstract void OnTriggerHistoryUnsubscribeReport(ClientSession session, TriggerHistoryUnsubscribeRequestClientContext context, TriggerHistoryUnsubscribeReport message);
        public abstract void OnTriggerHistoryUnsubscribeReject(ClientSession session, TriggerHistoryUnsubscribeRequestClientContext context, Reject message);
        public abstract void OnTriggerHistoryDownloadBeginReport(ClientSession session, TriggerHistoryDownloadRequestClientContext context, TriggerHistoryDownloadBeginReport message);
        public abstract void OnTriggerHistoryUpdateReport(ClientSession session, TriggerHistoryDownloadRequestClientContext context, TriggerHistoryUpdateReport message);
        public abstract void OnTriggerHistoryDownloadEndReport(ClientSession session, TriggerHistoryDownloadRequestClientContext context, TriggerHistoryDownloadEndReport message);
        public abstract void OnTriggerHistoryDownloadReject(ClientSession session, TriggerHistoryDownloadRequestClientContext context, Reject message);
        public abstract void OnTriggerHistoryDownloadCancelReport(ClientSession session, TriggerHistoryDownloadCancelRequestClientContext context, TriggerHistoryDownloadCancelReport message);
        public abstract void OnTriggerHistoryDownloadCancelReject(ClientSession session, TriggerHistoryDownloadCancelRequestClientContext context, Reject message);
        /// <summary>
        /// These three take no context. They are the targets of ClientSession's trade update,
        /// notification and trigger-history update events.
        /// </summary>
        public abstract void OnTradeUpdateReport(ClientSession session, TradeUpdateReport message);
        public abstract void OnNotification(ClientSession session, Notification message);
        public abstract void OnTriggerHistoryUpdateReport(ClientSession session, TriggerHistoryUpdateReport message);
        /// <summary>
        /// OnReceive and OnSend expose the core Message and the send size exactly as the core
        /// session reports them.
        /// </summary>
        public abstract void OnReceive(ClientSession clientSession, SelveRel.Net.Core.Message message);
        public abstract void OnSend(ClientSession clientSession, int size);
    }
}
