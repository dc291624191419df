/*
 * Talks to a remote alert service over HTTP on behalf of the terminal: it logs in, reads and
 * changes alerts, e-mail, Telegram and user settings, and polls alert snapshots on a timer. Each
 * public operation returns at once, queues its work on a background task, and reports its outcome
 * only through one of the events. Every queued operation, the timer pass, Reset and StoreLogin
 * share one SemaphoreSlim, so at most one of them touches the HTTP client and the ServiceState at
 * a time. Most operations first log in again when the state is not active, then call a small set
 * of request helpers that return null, default or an empty list instead of throwing. Start must
 * run after StoreLogin, because LoginAsync posts the stored login.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Common.AlertService;
using System.Text;
using System.Net.Http.Headers;
using WPFLocalizeExtension.Engine;
using Newtonsoft.Json;
using System.Timers;
using System.Threading;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Requests;
using System.Web;

namespace ZalraVo.Terminal.AlertService
{
    /// <summary>
    /// Results are never returned from the public methods; callers subscribe to the events and read
    /// IsSuccess, ErrorMessage or the delivered DTOs there.
    /// </summary>
    public class AlertServiceClient
    {
        /// <summary>
        /// One per instance, so the BaseAddress and the Authorization header of one client never
        /// reach the requests of another.
        /// </summary>
        private readonly HttpClient HttpClient = new HttpClient();
        /// <summary>
        /// Applied only when reading responses, so deserialized DateTime values come back converted
        /// to UTC; outgoing JSON is serialized without these settings.
        /// </summary>
        private static readonly JsonSerializerSettings DateTimeSerializerSettings = new JsonSerializerSettings() { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
        private static string LoginUrlPath = "/api/v1/login/tts";
        private static string SpecificationUrlPath = "/api/v1/specification/info";
        private static string AlertSnapshotsUrlPath = "/api/v1/alerts/snapshot";
        private static string AlertsUrlPath = "/api/v1/alerts";
        /// <summary>
        /// Unlike the other paths this has no leading slash, and it goes only through DeleteAsync,
        /// which resolves it against BaseAddress itself: with a base address whose path is /svc/,
        /// "api/v1/alerts" gives /svc/api/v1/alerts, while "/api/v1/alerts" would replace the base
        /// path and give /api/v1/alerts.
        /// </summary>
        private static string AlertsDeleteUrlPath = "api/v1/alerts";
        private static string AlertsEmailUrlPath = "/api/v1/email";
        private static string AlertsEmailTestUrlPath = "/api/v1/email/test";
        private static string AlertsTelegramUrlPath = "/api/v1/telegram";
        private static string AlertsTelegramTestUrlPath = "/api/v1/telegram/test";
        private static string AlertsTestUrlPath = "/api/v1/alerts/test";
        private static string UserSettingsUrlPath = "/api/v1/settings/tts";
        private static string PostMessageMediaType = "application/json";
        /// <summary>
        /// Minimum number of seconds between two snapshot fetches; the timer ticks more often and
        /// only fetches once this much time has passed.
        /// </summary>
        private int _checkUpdateIntervalInSeconds;
        /// <summary>
        /// Created once in InitTimer, started by Start only after the first login and full alert
        /// load, and stopped by Reset.
        /// </summary>
        private System.Timers.Timer _getAlertSnapshotsTimer;
        public ServiceState State => _state;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public event EventHandler<AlertServiceAlertsEventArgs> AllAlertsEvent = (e, @as) => { };
        public event EventHandler<AlertServiceAlertEventArgs> AlertAddedEvent = (e, @as) => { };
        public event EventHandler<AlertServiceAlertEventArgs> AlertModifiedEvent = (e, @as) => { };
        public event EventHandler<AlertServiceAlertEventArgs> AlertRemovedEvent = (e, @as) => { };
        public event EventHandler<AlertServiceAlertSnapshotsEventArgs> AlertSnapshotsEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> AlertTestedEvent = (e, @as) => { };
        public event EventHandler<AlertServiceEmailSettingsEventArgs> EmailSettingsEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> EmailModifiedEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> EmailDeletedEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> EmailTestedEvent = (e, @as) => { };
        public event EventHandler<AlertServiceTelegramSettingsEventArgs> TelegramSettingsEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> TelegramModifiedEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> TelegramDeletedEvent = (e, @as) => { };
        public event EventHandler<OperationResultEventArgs> TelegramTestedEvent = (e, @as) => { };
        public event EventHandler<AlertServiceUserSettingsEventArgs> UserSettingsEvent = (e, @as) => { };
        public event EventHandler<AlertServiceUserSettingsModifiedEventArgs> UserSettingsModifiedEvent = (e, @as) => { };
        /// <summary>
        /// Capacity of one makes it a mutex; the background tasks take it with WaitAsync, while
        /// Reset and StoreLogin take it with a blocking Wait, so those two block their caller until
        /// any running request finishes.
        /// </summary>
        private readonly SemaphoreSlim _locker = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Every event is raised through this sequencer rather than by calling the handlers
        /// directly inside the locked code.
        /// </summary>
        private readonly TaskSequencer _taskSequencer = new TaskSequencer();
        private ServiceState _state = new ServiceState();
        /// <summary>
        /// Starts at construction time in UTC, so the first snapshot fetch waits a full update
        /// interval after the client is created.
        /// </summary>
        private DateTime _lastSnapshotTime = DateTime.Now.ToUniversalTime();

        /// <summary>
        /// An empty or unparsable address leaves BaseAddress null; every request helper then skips
        /// the network call, so the client stays usable but each operation ends in its
        /// "unavailable" or empty result.
        /// </summary>
        public AlertServiceClient(string serviceAddress, int checkUpdateIntervalInSeconds)
        {
            if (string.IsNullOrEmpty(serviceAddress))
            {
                LoggerClass.Instance.Debug(LogSource.AlertService, "Empty Alert service address");
            }
            else
            {
                // Both parsing a relative or malformed string and assigning a non-absolute Uri to
                // BaseAddress throw, and both are caught here.
                try
                {
                    HttpClient.BaseAddress = new Uri(serviceAddress);
                }
                catch (Exception e)
                {
                    // Set back to null so the helpers' BaseAddress checks see a plain "no service"
                    // state after a failed assignment.
                    HttpClient.BaseAddress = null;
                    LoggerClass.Instance.DebugFormat(LogSource.AlertService, "{0}: Exception occured. Error: {1}", this, e.Message);
                }
            }
            _checkUpdateIntervalInSeconds = checkUpdateIntervalInSeconds;
            // The timer is only created here; nothing polls until Start runs.
            InitTimer();
        }

        /// <summary>
        /// Guarded by the null check so a second call cannot attach the Elapsed handler twice.
        /// </summary>
        private void InitTimer()
        {
            if (_getAlertSnapshotsTimer == null)
            {
                _getAlertSnapshotsTimer = new System.Timers.Timer();
                _getAlertSnapshotsTimer.Elapsed += GetAlertSnapshotsTimerOnTick;
                // 3000 ms is the polling tick, not the snapshot period; with
                // _checkUpdateIntervalInSeconds = 10 the check fails at 3, 6 and 9 seconds and
                // fetches at about 12, and a value of 0 or less fetches on every tick.
                _getAlertSnapshotsTimer.Interval = 3000;
            }
        }

        /// <summary>
        /// Runs on a timer thread; the real work is pushed onto a task that waits for the shared
        /// lock, so a tick never interleaves with a user operation.
        /// </summary>
        private void GetAlertSnapshotsTimerOnTick(object sender, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    // The timer is stopped while the locked work runs and restarted only after it,
                    // so the next 3-second gap counts from the end of each pass rather than from
                    // its start.
                    _getAlertSnapshotsTimer.Stop();

                    // Re-login is driven by ServiceState, so the timer also keeps the session
                    // alive, not only the snapshots.
                    if (_state.IsTimeToReconnect)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        // Strict comparison in UTC: the fetch happens only when more than the
                        // interval has passed since the last fetch finished.
                        if (_lastSnapshotTime + new TimeSpan(0, 0, _checkUpdateIntervalInSeconds) < DateTime.Now.ToUniversalTime())
                        {
                            await Task.Run(GetAlertSnapshotsAsync);
                            // Updated after the fetch completes whether or not it returned data,
                            // so a failing service is retried no sooner than one interval later.
                            _lastSnapshotTime = DateTime.Now.ToUniversalTime();
                        }
                    }

                    _getAlertSnapshotsTimer.Start();
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        /// <summary>
        /// Takes the lock so a login in progress never reads a half-replaced login, and stores the
        /// result of Clone instead of the caller's object.
        /// </summary>
        public void StoreLogin(LoginInfo login)
        {
            _locker.Wait();
            try
            {
                _state.Login = (LoginInfo)login.Clone();
            }
            finally
            {
                _locker.Release();
            }
        }

        /// <summary>
        /// Reset runs synchronously on the caller's thread before the login is queued, so the old
        /// session and timer are gone by the time Start returns.
        /// </summary>
        public void Start()
        {
            Reset();

            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    // Order matters: GetAllAlerts needs the Bearer header that LoginAsync sets,
                    // and the timer is started only after both so the first snapshot poll runs on
                    // a logged-in client.
                    await Task.Run(LoginAsync);
                    await Task.Run(GetAllAlerts);

                    _getAlertSnapshotsTimer.Start();
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        /// <summary>
        /// Clearing the Authorization header makes later requests anonymous until LoginAsync
        /// succeeds again.
        /// </summary>
        public void Reset()
        {
            _locker.Wait();
            try
            {
                _getAlertSnapshotsTimer.Stop();
                _state.Reset();
                HttpClient.DefaultRequestHeaders.Authorization = null;
            }
            finally
            {
                _locker.Release();
            }
        }

        /// <summary>
        /// Does nothing when the state is already active, so repeated calls do not create new
        /// sessions.
        /// </summary>
        public void Login()
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        /// <summary>
        /// Must run while the lock is held, since it reads _state.Login and changes both the state
        /// and the shared Authorization header.
        /// </summary>
        private async Task LoginAsync()
        {
            var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceLogin", null));
            // The stored login is wrapped in LoginPostMessage before serializing, so the wire
            // format is that type's, not LoginInfo's.
            var jsonContent = JsonConvert.SerializeObject(new LoginPostMessage(_state.Login));
            var response = await GetObjectByPostAsync<LoginResponse>(LoginUrlPath, request, jsonContent);
            var specificationResponse = new SpecificationInfoDto();
            // A null response, from a failed request, a missing base address or a non-success
            // status, counts the same as an empty token.
            if (!string.IsNullOrEmpty(response?.Token))
            {
                // Set on DefaultRequestHeaders so every later request of this instance, including
                // the specification call just below, carries the token.
                HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Token);
                specificationResponse = await GetObjectByGetAsync<SpecificationInfoDto>(SpecificationUrlPath, request);
            }
            // Always called, even after a failed login, with a null response and an empty
            // SpecificationInfoDto, so ServiceState can record the failure.
            _state.Init(response, specificationResponse);
        }

        private async Task GetAlertSnapshotsAsync()
        {
            var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceGetAlertSnapshots", null));
            var snapshots = await GetObjectListByGetAsync<AlertSnapshotDto>(AlertSnapshotsUrlPath, request);
            // An empty list is also dispatched when the request fails, because the list helper
            // never returns null.
            DispatchAlertSnapshotsUpdate(snapshots);
        }

        /// <summary>
        /// Unlike the other operations it does not log in first; if the session is inactive, the
        /// request goes out without a token.
        /// </summary>
        public void RequestAllAlerts()
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    await Task.Run(GetAllAlerts);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        private async Task GetAllAlerts()
        {
            var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceRequestAllAlerts", null));
            var alerts = await GetObjectListByGetAsync<AlertDto>(AlertsUrlPath, request);
            // Subscribers receive the full alert list, or an empty one on any failure.
            DispatchAlertsUpdate(alerts);
        }

        /// <summary>
        /// alertToStr is appended to the localized operation name only to describe the request in
        /// the log.
        /// </summary>
        public void AddAlert(ServiceAlertToAdd alert, string alertToStr)
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    var request = new Request($"{LocalizeDictionary.GetLocalizedString("Strings", "alertServiceCreateNewAlert", null)}. {alertToStr}");
                    // A lazy re-login: if the session has dropped, one login attempt is made
                    // before the request.
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    // If that attempt also fails, the request is logged as TimeOut through
                    // LogOperationResult with a null response and no event is raised.
                    if (_state.IsActive)
                    {
                        var jsonContent = JsonConvert.SerializeObject(alert);
#pragma warning disable CS8631 // The type cannot be used as type parameter in the generic type or method. Nullability of type argument doesn't match constraint type.
                        // The service's echo of the new alert is what subscribers get, so
                        // server-assigned fields such as its id reach them.
                        var response = await GetObjectByPostAsync<AlertDto>(AlertsUrlPath, request, jsonContent);
#pragma warning restore CS8631 // The type cannot be used as type parameter in the generic type or method. Nullability of type argument doesn't match constraint type.
                        // A failed POST yields null here and no AlertAddedEvent, so listeners
                        // learn of failure only from the log.
                        if (response != null)
                            DispatchAlertAdded(response);
                    }
                    else
                        LogOperationResult(request, null);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        public void ModifyAlert(ServiceAlertToModify alert, string alertToStr)
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    var request = new Request($"{LocalizeDictionary.GetLocalizedString("Strings", "alertServiceModifyAlert", null)}. {alertToStr}");
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var jsonContent = JsonConvert.SerializeObject(alert);
#pragma warning disable CS8631 // The type cannot be used as type parameter in the generic type or method. Nullability of type argument doesn't match constraint type.
                        // Uses PUT on the same path as AddAlert; only a successful response with a
                        // body produces AlertModifiedEvent.
                        var response = await GetObjectByPutAsync<AlertDto>(AlertsUrlPath, request, jsonContent);
#pragma warning restore CS8631 // The type cannot be used as type parameter in the generic type or method. Nullability of type argument doesn't match constraint type.
                        if (response != null)
                            DispatchAlertModified(response);
                    }
                    else
                        LogOperationResult(request, null);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        public void RemoveAlert(ServiceAlertToDelete alert, string alertToStr)
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    var request = new Request($"{LocalizeDictionary.GetLocalizedString("Strings", "alertServiceDeleteAlert", null)}. {alertToStr}");
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var json = JsonConvert.SerializeObject(alert);
                        // The response is only checked for its status, so the using disposes it at
                        // the end of this block.
                        using var response = await DeleteAsync(AlertsDeleteUrlPath, request, json);
                        if (response != null && response.IsSuccessStatusCode)
                            DispatchAlertDeleted(new AlertDto() { Id = alert.Id });
                    }
                    else
                        LogOperationResult(request, null);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        public void RequestEmailSettings()
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    // When login fails, subscribers still get EmailSettingsEvent, with null
                    // settings, so they can stop waiting.
                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceRequestEmailSettings", null));
                        // Returns null when the request fails or the body is empty.
                        var emailSettings = await GetObjectByGetAsync<EmailSettingsDto>(AlertsEmailUrlPath, request);
                        DispatchEmailSettings(emailSettings);
                    }
                    else
                        DispatchEmailSettings(null);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        public void ModifyServiceAlertsEmailSettings(EmailSettingsDto settings)
        {
            Task.Factory.StartNew(async () =>
            {
                // Declared before the try so the finally can report and dispose it even when login
                // or the request throws.
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceModifyEmailSettings", null));
                        var jsonContent = JsonConvert.SerializeObject(settings);
                        response = await PutAsync(AlertsEmailUrlPath, request, jsonContent);
                    }
                }
                finally
                {
                    // Order in the finally: the result is read into event arguments first, the
                    // lock is released next, and the response is disposed last; the event args
                    // hold only a bool and a string, so disposing afterwards does not affect
                    // subscribers.
                    DispatchModificationEmailSettings(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        public void DeleteServiceAlertsEmailSettings()
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceDeleteEmailSettings", null));
                        // Sends an empty JSON body; the setting to remove is implied by the path
                        // and the Bearer token.
                        response = await DeleteAsync(AlertsEmailUrlPath, request, string.Empty);
                    }
                }
                finally
                {
                    DispatchDeletingEmailSettings(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        public void TestEmailSettings(EmailSettingsDto settings)
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceTestEmailSettings", null));
                        // The test endpoint expects the settings wrapped in
                        // EmailSettingsDtoWrapper, unlike the modify call, which sends the DTO as
                        // is.
                        var jsonContent = JsonConvert.SerializeObject(new EmailSettingsDtoWrapper() { Settings = settings });
                        response = await PostAsync(AlertsEmailTestUrlPath, request, jsonContent);
                    }
                }
                finally
                {
                    DispatchTestingEmailSettings(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        /// <summary>
        /// Mirrors RequestEmailSettings: a failed login produces TelegramSettingsEvent with null
        /// settings.
        /// </summary>
        public void RequestTelegramSettings()
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceRequestTelegramSettings", null));
                        var telegramSettings = await GetObjectByGetAsync<TelegramSettingsDto>(AlertsTelegramUrlPath, request);
                        DispatchTelegramSettings(telegramSettings);
                    }
                    else
                        DispatchTelegramSettings(null);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        /// <summary>
        /// Same flow as the e-mail variant: PUT, then a success or failure event built from the
        /// status code in the finally.
        /// </summary>
        public void ModifyServiceAlertsTelegramSettings(TelegramSettingsDto settings)
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceModifyTelegramSettings", null));
                        var json = JsonConvert.SerializeObject(settings);
                        response = await PutAsync(AlertsTelegramUrlPath, request, json);
                    }
                }
                finally
                {
                    DispatchModificationTelegramSettings(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        /// <summary>
        /// Same flow as the e-mail delete, with an empty body against the Telegram path.
        /// </summary>
        public void DeleteServiceAlertsTelegramSettings()
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceDeleteTelegramSettings", null));
                        response = await DeleteAsync(AlertsTelegramUrlPath, request, string.Empty);
                    }
                }
                finally
                {
                    DispatchDeletingTelegramSettings(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        /// <summary>
        /// The settings are wrapped in TelegramSettingsDtoWrapper, matching the e-mail test
        /// request.
        /// </summary>
        public void TestTelegramSettings(TelegramSettingsDto settings)
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceTestTelegramSettings", null));
                        var json = JsonConvert.SerializeObject(new TelegramSettingsDtoWrapper() { Settings = settings });
                        response = await PostAsync(AlertsTelegramTestUrlPath, request, json);
                    }
                }
                finally
                {
                    DispatchTestingTelegramSettings(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        /// <summary>
        /// Posts a not-yet-saved alert to the test endpoint; only the status code matters, and the
        /// reply body is not read.
        /// </summary>
        public void TestAlert(ServiceAlertToAdd alert, string alertToStr)
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request($"{LocalizeDictionary.GetLocalizedString("Strings", "alertServiceTestAlert", null)}. {alertToStr}");
                        var jsonContent = JsonConvert.SerializeObject(alert);
                        response = await PostAsync(AlertsTestUrlPath, request, jsonContent);
                    }
                }
                finally
                {
                    DispatchTestingAlert(response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        /// <summary>
        /// Same lazy login and null-on-failure dispatch as the e-mail and Telegram settings
        /// requests.
        /// </summary>
        public void RequestUserSettings()
        {
            Task.Factory.StartNew(async () =>
            {
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceRequestUserSettings", null));
                        var userSettings = await GetObjectByGetAsync<UserSettingsDto>(UserSettingsUrlPath, request);
                        DispatchUserSettings(userSettings);
                    }
                    else
                        DispatchUserSettings(null);
                }
                finally
                {
                    _locker.Release();
                }
            });
        }

        /// <summary>
        /// Uses POST, not PUT, and the event carries both the status and whatever settings the
        /// service sent back.
        /// </summary>
        public void ModifyServiceAlertsUserSettings(UserSettingsDto settings)
        {
            Task.Factory.StartNew(async () =>
            {
                HttpResponseMessage? response = null;
                // Stays null when login fails, the request fails, or deserialization throws; the
                // finally still dispatches it.
                UserSettingsDto? outputSettings = null;
                await _locker.WaitAsync();
                try
                {
                    if (!_state.IsActive)
                        await Task.Run(LoginAsync);

                    if (_state.IsActive)
                    {
                        var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "alertServiceModifyUserSettings", null));
                        var json = JsonConvert.SerializeObject(settings);
                        response = await PostAsync(UserSettingsUrlPath, request, json);

                        if (response != null)
                        {
                            // The body is read whatever the status code, so an error body that is
                            // not valid settings JSON throws, and the finally then reports the
                            // status with null settings.
                            var content = await response.Content.ReadAsStringAsync();
                            outputSettings = JsonConvert.DeserializeObject<UserSettingsDto>(content, DateTimeSerializerSettings);
                        }
                    }
                }
                finally
                {
                    // Receives the parsed settings next to the response so listeners can apply the
                    // values the service returned.
                    DispatchModificationUserSettings(outputSettings, response);
                    _locker.Release();
                    response?.Dispose();
                }
            });
        }

        /// <summary>
        /// Every Dispatch method follows this shape: build the event args, then enqueue a callback
        /// that casts the state object back and raises the event.
        /// </summary>
        private void DispatchAlertsUpdate(List<AlertDto> alerts)
        {
            var e = new AlertServiceAlertsEventArgs()
            {
                Alerts = alerts
            };
            // The args are passed as the callback's state object rather than captured, and the as
            // cast recovers their type inside the callback.
            _taskSequencer.Enqueue(new ContextCallback(obj => AllAlertsEvent(this, obj as AlertServiceAlertsEventArgs)), e);
        }

        private void DispatchAlertAdded(AlertDto alert)
        {
            var e = new AlertServiceAlertEventArgs()
            {
                Alert = alert
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => AlertAddedEvent(this, obj as AlertServiceAlertEventArgs)), e);
        }

        private void DispatchAlertModified(AlertDto alert)
        {
            var e = new AlertServiceAlertEventArgs()
            {
                Alert = alert
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => AlertModifiedEvent(this, obj as AlertServiceAlertEventArgs)), e);
        }

        /// <summary>
        /// Raises AlertRemovedEvent; the name differs from the event but the method is used only
        /// for deletion.
        /// </summary>
        private void DispatchAlertDeleted(AlertDto alert)
        {
            var e = new AlertServiceAlertEventArgs()
            {
                Alert = alert
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => AlertRemovedEvent(this, obj as AlertServiceAlertEventArgs)), e);
        }

        /// <summary>
        /// Called from every timer pass that fetches, with an empty list when the fetch fails.
        /// </summary>
        private void DispatchAlertSnapshotsUpdate(List<AlertSnapshotDto> snapshots)
        {
            var e = new AlertServiceAlertSnapshotsEventArgs()
            {
                Snapshots = snapshots
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => AlertSnapshotsEvent(this, obj as AlertServiceAlertSnapshotsEventArgs)), e);
        }

        /// <summary>
        /// settings may be null, either from a failed login or from a failed GET.
        /// </summary>
        private void DispatchEmailSettings(EmailSettingsDto settings)
        {
            var e = new AlertServiceEmailSettingsEventArgs()
            {
                Settings = settings
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => EmailSettingsEvent(this, obj as AlertServiceEmailSettingsEventArgs)), e);
        }

        /// <summary>
        /// The six response-based Dispatch methods share this logic: a null response means the
        /// service was not reached, a non-success status gives a message with the status code, and
        /// a success leaves ErrorMessage empty.
        /// </summary>
        private void DispatchModificationEmailSettings(HttpResponseMessage? response)
        {
            bool isSuccess;
            string? errorMessage = string.Empty;
            // Null comes from a missing base address, a failed login, or an exception caught in
            // the request helper.
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "modifyAlertServiceEmailError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                // For a 404 the message reads as the localized error, then the localized "status
                // code" label, then "= NotFound", since StatusCode prints as its enum name.
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "modifyAlertServiceEmailError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => EmailModifiedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// Same rules as DispatchModificationEmailSettings, with the delete error text and
        /// EmailDeletedEvent.
        /// </summary>
        private void DispatchDeletingEmailSettings(HttpResponseMessage? response)
        {
            bool isSuccess;
            string errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "deleteAlertServiceEmailError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "deleteAlertServiceEmailError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => EmailDeletedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// Same rules, with the e-mail test error text and EmailTestedEvent.
        /// </summary>
        private void DispatchTestingEmailSettings(HttpResponseMessage? response)
        {
            bool isSuccess;
            string errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "testAlertServiceEmailError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "testAlertServiceEmailError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => EmailTestedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// settings may be null after a failed login or request.
        /// </summary>
        private void DispatchTelegramSettings(TelegramSettingsDto settings)
        {
            var e = new AlertServiceTelegramSettingsEventArgs()
            {
                Settings = settings
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => TelegramSettingsEvent(this, obj as AlertServiceTelegramSettingsEventArgs)), e);
        }

        /// <summary>
        /// Same rules as the e-mail modify result, with the Telegram texts and
        /// TelegramModifiedEvent.
        /// </summary>
        private void DispatchModificationTelegramSettings(HttpResponseMessage? response)
        {
            bool isSuccess;
            string? errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "modifyAlertServiceTelegramError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "modifyAlertServiceTelegramError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => TelegramModifiedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// Same rules, with the Telegram delete texts and TelegramDeletedEvent.
        /// </summary>
        private void DispatchDeletingTelegramSettings(HttpResponseMessage? response)
        {
            bool isSuccess;
            string errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "deleteAlertServiceTelegramError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "deleteAlertServiceTelegramError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => TelegramDeletedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// Same rules, with the Telegram test texts and TelegramTestedEvent.
        /// </summary>
        private void DispatchTestingTelegramSettings(HttpResponseMessage? response)
        {
            bool isSuccess;
            string errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "testAlertServiceTelegramError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "testAlertServiceTelegramError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => TelegramTestedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// Same rules, reporting an alert test through AlertTestedEvent.
        /// </summary>
        private void DispatchTestingAlert(HttpResponseMessage? response)
        {
            bool isSuccess;
            string errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "testServiceAlertError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if(!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "testServiceAlertError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new OperationResultEventArgs()
            {
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => AlertTestedEvent(this, obj as OperationResultEventArgs)), e);
        }

        /// <summary>
        /// settings may be null after a failed login or request.
        /// </summary>
        private void DispatchUserSettings(UserSettingsDto settings)
        {
            var e = new AlertServiceUserSettingsEventArgs()
            {
                Settings = settings
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => UserSettingsEvent(this, obj as AlertServiceUserSettingsEventArgs)), e);
        }

        /// <summary>
        /// Success depends only on the status code; settings may be null even when IsSuccess is
        /// true, if the body could not be parsed.
        /// </summary>
        private void DispatchModificationUserSettings(UserSettingsDto settings, HttpResponseMessage response)
        {
            bool isSuccess;
            string errorMessage = string.Empty;
            if (response == null)
            {
                isSuccess = false;
                errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "modifyAlertServiceUserSettingsError", null)} {LocalizeDictionary.GetLocalizedString("Strings", "alertServiceIsUnavailable", null)}";
            }
            else
            {
                isSuccess = response.IsSuccessStatusCode;
                if (!isSuccess)
                    errorMessage = $"{LocalizeDictionary.GetLocalizedString("Strings", "modifyAlertServiceUserSettingsError", null)}. {LocalizeDictionary.GetLocalizedString("Strings", "statusCode", null)} = {response.StatusCode}";
            }
            var e = new AlertServiceUserSettingsModifiedEventArgs()
            {
                Settings = settings,
                IsSuccess = isSuccess,
                ErrorMessage = errorMessage
            };
            _taskSequencer.Enqueue(new ContextCallback(obj => UserSettingsModifiedEvent(this, obj as AlertServiceUserSettingsModifiedEventArgs)), e);
        }

        /// <summary>
        /// Never returns null: a missing base address, an exception or a body of "null" all give an
        /// empty list.
        /// </summary>
        public async Task<List<T>> GetObjectListByGetAsync<T>(string url, Request request)
        {
            List<T>? objectsList = null;
            string? encodedUrl = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    // Escapes characters such as spaces in the path; the constant paths used here
                    // contain none, so they pass through unchanged.
                    encodedUrl = HttpUtility.UrlPathEncode(url);

                    using var response = await HttpClient.GetAsync(encodedUrl);
                    // The status code is not checked: an error body is parsed too, and if it is
                    // not a JSON array the resulting exception is caught below and the caller gets
                    // an empty list.
                    objectsList = JsonConvert.DeserializeObject<List<T>>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                }
                catch (Exception e)
                {
                    // GET helpers call LogOperationResult nowhere, so request.Result is set only
                    // here on failure and a successful GET is not logged.
                    HandleExceptions(e, request);
                }
            }
            return objectsList ?? new List<T>();
        }

        /// <summary>
        /// Returns default(T), null for reference types, when there is no base address, the request
        /// throws or the body cannot be parsed; like the list variant it does not check the status
        /// code.
        /// </summary>
        public async Task<T> GetObjectByGetAsync<T>(string url, Request request)
        {
            T objectResponse = default(T);
            string? encodedUrl = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    encodedUrl = HttpUtility.UrlPathEncode(url);

                    using var response = await HttpClient.GetAsync(encodedUrl);
                    objectResponse = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }
            return objectResponse;
        }

        /// <summary>
        /// Logs the outcome and parses the body only for a success status, so a non-success reply
        /// returns default(T) without any parse attempt.
        /// </summary>
        private async Task<T> GetObjectByPostAsync<T>(string url, Request request, string json)
        {
            T objectResponse = default(T);
            string? encodedUrl = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    encodedUrl = HttpUtility.UrlPathEncode(url);

                    using var requestContent = new StringContent(json, Encoding.UTF8, PostMessageMediaType);
                    using var response = await HttpClient.PostAsync(encodedUrl, requestContent);
                    LogOperationResult(request, response);
                    // response cannot be null after a completed PostAsync, so the check only
                    // guards the status.
                    if (response != null && response.IsSuccessStatusCode)
                        objectResponse = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }
            return objectResponse;
        }

        /// <summary>
        /// Unlike GetObjectByPostAsync it returns the raw response undisposed; the caller owns it,
        /// and every caller here disposes it in its finally.
        /// </summary>
        private async Task<HttpResponseMessage?> PostAsync(string url, Request request, string json)
        {
            HttpResponseMessage? response = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    string? encodedUrl = HttpUtility.UrlPathEncode(url);

                    var content = new StringContent(json, Encoding.UTF8, PostMessageMediaType);
                    // Non-success statuses do not throw, so they come back as a response; only
                    // network errors and timeouts land in the catch and turn into null.
                    response = await HttpClient.PostAsync(encodedUrl, content);
                    LogOperationResult(request, response);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }
            return response;
        }

        /// <summary>
        /// PUT counterpart of PostAsync with the same ownership rule: the caller disposes the
        /// returned response.
        /// </summary>
        private async Task<HttpResponseMessage?> PutAsync(string url, Request request, string json)
        {
            HttpResponseMessage? response = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    string? encodedUrl = HttpUtility.UrlPathEncode(url);

                    var content = new StringContent(json, Encoding.UTF8, PostMessageMediaType);
                    response = await HttpClient.PutAsync(encodedUrl, content);
                    LogOperationResult(request, response);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }
            return response;
        }

        /// <summary>
        /// PUT counterpart of GetObjectByPostAsync: the body is parsed only for a success status,
        /// and the response is disposed here.
        /// </summary>
        private async Task<T> GetObjectByPutAsync<T>(string url, Request request, string json)
        {
            T objectResponse = default(T);
            string? encodedUrl = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    encodedUrl = HttpUtility.UrlPathEncode(url);

                    using var requestContent = new StringContent(json, Encoding.UTF8, PostMessageMediaType);
                    using var response = await HttpClient.PutAsync(encodedUrl, requestContent);
                    LogOperationResult(request, response);
                    if (response != null && response.IsSuccessStatusCode)
                        objectResponse = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), DateTimeSerializerSettings);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }
            return objectResponse;
        }


        /// <summary>
        /// Builds the request by hand because HttpClient.DeleteAsync takes no body, and the alert
        /// delete needs the alert as JSON in the body.
        /// </summary>
        private async Task<HttpResponseMessage?> DeleteAsync(string url, Request request, string json)
        {
            HttpResponseMessage? response = null;
            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    string encodedUrl = HttpUtility.UrlPathEncode(url);
                    // SendAsync is given an absolute URI, so the address is combined with
                    // BaseAddress here; a path without a leading slash stays under the base path.
                    Uri deleteUrl = new Uri(HttpClient.BaseAddress, encodedUrl);
                    HttpRequestMessage httpRequestMessage = new HttpRequestMessage
                    {
                        Method = HttpMethod.Delete,
                        RequestUri = deleteUrl,
                        Content = new StringContent(json, Encoding.UTF8, PostMessageMediaType)
                    };

                    // Goes through the same client, so the Bearer header from the default request
                    // headers is added here too.
                    response = await HttpClient.SendAsync(httpRequestMessage);
                    LogOperationResult(request, response);
                }
                catch (Exception e)
                {
                    HandleExceptions(e, request);
                }
            }
            return response;
        }

        /// <summary>
        /// Marks the request failed with the exception text before logging, so the request object's
        /// ToString reflects the failure if it is logged later.
        /// </summary>
        private static void HandleExceptions(Exception e, Request request)
        {
            request.Result = RequestResult.Failure;
            request.Message = e.Message;
            LogException(e);
        }

        /// <summary>
        /// One level of inner exception is included; deeper ones are not written.
        /// </summary>
        private static void LogException(Exception e)
        {
            var message = new StringBuilder("AlertService: An exception occurred.");
            message.AppendFormat("\nException: {0} Source: {1}", e.Message, e.Source);
            message.AppendFormat("\nStackTrace: {0}", e.StackTrace);
            if (e.InnerException != null)
            {
                message.AppendFormat("\nInner Exception: {0} Source: {1}", e.InnerException.Message, e.InnerException.Source);
                message.AppendFormat("\nStackTrace: {0}", e.InnerException.StackTrace);
            }
            LoggerClass.Instance.Debug(LogSource.AlertService, message.ToString());
        }

        /// <summary>
        /// A null response is recorded as TimeOut and logged at Info; it reaches here when a caller
        /// passes null after a failed login.
        /// </summary>
        private static void LogOperationResult(Request request, HttpResponseMessage response)
        {
            if (response == null)
            {
                request.Result = RequestResult.TimeOut;
                LoggerClass.Instance.Info(LogSource.AlertService, request.ToString());
                return;
            }

            // Success goes to Debug, while a non-success status goes to Warn with the status code
            // appended, so failures remain visible at higher log levels.
            if (response.IsSuccessStatusCode)
            {
                request.Result = RequestResult.Success;
                LoggerClass.Instance.Debug(LogSource.AlertService, request.ToString());
            }
            else
            {
                request.Result = RequestResult.Failure;
                LoggerClass.Instance.Warn(LogSource.AlertService, $"{request}. {response.StatusCode}");
            }
        }
    }
}
