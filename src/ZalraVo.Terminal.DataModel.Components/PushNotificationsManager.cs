/*
 * Sends push notifications to a remote HTTP service for the logged-in user, and keeps one session
 * per manager instance: server address, login, protected password and auth token. InitSession
 * stores that session and fetches a token in the background. SendNotification puts work on a
 * shared, size-limited queue; the work takes a copy of the session, gets a token if none exists,
 * and posts the message up to three times, reconnecting when the server reports an invalid token
 * or no connection. All reads and writes of the current session happen under one lock, and HTTP
 * calls use copies of it, so the lock is never held across an await. JSON replies become
 * PushServerResponse objects, and the extension methods at the end map them to
 * PushServerRequestResult codes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.DataModel.Components
{
    public class PushNotificationsManager
    {
        #region Private members

        /// <summary>
        /// Guards _currentSessionLoginInfo, which callers, queued send tasks and the InitSession
        /// continuation all read and write, possibly on different threads.
        /// </summary>
        private readonly object _syncLocker = new object();
        /// <summary>
        /// Null before InitSession receives a login, after InitSession(null) and after Reset;
        /// queued sends treat null as no open session and stop.
        /// </summary>
        private PushSessionLoginInfo _currentSessionLoginInfo;

        /// <summary>
        /// Static, so every manager instance shares one client and its connection pool; the
        /// relative paths such as "api/push/Connect" resolve against the BaseAddress set in the
        /// static constructor.
        /// </summary>
        private static readonly HttpClient _httpClient;
        /// <summary>
        /// Shared by all instances: sends from any manager go through this one queue, sized by
        /// Constants.NotificationsMaxQueueSize.
        /// </summary>
        private static readonly LimitedSizeTaskQueueProcessor _notificationsProcessor;

        #endregion

        /// <summary>
        /// Runs once, before the type is first used. BaseAddress is assigned only here, while the
        /// other methods read the configured address again on each call, but only to test whether
        /// it is empty.
        /// </summary>
        static PushNotificationsManager()
        {
            _notificationsProcessor = new LimitedSizeTaskQueueProcessor(Constants.NotificationsMaxQueueSize);
            _httpClient = new HttpClient(HttpClientExtensions.CreatePooledConnectionHandler());
            // Any exception from building the Uri is discarded so that type initialization does
            // not fail; BaseAddress then stays unset.
            try
            {
                if (!string.IsNullOrEmpty(AppInfoLoader.Instance.PushNotificationsServiceAddress))
                {
                    _httpClient.BaseAddress = new Uri(AppInfoLoader.Instance.PushNotificationsServiceAddress);
                }
            }
            catch
            {
            }
        }

        #region Public methods

        /// <summary>
        /// Replaces the current session with one built from loginInfo, or clears it when loginInfo
        /// is null. The token request runs in the background and this method does not wait for it;
        /// a send that runs before the token arrives connects on its own.
        /// </summary>
        public void InitSession(LoginInfo loginInfo)
        {
            PushSessionLoginInfo sessionLoginInfo;

            lock (_syncLocker)
            {
                if (loginInfo == null)
                {
                    _currentSessionLoginInfo = null;
                    return;
                }

                // A new session starts without a token, so any token from an earlier session is
                // dropped; the password is kept only in its Protect(false) form.
                _currentSessionLoginInfo = new PushSessionLoginInfo
                {
                    ServerAddress = loginInfo.Server.Address,
                    Login = loginInfo.Login,
                    CryptedPassword = loginInfo.GetPassword().Protect(false)
                };

                // The copy is taken inside the lock so that the network call below works on stable
                // values without holding the lock.
                sessionLoginInfo = (PushSessionLoginInfo)_currentSessionLoginInfo.Clone();
            }

            // Checked after the session is stored, so a missing address still leaves a session in
            // place and skips only the token request.
            if (string.IsNullOrEmpty(AppInfoLoader.Instance.PushNotificationsServiceAddress))
            {
                LoggerClass.Instance.WarnFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPushServiceAddressIsNotSpecified", null), sessionLoginInfo.Login);
                return;
            }

            // Only a successful result writes the token; ConnectInternal has already logged
            // failures, and the token stays null so the next send tries to connect again.
            ConnectInternal(sessionLoginInfo).ContinueWith(t =>
                {
                    if (t.IsCompleted && t.Result != null && t.Result.IsSuccessResult())
                    {
                        lock (_syncLocker)
                        {
                            _currentSessionLoginInfo.AuthenticationToken = t.Result.Token;
                        }
                    }
                });
        }

        /// <summary>
        /// Returns at once and the send runs later on the shared queue. When notificationEventInfo
        /// is given, its EventType name and EventData are sent; otherwise both go as null. Errors
        /// inside the queued work are logged and never reach the caller.
        /// </summary>
        public void SendNotification(string topic, string body, PushNotificationEventInfo? notificationEventInfo = null)
        {
            try
            {
                _notificationsProcessor.Enqueue(async () =>
                {
                    try
                    {
                        bool refreshToken = false;

                        PushSessionLoginInfo sessionLoginInfo;

                        // Session presence and token state are read together under the lock, and
                        // the lock is released before any HTTP call.
                        lock (_syncLocker)
                        {
                            if (_currentSessionLoginInfo == null)
                            {
                                LoggerClass.Instance.Error(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "pushServiceErrorSessionNotOpen", null));
                                return;
                            }

                            sessionLoginInfo = (PushSessionLoginInfo)_currentSessionLoginInfo.Clone();

                            // A null token means InitSession's background connect has not finished
                            // or did not succeed, so this send connects first.
                            if (_currentSessionLoginInfo.AuthenticationToken == null)
                            {
                                refreshToken = true;
                            }
                        }

                        if (string.IsNullOrEmpty(AppInfoLoader.Instance.PushNotificationsServiceAddress))
                        {
                            LoggerClass.Instance.WarnFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPushServiceAddressIsNotSpecified", null), sessionLoginInfo.Login);
                            return;
                        }

                        if (refreshToken)
                        {
                            var tokenResult = await ConnectInternal(sessionLoginInfo);

                            // Without a token there is nothing to send with; ConnectInternal has
                            // already logged the reason.
                            if (!tokenResult.IsSuccessResult())
                            {
                                return;
                            }

                            // Updates both the local copy used for this send and the shared
                            // session, so later sends reuse the new token instead of connecting
                            // again.
                            lock (_syncLocker)
                            {
                                sessionLoginInfo.AuthenticationToken = tokenResult.Token;
                                _currentSessionLoginInfo.AuthenticationToken = tokenResult.Token;
                            }
                        }

                        // Trace: attempt 1 returns InvalidToken and i=1 < 3, so a reconnect
                        // happens and the loop goes on; attempt 2 returns Success and breaks. If
                        // all three attempts return InvalidToken, the test i >= 3 breaks after the
                        // third, with no further reconnect. Any result other than InvalidToken or
                        // ConnectionNotEstablished stops at once.
                        int maxAttemptsCount = 3;

                        for (int i = 1; i <= maxAttemptsCount; i++)
                        {
                            var result = await SendNotificationInternal(sessionLoginInfo, topic, body,
                                notificationEventInfo?.EventType.ToString(), notificationEventInfo?.EventData);

                            if ((result != PushServerRequestResult.InvalidToken
                                && result != PushServerRequestResult.ConnectionNotEstablished)
                                || i >= maxAttemptsCount)
                            {
                                break;
                            }

                            // Reconnect only if the token this task sent with is still the shared
                            // one; if another queued task has already replaced it, this task makes
                            // no new connect.
                            bool isCurrentToken = false;

                            lock (_syncLocker)
                            {
                                if (sessionLoginInfo.AuthenticationToken == _currentSessionLoginInfo.AuthenticationToken)
                                {
                                    isCurrentToken = true;
                                }
                            }

                            if (isCurrentToken)
                            {
                                var tokenResult = await ConnectInternal(sessionLoginInfo);

                                if (tokenResult.IsSuccessResult())
                                {
                                    lock (_syncLocker)
                                    {
                                        sessionLoginInfo.AuthenticationToken = tokenResult.Token;
                                        _currentSessionLoginInfo.AuthenticationToken = tokenResult.Token;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the message and stack trace, plus one level of inner exception, so
                        // no exception escapes into the queue processor.
                        var sbMessage = new StringBuilder(string.Format("Unexpected error occurred while sending push notification: {0}",
                            ex.Message + Environment.NewLine + ex.StackTrace));

                        if (ex.InnerException != null)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append(string.Format("Inner exception: {0}", ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace));
                        }

                        LoggerClass.Instance.Error(LogSource.PushNotifications, sbMessage.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers only the Enqueue call itself; exceptions from the queued work are handled
                // inside that work.
                LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications, "Failed to enqueue push notification task: {0}", ex);
            }
        }

        /// <summary>
        /// Clears the session; queued tasks that run afterwards find it null, log an error and
        /// return without sending.
        /// </summary>
        public void Reset()
        {
            lock (_syncLocker)
            {
                _currentSessionLoginInfo = null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Posts the server address, login and unprotected password as form fields to
        /// api/push/Connect and maps the JSON reply to a token result. It never throws: a null
        /// session, any exception or an unsuccessful reply all return a result that is not Success,
        /// by default Failure with a null Token.
        /// </summary>
        private async Task<AuthenticationTokenResult> ConnectInternal(PushSessionLoginInfo sessionLoginInfo)
        {
            AuthenticationTokenResult tokenResult = new AuthenticationTokenResult();

            try
            {
                if (sessionLoginInfo == null)
                {
                    return tokenResult;
                }

                // Form field names are the enum member names, produced by ToStringDictionary, so
                // renaming a PushNotificationsParameters member changes what the server receives.
                IDictionary<string, string> connectParameters = new Dictionary<PushNotificationsParameters, string>()
                {
                    { PushNotificationsParameters.Tts, sessionLoginInfo.ServerAddress },
                    { PushNotificationsParameters.Login, sessionLoginInfo.Login },
                    { PushNotificationsParameters.Password, sessionLoginInfo.CryptedPassword.Unprotect(false) }
                }.ToStringDictionary();

                using (var content = new FormUrlEncodedContent(connectParameters))
                {
                    using (var response = await _httpClient.PostAsync("api/push/Connect", content))
                    {
                        string stringResult = await response.Content.ReadAsStringAsync();

                        var connectResponse = JsonConvert.DeserializeObject<PushServerResponse>(stringResult);

                        // Result and Token are taken from the reply even when it is unsuccessful;
                        // callers check IsSuccessResult before they use Token.
                        tokenResult = connectResponse.ToAuthenticationTokenResult();

                        if (!tokenResult.IsSuccessResult())
                        {
                            LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications,
                                LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorOccuredConnectingToPushService", null),
                                sessionLoginInfo.Login, connectResponse.GetLocalizedMessage());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorOccuredConnectingToPushService", null),
                    sessionLoginInfo?.Login, ex.Message);
            }

            return tokenResult;
        }

        /// <summary>
        /// Works like ConnectInternal but posts to api/push/RefreshAuthToken and also sends the
        /// current token as OldToken; a null session or any exception returns the default Failure
        /// result.
        /// </summary>
        private async Task<AuthenticationTokenResult> RefreshTokenInternal(PushSessionLoginInfo sessionLoginInfo)
        {
            AuthenticationTokenResult tokenResult = new AuthenticationTokenResult();

            try
            {
                if (sessionLoginInfo == null)
                {
                    return tokenResult;
                }

                IDictionary<string, string> connectParameters = new Dictionary<PushNotificationsParameters, string>()
                {
                    { PushNotificationsParameters.Tts, sessionLoginInfo.ServerAddress },
                    { PushNotificationsParameters.Login, sessionLoginInfo.Login },
                    { PushNotificationsParameters.Password, sessionLoginInfo.CryptedPassword.Unprotect(false) },
                    { PushNotificationsParameters.OldToken, sessionLoginInfo.AuthenticationToken }
                }.ToStringDictionary();

                using (var content = new FormUrlEncodedContent(connectParameters))
                {
                    using (var response = await _httpClient.PostAsync("api/push/RefreshAuthToken", content))
                    {
                        string stringResult = await response.Content.ReadAsStringAsync();

                        var connectResponse = JsonConvert.DeserializeObject<PushServerResponse>(stringResult);

                        tokenResult = connectResponse.ToAuthenticationTokenResult();

                        if (!tokenResult.IsSuccessResult())
                        {
                            LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications,
                                LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorOccuredRefreshingAuthToken", null),
                                sessionLoginInfo.Login, connectResponse.GetLocalizedMessage());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorOccuredRefreshingAuthToken", null),
                    sessionLoginInfo?.Login, ex.Message);
            }

            return tokenResult;
        }

        /// <summary>
        /// Posts one message with the session's token and returns the server's result code, so the
        /// caller can decide whether to retry; a null session or any exception gives Failure.
        /// eventType and eventData may be null.
        /// </summary>
        private async Task<PushServerRequestResult> SendNotificationInternal(PushSessionLoginInfo sessionLoginInfo, string topic, string body,
            string eventType = null, string eventData = null)
        {
            try
            {
                if (sessionLoginInfo == null)
                {
                    return PushServerRequestResult.Failure;
                }

                // Adds the session's server address and login to the body through AppendLoginInfo
                // before the body is sent.
                body = body.AddLoginInfo(sessionLoginInfo);

                IDictionary<string, string> connectParameters = new Dictionary<PushNotificationsParameters, string>()
                {
                    { PushNotificationsParameters.Tts, sessionLoginInfo.ServerAddress },
                    { PushNotificationsParameters.Login, sessionLoginInfo.Login },
                    { PushNotificationsParameters.AuthenticationToken, sessionLoginInfo.AuthenticationToken },
                    { PushNotificationsParameters.Topic, topic },
                    { PushNotificationsParameters.Body, body },
                    { PushNotificationsParameters.EventType, eventType },
                    { PushNotificationsParameters.EventData, eventData }
                }.ToStringDictionary();
                
                using (var content = new FormUrlEncodedContent(connectParameters))
                {
                    using (var response = await _httpClient.PostAsync("api/push/SendMessage", content))
                    {
                        string stringResult = await response.Content.ReadAsStringAsync();

                        var notificationResponse = JsonConvert.DeserializeObject<PushServerResponse>(stringResult);

                        if (!notificationResponse.IsSuccessResult())
                        {
                            LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorOccuredSendingPushNotification", null),
                                sessionLoginInfo.Login, notificationResponse.GetLocalizedMessage());
                        }
                        else
                        {
                            LoggerClass.Instance.InfoFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPushNotificationSentSuccessfully", null), sessionLoginInfo.Login);
                        }

                        // Returns the parsed code even for an unsuccessful reply, so that
                        // InvalidToken and ConnectionNotEstablished reach the retry loop in
                        // SendNotification.
                        return notificationResponse.GetRequestResult();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.PushNotifications, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrErrorOccuredSendingPushNotification", null), sessionLoginInfo?.Login, ex.Message);
            }

            return PushServerRequestResult.Failure;
        }

        #endregion
    }

    #region Internal classes and enums

    /// <summary>
    /// Push session login info. This class pertains to the PUSH Notifications component,
    /// the information provided there depends on the specific storage type required by this component.
    /// </summary>
    class PushSessionLoginInfo : ICloneable
    {
        public string ServerAddress { get; set; }
        public string Login { get; set; }
        public string CryptedPassword { get; set; }
        public string AuthenticationToken { get; set; }

        public PushSessionLoginInfo()
        {
        }

        /// <summary>
        /// Copies all four string properties. Clone uses this constructor, so the manager can work
        /// on a copy while the shared instance is changed under the lock.
        /// </summary>
        public PushSessionLoginInfo(PushSessionLoginInfo sessionLoginInfo)
        {
            ServerAddress = sessionLoginInfo.ServerAddress;
            Login = sessionLoginInfo.Login;
            CryptedPassword = sessionLoginInfo.CryptedPassword;
            AuthenticationToken = sessionLoginInfo.AuthenticationToken;
        }

        public object Clone()
        {
            return new PushSessionLoginInfo(this);
        }
    }

    /// <summary>
    /// Shape of the service's JSON reply; Result holds a numeric code as text, which the extension
    /// methods below parse.
    /// </summary>
    class PushServerResponse
    {
        public string Result { get; set; }
        public string Message { get; set; }
        public string Token { get; set; }
    }

    class AuthenticationTokenResult
    {
        /// <summary>
        /// The default is Failure with no token, which ConnectInternal returns for a null session
        /// or after an exception.
        /// </summary>
        public AuthenticationTokenResult()
        {
            Result = PushServerRequestResult.Failure;
            Token = null;
        }

        public PushServerRequestResult Result { get; set; }

        public string Token { get; set; }
    }

    #endregion Internal classes and enums

    #region Extensions

    static class PushNotificationsExtensions
    {
        /// <summary>
        /// Success means Result parses as an integer equal to 0: "0" gives true, while "3", "abc"
        /// or a null response give false.
        /// </summary>
        public static bool IsSuccessResult(this PushServerResponse pushServerResponse)
        {
            if (pushServerResponse != null && int.TryParse(pushServerResponse.Result, out int intResult))
            {
                return intResult == 0;
            }

            return false;
        }

        /// <summary>
        /// Casts the parsed integer directly to PushServerRequestResult; a null response or a
        /// non-numeric Result gives Failure, so "abc" maps to Failure.
        /// </summary>
        public static PushServerRequestResult GetRequestResult(this PushServerResponse pushServerResponse)
        {
            try
            {
                var requestResult = PushServerRequestResult.Failure;

                if (pushServerResponse != null && int.TryParse(pushServerResponse.Result, out int intResult))
                {
                    requestResult = (PushServerRequestResult)intResult;
                }

                return requestResult;
            }
            catch
            {
                return PushServerRequestResult.Failure;
            }
        }

        /// <summary>
        /// Uses the Description attribute of the result code's enum member as a key into the
        /// "Strings" resources. It falls back to the server's Message when there is no such
        /// attribute or the lookup throws, and returns an empty string for a null response.
        /// </summary>
        public static string GetLocalizedMessage(this PushServerResponse pushServerResponse)
        {
            if (pushServerResponse == null)
            {
                return string.Empty;
            }

            try
            {
                var descriptionAttribute = EnumHelper.GetAttributeOfType<DescriptionAttribute>(pushServerResponse.GetRequestResult());

                if (descriptionAttribute != null)
                {
                    return LocalizeDictionary.GetLocalizedString("Strings", descriptionAttribute.Description, null);
                }

                return pushServerResponse.Message;
            }
            catch
            {
                return pushServerResponse.Message;
            }
        }

        /// <summary>
        /// Token is copied as received, whatever the result code.
        /// </summary>
        public static AuthenticationTokenResult ToAuthenticationTokenResult(this PushServerResponse pushServerResponse)
        {
            return new AuthenticationTokenResult
            {
                Result = pushServerResponse.GetRequestResult(),
                Token = pushServerResponse.Token
            };
        }

        /// <summary>
        /// Compares against PushServerRequestResult.Success, unlike the PushServerResponse overload
        /// above, which tests whether the raw number is 0.
        /// </summary>
        public static bool IsSuccessResult(this AuthenticationTokenResult pushServerResponse)
        {
            return pushServerResponse != null && pushServerResponse.Result == PushServerRequestResult.Success;
        }

        /// <summary>
        /// Replaces each enum key with its name; values, including null ones, pass through
        /// unchanged.
        /// </summary>
        public static IDictionary<string, string> ToStringDictionary(this Dictionary<PushNotificationsParameters, string> dictionary)
        {
            return dictionary.ToDictionary(pair => pair.Key.ToString(), pair => pair.Value);
        }

        /// <summary>
        /// A null loginInfo returns the body unchanged.
        /// </summary>
        public static string AddLoginInfo(this string messageBody, PushSessionLoginInfo loginInfo)
        {
            if (loginInfo == null)
            {
                return messageBody;
            }

            return messageBody.AppendLoginInfo(loginInfo.ServerAddress, loginInfo.Login);
        }
    }

    #endregion
}
