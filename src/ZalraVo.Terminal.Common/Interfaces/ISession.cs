/*
 * Declares the login session contract: state flags, the current login, session and server info,
 * login and logout requests, going offline, and replies with a two-factor code. Subscribe and
 * Unsubscribe pairs cover connection status, two-factor state, traffic, request status, trade
 * session, login notices, login changes and server info, each with an EventHandler of its own args
 * type. LogInRequest and LogOutRequest return a bool. A settable callback,
 * GetSolutionOnInvalidCertificateCallBack, lets the caller supply the handling for invalid
 * certificates.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISession
    {
        bool IsOnline { get; }
        bool IsOffline { get; }
        bool IsNotReady { get; }
        TradingState State { get; }

        bool IsAtLeastOneSessionOnline { get; }

        bool IsProxyInUse { get; }

        /// <summary>
        /// Returns bool?, so a null result is possible besides true and false.
        /// </summary>
        bool? IsCashAccountConnected();

        LoginInfo GetCurrentLogin();
        void ResetCurrentLogin();

        TradeSessionInfo GetTradeSessionInfo();

        TradeServerInfo GetTradeServerInfo();

        bool LogInRequest(LoginInfo loginStruct);

        /// <summary>
        /// isClearSymbols is true when the caller omits it.
        /// </summary>
        bool LogOutRequest(bool isClearSymbols = true);

        void GoOffline();

        /// <summary>
        /// Takes the code as a string, and two-factor state changes come through
        /// SubscribeOnTwoFactorAuthUpdate.
        /// </summary>
        void TwoFactorAuthClientResponse(string code);


        void SubscribeOnConnectionStatusUpdate(EventHandler<ConnectionStatusEventArgs> handler);
        void UnsubscribeOnConnectionStatusUpdate(EventHandler<ConnectionStatusEventArgs> handler);


        void SubscribeOnTwoFactorAuthUpdate(EventHandler<TwoFactorAuthStateEventArgs> handler);
        void UnsubscribeOnTwoFactorAuthUpdate(EventHandler<TwoFactorAuthStateEventArgs> handler);


        void SubscribeOnTrafficUpdate(EventHandler<TrafficUpdatedEventArgs> handler);
        void UnsubscribeOnTrafficUpdate(EventHandler<TrafficUpdatedEventArgs> handler);


        void SubscribeOnRequestStatusUpdate(EventHandler<RequestStatusEventArgs> handler);
        void UnsubscribeOnRequestStatusUpdate(EventHandler<RequestStatusEventArgs> handler);



        void SubscribeOnTradeSessionUpdate(EventHandler<SessionInfoEventArgs> handler);
        void UnsubscribeOnTradeSessionUpdate(EventHandler<SessionInfoEventArgs> handler);


        void SubscribeOnLogInNotification(EventHandler<LogInNotificationEventArgs> handler);
        void UnsubscribeOnLogInNotification(EventHandler<LogInNotificationEventArgs> handler);


        void SubscribeOnLoginChanged(EventHandler<LoginChangedEventArgs> handler);
        void UnsubscribeOnLoginChanged(EventHandler<LoginChangedEventArgs> handler);


        void SubscribeOnTradeServerInfoUpdate(EventHandler<TradeServerInfoEventArgs> handler);

        void UnsubscribeOnTradeServerInfoUpdate(EventHandler<TradeServerInfoEventArgs> handler);

        GetSolutionOnInvalidCertificateCallBackHandler GetSolutionOnInvalidCertificateCallBack { get; set; }
    }
}
