/*
 * Joins a quote-feed session and a trading session into one adapter, starting, stopping and
 * measuring both together. Both sessions share one TradingData and one certificate-validation
 * callback, and it is their events, not polling, that drive the adapter's own connection,
 * request-status and two-factor events. Properties must be set before the sessions are created.
 * The sessions must exist before the subscription managers and account state are built on top of
 * them. Start re-initialises both sessions and then the account state from them. A certificate
 * decision made by the user can be remembered across calls until the next Start or Stop.
 */
using System;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Net.Security;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.BusinessAdapter.FDKSource;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Validators;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.BusinessAdapter.BarSubscription;
using ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager;

namespace ZalraVo.Terminal.BusinessAdapter
{
    internal class FdkBusinessAdapter : IBusinessAdapter
    {
        private IFeed _feed;
        private ITrade _trade;
        private IAccountState _accountState;
        /// <summary>
        /// One instance is passed to the feed, the trade session and the account state, so account,
        /// symbol and throttling data written by one is seen by all of them.
        /// </summary>
        private TradingData _tradingData = new TradingData();
        private LoginInfo _accountLogin;
        private SubscriptionManager _subscriptionManager;
        private BarSubscriptionManager _barSubscriptionManager;
        /// <summary>
        /// Holds the reason of the last two-factor event seen, or the one the client answered with.
        /// OnTwoFactorAuthEvent uses it to drop repeats.
        /// </summary>
        private TwoFactorClientReason _lasTwoFactorClientReason;
        /// <summary>
        /// Static, so every adapter instance shares one gate and one remembered answer. Starting
        /// signalled lets the first caller through at once, and each caller sets it again on the
        /// way out.
        /// </summary>
        private static AutoResetEvent _certificateValidationEvent = new(true);
        private static bool? _certificateValidationResult;
        /// <summary>
        /// Holds whichever state the feed or the trade session reported last. It is not a
        /// combination of the two; see State for that.
        /// </summary>
        private ConnectionState _connectionState = ConnectionState.Unknown;
        private GetSolutionOnInvalidCertificateCallBackHandler _getSolutionOnInvalidCertificateCallBack;

        private bool _disposed;

        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusEvent = delegate { };
        public event EventHandler<TwoFactorAuthStateEventArgs> TwoFactorAuthEvent = delegate { };
        public event EventHandler<RequestStatusEventArgs> RequestStatusEvent = delegate { };

        public FdkBusinessAdapter(IProperties<BusinesAdapterProperty> properties, GetSolutionOnInvalidCertificateCallBackHandler getSolutionOnInvalidCertificateCallBack)
        {
            // Must be assigned before InitFeed and InitTrade, because both read their settings
            // from Properties.
            Properties = properties;
            _getSolutionOnInvalidCertificateCallBack = getSolutionOnInvalidCertificateCallBack;

            InitFeed();
            InitTrade();

            _subscriptionManager = new SubscriptionManager(_feed);
            _barSubscriptionManager = new BarSubscriptionManager(_feed);

            var cq = new FDKSource.CalculatorQuoteSubscriptionController(_subscriptionManager, _feed);

            _accountState = new Fdk2AccountState(_tradingData, cq);
            // A cast of -1 marks that no reason has been seen yet, so the next event with any
            // differing reason is forwarded.
            _lasTwoFactorClientReason = (TwoFactorClientReason)(-1);
        }

        /// <summary>
        /// Called by both sessions during the TLS handshake. It collects localised error texts for
        /// a null certificate, a missing certificate, chain problems and a name mismatch. If those
        /// are clean, it also checks the validity period. No errors means it logs success and
        /// accepts. Otherwise it reuses a remembered answer or asks the user through the callback.
        /// </summary>
        private bool ClientCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, int port)
        {
            if (!Config.Instance.IsCheckCertificates)
                return true;

            // Gives "address:port" when the login has a server address, or an empty string when it
            // does not, for example before Start has run.
            string serverAddress = _accountLogin?.Server?.Address == null ? string.Empty : $"{_accountLogin?.Server?.Address}:{port}";

            string certificateErrors = string.Empty;
            X509Certificate2 serverCertificate = null;
            bool checkSubjectName = true;
            if (certificate != null)
            {
                serverCertificate = new X509Certificate2(certificate);
                // A certificate whose simple name equals this fixed wildcard name has its
                // name-mismatch error ignored. All other checks still apply.
                if (string.Equals(serverCertificate.GetNameInfo(X509NameType.SimpleName, false), "*.selverel.com", StringComparison.OrdinalIgnoreCase))
                {
                    checkSubjectName = false;
                }
            }
            else
            {
                certificateErrors += LocalizeDictionary.GetLocalizedString("Strings", "X509CertificateIsNull", null);
            }

            if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNotAvailable))
                certificateErrors += LocalizeDictionary.GetLocalizedString("Strings", "certificateNotAvailable", null);

            // Adds one localised message for each chain status entry, and only when the policy
            // flags report chain errors.
            if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateChainErrors) && chain != null && chain.ChainStatus.Length > 0)
                foreach (var chainErrors in chain.ChainStatus)
                    certificateErrors += chainErrors.ToLocalizedMessage();

            if (checkSubjectName && sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch))
                certificateErrors += LocalizeDictionary.GetLocalizedString("Strings", "serverNameMismatch", null);

            // The expiry check runs only when no other error was found. So an expired certificate
            // that also has chain errors reports just the chain errors.
            if (string.IsNullOrEmpty(certificateErrors) && certificate != null)
            {
                var now = DateTime.UtcNow;
                if (serverCertificate.NotBefore.ToUniversalTime() > now ||
                    serverCertificate.NotAfter.ToUniversalTime() < now)
                {
                    certificateErrors += LocalizeDictionary.GetLocalizedString("Strings", "certificateDurationIsInvalid", null);
                }
            }

            // Only the message wording depends on this. The secure feed and store ports count as
            // feed, and any other port counts as trade.
            var isFeedOrStorePort = port == PortsSettingsLoader.Instance.SecureQuoteFeedPort || port == PortsSettingsLoader.Instance.SecureQuoteStorePort;

            if (string.IsNullOrEmpty(certificateErrors))
            {
                LoggerClass.Instance.Info(LogSource.API, string.Format(LocalizeDictionary.GetLocalizedString("Strings", isFeedOrStorePort ? "fmtStrSuccessfulSslValidationOnFeed" : "fmtStrSuccessfulSslValidationOnTrade", null), serverAddress));
                return true;
            }
            var errorMsg = string.Format(LocalizeDictionary.GetLocalizedString("Strings", isFeedOrStorePort ? "fmtStrProblemsWithSslOnFeed" : "fmtStrProblemsWithSslOnTrade", null), serverAddress, certificateErrors);

            LoggerClass.Instance.Warn(LogSource.API, errorMsg);
            // Blocks until no other thread, in any instance, is asking the user. A second
            // handshake then finds the first answer and does not prompt again.
            _certificateValidationEvent.WaitOne();
            try
            {
                // A remembered answer returns straight away, and the gate is released on both
                // paths.
                if (_certificateValidationResult != null)
                {
                    if (_certificateValidationResult == true)
                    {
                        _certificateValidationEvent.Set();
                        return true;
                    }
                    else
                    {
                        _certificateValidationEvent.Set();
                        return false;
                    }
                }
            }
            catch { }
            // With no callback the answer is false.
            var proceed = _getSolutionOnInvalidCertificateCallBack?.Invoke(errorMsg) ?? false;
            try
            {
                // A refusal is always remembered. An acceptance is remembered only when
                // IsProceedAfterSslValidationFailed is set, so otherwise the user is asked again
                // on each failing handshake.
                if (!proceed || Config.Instance.IsProceedAfterSslValidationFailed)
                    _certificateValidationResult = proceed;
            }
            finally
            {
                _certificateValidationEvent.Set();
            }

            return proceed;
        }

        private void InitFeed()
        {
            // The settings are cast straight from Properties, so each key must hold a value of the
            // matching type.
            _feed = new Fdk2Feeding(_tradingData, new ZalraVo.FDK.Extended.ClientCertificateValidation(ClientCertificateValidation)) { ExcludeMessagesFromLogs = (string)Properties[BusinesAdapterProperty.ExcludeMessagesFromLogs], TradeTimeKind = (TradeTimeKind)Properties[BusinesAdapterProperty.TradeTimeKind], LogPath = (string)Properties[BusinesAdapterProperty.LogPath] };
            _feed.ConnectionStatusEvent += OnFeedingConnectionStatusEvent;
            _feed.RequestStatusEvent += OnFeedingRequestStatusEvent;
            _feed.TwoFactorAuthEvent += OnTwoFactorAuthEvent;
        }

        private void InitTrade()
        {
            _trade = new Fdk2Trading(_tradingData, new ZalraVo.FDK.Extended.ClientCertificateValidation(ClientCertificateValidation)) { TradeTimeKind = (TradeTimeKind)Properties[BusinesAdapterProperty.TradeTimeKind], LogPath = (string)Properties[BusinesAdapterProperty.LogPath] };
            _trade.ConnectionStatusEvent += OnTradingConnectionStatusEvent;
            _trade.RequestStatusEvent += OnTradingRequestStatusEvent;
            _trade.TwoFactorAuthEvent += OnTwoFactorAuthEvent;
        }

        private void OnFeedingConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            DispatchConnectionStatus(e);
        }

        private void OnFeedingRequestStatusEvent(object sender, RequestStatusEventArgs e)
        {
            DispatchRequestStatus(e);
        }

        private void OnTradingConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            DispatchConnectionStatus(e);
        }

        private void OnTradingRequestStatusEvent(object sender, RequestStatusEventArgs e)
        {
            DispatchRequestStatus(e);
        }

        private void DispatchConnectionStatus(ConnectionStatusEventArgs e)
        {
            // Records the state before raising the event, so handlers that read ConnectionState
            // see the new value. The event is raised with this adapter as sender.
            _connectionState = e.State;
            ConnectionStatusEvent(this, e);
        }

        private void DispatchRequestStatus(RequestStatusEventArgs e)
        {
            RequestStatusEvent(this, e);
        }

        private void OnTwoFactorAuthEvent(object sender, TwoFactorAuthStateEventArgs e)
        {
            // Both sessions subscribe here, so the same reason often arrives twice. For example,
            // if the feed raises reason X and then the trade raises X, only the first is
            // forwarded. ServerError is always forwarded. The original sender, feed or trade, is
            // passed through.
            if (e.Info.Reason == TwoFactorClientReason.ServerError || (e.Info.Reason != _lasTwoFactorClientReason))
            {
                _lasTwoFactorClientReason = e.Info.Reason;
                DispatchTwoFactorAuthEvent(sender, e);
            }
            else
                _lasTwoFactorClientReason = e.Info.Reason;
        }

        private void DispatchTwoFactorAuthEvent(object sender, TwoFactorAuthStateEventArgs e)
        {
            TwoFactorAuthEvent(sender, e);
        }

        public void TwoFactorAuthClientResponse(TwoFactorClientReason twoFactorClientReason, string code = "")
        {
            // Storing the reply suppresses a server event that echoes the same reason. The reply
            // goes to the trade session only.
            _lasTwoFactorClientReason = twoFactorClientReason;
            ((ITwoFactorAuth)_trade)?.TwoFactorAuthClientResponse(twoFactorClientReason, code);
        }

        #region IBusinessAdapter

        public bool IsActive => _feed.IsActive && _trade.IsActive;
        public bool IsAtLeastOneSessionActive => _feed.IsActive || _trade.IsActive;

        public TradingState State
        {
            get
            {
                if (_feed.IsActive && _trade.IsActive)
                    return TradingState.Online;
                // Offline needs both sessions Offline. Any other mix, such as one connecting and
                // one offline, counts as PartiallyOnline.
                if (_feed.ConnectionState == ConnectionState.Offline && _trade.ConnectionState == ConnectionState.Offline)
                    return TradingState.Offline;
                return TradingState.PartiallyOnline;
            }
        }
        public bool IsProxyInUse { get { return _feed.IsProxyEnabled || _trade.IsProxyEnabled; } }
        public IProperties<BusinesAdapterProperty> Properties { get; private set; }
        public IFeed Feed { get { return _feed; } }
        public ITrade Trade { get { return _trade; } }
        public IAccountState AccountState { get { return _accountState; } }

        public SubscriptionManager QuoteSubscriptionManager
        {
            get { return _subscriptionManager; }
        }

        public BarSubscriptionManager BarSubscriptionManager
        {
            get { return _barSubscriptionManager; }
        }

        public bool Start(LoginInfo login)
        {
            _accountLogin = new LoginInfo(login);
            _lasTwoFactorClientReason = (TwoFactorClientReason)(-1);
            _certificateValidationResult = null;
            _tradingData.AccountInfo = null;
            // Throttling starts from the configured limits for this server and login. Setting
            // TradingData.AccountInfo later re-initialises it from the account's own limits.
            _tradingData.ThrottlingCounter.Init(Config.Instance.Trading.GetThrottlingInfo(login.ServerName, login.Login));
            _accountLogin.DeviceId = FDK.Common.DeviceIdGenerator.GetDeviceId();
            _accountLogin.AppSessionId = Guid.NewGuid().ToString();
            _feed.Initialize(_accountLogin);
            _trade.Initialize(_accountLogin);
            // Needs the underlying FDK objects, so it must come after both sessions are
            // initialised and before they start.
            _accountState.Initialize(_feed.FdkFeed, _trade.FdkTrade);

            // Start always returns true. Connection results arrive later through
            // ConnectionStatusEvent.
            _feed.Start(_accountLogin);
            _trade.Start(_accountLogin);

            return true;
        }

        public void Stop()
        {
            _lasTwoFactorClientReason = (TwoFactorClientReason)(-1);
            _certificateValidationResult = null;
            // Also clears the remembered certificate answer, so the next connection asks again.
            // The trade session stops before the feed, and GoOffline uses the same order.
            _trade.Stop();
            _feed.Stop();
        }

        public bool CanStop()
        {
            return _feed.CanStop() && _trade.CanStop();
        }

        public long GetBytesReceived()
        {
            return _feed.GetBytesReceived() + _trade.GetBytesReceived();
        }

        public long GetBytesSent()
        {
            return _feed.GetBytesSent() + _trade.GetBytesSent();
        }

        public void GoOffline()
        {
            _trade.GoOffline();
            _feed.GoOffline();
        }

        public ConnectionState ConnectionState { get { return _connectionState; } }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // A second call does nothing. Handlers are removed before each session is disposed, so
            // no event reaches a half-disposed adapter.
            if (_disposed)
                return;

            _feed.ConnectionStatusEvent -= OnFeedingConnectionStatusEvent;
            _feed.RequestStatusEvent -= OnFeedingRequestStatusEvent;
            _feed.TwoFactorAuthEvent -= OnTwoFactorAuthEvent;
            _feed.Dispose();

            _trade.ConnectionStatusEvent -= OnTradingConnectionStatusEvent;
            _trade.RequestStatusEvent -= OnTradingRequestStatusEvent;
            _trade.TwoFactorAuthEvent -= OnTwoFactorAuthEvent;
            _trade.Dispose();

            _accountState.Dispose();

            _subscriptionManager.Dispose();
            _barSubscriptionManager.Dispose();

            _getSolutionOnInvalidCertificateCallBack = null;

            _disposed = true;
        }

        public override string ToString()
        {
            return "FDK Adapter";
        }
        #endregion
    }
}
