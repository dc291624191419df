/*
 * Talks to the Mobile Hub HTTP API. Init builds an HttpClient on a shared pooled handler and
 * fetches the server list. The public Request methods start background work that builds URLs,
 * fetches and deserializes JSON, and hands the results to subscribers through events that each
 * Dispatch method queues on the shared _taskSequencer. Every fetch goes through a Get/Post helper
 * that logs the call, records success or failure on a Request object and returns an empty or
 * default result instead of throwing. Init must run before any other method, because every helper
 * reads HttpClient.BaseAddress.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.FinancialDataService.Converters;
using ZalraVo.Terminal.Logger;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.FinancialDataService;

public class MobileHubServiceClient
{
    /// <summary>
    /// Init applies this as HttpClient.Timeout, so a request that runs longer than 20 seconds is
    /// aborted and ends in the helpers' exception path, marked as Failure.
    /// </summary>
    private readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(20);
    private readonly TaskSequencer _taskSequencer = new TaskSequencer();

    /// <summary>
    /// Each event starts with an empty handler, so Invoke in the Dispatch methods works even when
    /// nothing has subscribed.
    /// </summary>
    public event EventHandler<MobileHubServerInfosEventArgs> ServerInfosEvent = delegate { };
    public event EventHandler<MobileHubSymbolGroupsEventArgs> SymbolGroupsEvent = delegate { };
    public event EventHandler<MobileHubSentimentsEventArgs> SymbolSentimentsEvent = delegate { };
    public event EventHandler<MobileHubConfigurationsEventArgs> DefaultConfigurationsEvent = delegate { };

    #region JSON serialization settings

    /// <summary>
    /// The helpers' default settings, which convert parsed DateTime values to UTC.
    /// </summary>
    private static readonly JsonSerializerSettings DateTimeSerializerSettings = new JsonSerializerSettings
    {
        DateTimeZoneHandling = DateTimeZoneHandling.Utc
    };

    /// <summary>
    /// Used for configuration responses. Besides UTC dates, it routes each MobileHubSetting through
    /// MobileHubSettingsConverter, so each setting becomes a typed subclass chosen by the JSON type
    /// of its value.
    /// </summary>
    private static readonly JsonSerializerSettings MobileHubConfigSerializerSettings = new JsonSerializerSettings
    {
        DateTimeZoneHandling = DateTimeZoneHandling.Utc,
        Converters = new List<JsonConverter>
        {
            new MobileHubSettingsConverter()
        }
    };

    #endregion

    #region URLs

    private static string ServerInfosUrlPath = "/api/symbolGroups";
    private static string SymbolGroupsUrl = "/api/allsymbolsIndicator";
    private static string TerminalConfigurationsV2Url = "/api/v2/terminal/configurations";
    /// <summary>
    /// V3 takes a POST body and is probed first in RequestDefaultConfigurations. V2 takes a GET
    /// query string and serves as the fallback.
    /// </summary>
    private static string TerminalConfigurationsV3Url = "/api/v3/terminal/configurations";

    #endregion

    private const string WinTerminalApplicationType = "winterminal";
    private static string PostMessageMediaType = "application/json";

    private HttpClient HttpClient;
    /// <summary>
    /// Shared by every instance and by every client that Init creates. Init passes disposeHandler
    /// false, so disposing an old HttpClient leaves this handler and its pooled connections usable.
    /// </summary>
    private static SocketsHttpHandler HttpHandler = HttpClientExtensions.CreatePooledConnectionHandler();

    #region Method implementation

    public void Init(string mobileHubApiAddress)
    {
        try
        {
            LoggerClass.Instance.DebugFormat(LogSource.MobileHub, "Initializing API Hub Client with address '{0}'.", mobileHubApiAddress);
            // The old client is kept aside and disposed only after the field points at the newly
            // configured client.
            var prevHttpClient = HttpClient;
            HttpClient = new HttpClient(HttpHandler, false);
            HttpClient.BaseAddress = new Uri(mobileHubApiAddress);
            HttpClient.Timeout = RequestTimeout;

            prevHttpClient?.Dispose();
        }
        catch (Exception exception)
        {
            // A null BaseAddress makes every later helper call skip the network and return an
            // empty or default result. For example, an address that is not an absolute URI makes
            // new Uri throw and lands here.
            HttpClient.BaseAddress = null;
            LoggerClass.Instance.DebugFormat(LogSource.MobileHub, "{0}: Exception occurred. Error: {1}", this, exception.Message);
        }

        // The server list is requested even when setup failed. In that case the helper returns an
        // empty list, and subscribers get ServerInfosEvent with no servers.
        Task.Factory.StartNew(async () =>
        {
            var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestServerInfoList"));
            var serverInfos = await GetObjectsListByGetAsync<MobileHubServer>(ServerInfosUrlPath, request);
            DispatchServerInfos(serverInfos);
        });
    }

    /// <summary>
    /// Fetches the selected symbol groups and then the sentiments on one background task, so the
    /// two results are dispatched in that order. The caller returns at once.
    /// </summary>
    public void RequestAllSymbolGroupsAndSentiments(MobileHubSymbolGroupsUpdates requestType, string serverName, int symbolCount)
    {
        Task.Factory.StartNew(async () =>
        {
            await RequestSymbolGroupsInternal(requestType, serverName, symbolCount); // Start only after first send is executed
            await RequestSymbolSentimentsInternal(serverName);
        });
    }

    public void RequestSymbolGroups(MobileHubSymbolGroupsUpdates requestType, string serverName, int symbolCount)
    {
        Task.Factory.StartNew(async () => await RequestSymbolGroupsInternal(requestType, serverName, symbolCount));
    }

    public void RequestSymbolSentiments(string serverName)
    {
        Task.Factory.StartNew(async () => await RequestSymbolSentimentsInternal(serverName));
    }

    /// <summary>
    /// Requests only the groups whose flag is set in requestType, one after another, and dispatches
    /// them together in one event. Groups that were not requested stay null, while requested ones
    /// are at least an empty list. Example: serverName Demo and symbolCount 10 give
    /// /api/allsymbolsIndicator/Demo/tradingVolume/10/false/daily for the most traded group.
    /// </summary>
    private async Task RequestSymbolGroupsInternal(MobileHubSymbolGroupsUpdates requestType, string serverName, int symbolCount)
    {
        List<MobileHubSymbol> mostTraded = null;
        List<MobileHubSymbol> topRisers = null;
        List<MobileHubSymbol> topFallers = null;
        List<MobileHubSymbol> mostVolatile = null;

        if (requestType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.MostTraded))
        {
            var mostTradedUrl = $"{SymbolGroupsUrl}/{serverName}/tradingVolume/{symbolCount}/false/daily";
            var mostTradedRequest = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestMostTradedSymbols"));
            mostTraded = await GetObjectsListByGetAsync<MobileHubSymbol>(mostTradedUrl, mostTradedRequest);
        }

        if (requestType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.TopRisers))
        {
            var topRisersUrl = $"{SymbolGroupsUrl}/{serverName}/change/{symbolCount}/false/daily";
            var topRisersRequest = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestTopRisersSymbols"));
            topRisers = await GetObjectsListByGetAsync<MobileHubSymbol>(topRisersUrl, topRisersRequest);
        }

        if (requestType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.TopFallers))
        {
            // Uses the same change metric as top risers. Only the boolean path segment differs:
            // true here, false for risers.
            var topFallersUrl = $"{SymbolGroupsUrl}/{serverName}/change/{symbolCount}/true/daily";
            var topFallersRequest = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestTopFallersSymbols"));
            topFallers = await GetObjectsListByGetAsync<MobileHubSymbol>(topFallersUrl, topFallersRequest);
        }

        if (requestType.IsSpecificSymbolGroupUpdateRequired(MobileHubSymbolGroupsUpdates.MostVolatile))
        {
            // Uses the d7 period segment instead of daily.
            var mostVolatileUrl = $"{SymbolGroupsUrl}/{serverName}/volatility/{symbolCount}/false/d7";
            var mostVolatileRequest = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestMostVolatileSymbols"));
            mostVolatile = await GetObjectsListByGetAsync<MobileHubSymbol>(mostVolatileUrl, mostVolatileRequest);
        }

        DispatchSymbolGroups(requestType, mostTraded, topRisers, topFallers, mostVolatile);
    }

    private async Task RequestSymbolSentimentsInternal(string serverName)
    {
        // Asks for a fixed 10000 symbols with the calculated segment. It takes no symbolCount
        // parameter.
        var symbolSentimentsUrl = $"{SymbolGroupsUrl}/{serverName}/sentiment/{10000}/false/calculated";
        var symbolSentimentsRequest = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestSentiments"));
        var mostTraded = await GetObjectsListByGetAsync<MobileHubSymbol>(symbolSentimentsUrl, symbolSentimentsRequest);
        DispatchSentiments(mostTraded);
    }

    /// <summary>
    /// Loads default terminal configurations on a background task. If the V3 endpoint exists, it
    /// POSTs a JSON ConfigurationRequest there; otherwise it GETs V2 with a query string, and
    /// settingNames are not sent. The result is null when a request fails, and it is dispatched
    /// either way along with the caller's token.
    /// </summary>
    public void RequestDefaultConfigurations(string brand, string serverName, long accountId, AccountingType accountType, List<string> settingNames, CancellationToken cancellationToken = default)
    {
        Task.Run(async () =>
        {
            var request = new Request(LocalizeDictionary.GetLocalizedString("Strings", "apiHubServiceRequestTerminalConfigurations"));
            MobileHubConfigurations mobileHubConfigurations;

            // Any status other than 404 counts as existing. A timeout, a network error or a
            // missing base address gives false and falls back to V2.
            var endpointExists = await CheckEnpointExistsAsync(TerminalConfigurationsV3Url, cancellationToken);
            LoggerClass.Instance.DebugFormat(LogSource.MobileHub, $"API Hub Service. Terminal Configurations V3 method exists: {endpointExists}");

            if (endpointExists)
            {
                var postData = new BusinessObjects.MobileHub.ConfigurationRequest
                {
                    BrandId = brand,
                    ServerName = serverName,
                    Login = accountId.ToString(),
                    AccountType = GetAccountTypeString(accountType),
                    ApplicationType = WinTerminalApplicationType,
                    FieldNames = settingNames
                };
                var postDataString = JsonConvert.SerializeObject(postData);
                mobileHubConfigurations = await GetObjectByPostAsync<MobileHubConfigurations>(TerminalConfigurationsV3Url, request, postDataString, MobileHubConfigSerializerSettings, cancellationToken);
            }
            else
            {
                // Values go into the query unescaped, and the helper path-encodes the string
                // later. Example: brand B, server S and account 42 give
                // ?brandId=B&serverName=S&login=42&accountType= followed by the enum name.
                var url = $"{TerminalConfigurationsV2Url}?brandId={brand}&serverName={serverName}&login={accountId}&accountType={GetAccountTypeString(accountType)}";
                mobileHubConfigurations = await GetObjectAsync<MobileHubConfigurations>(url, request, MobileHubConfigSerializerSettings, cancellationToken);
            }

            DispatchDefaultConfigurations(mobileHubConfigurations, cancellationToken);
        });
    }

    /// <summary>
    /// The enum member name is the wire value for both V2 and V3.
    /// </summary>
    private string GetAccountTypeString(AccountingType accountType)
    {
        return accountType.ToString();
    }

    /// <summary>
    /// Never returns null. A missing base address, any exception (timeout, non-JSON body) or a JSON
    /// null body all give an empty list. The body is parsed whatever the status; a non-success
    /// status is only logged and recorded on request.
    /// </summary>
    public async Task<List<T>> GetObjectsListByGetAsync<T>(string url, Request request)
    {
        List<T> objectsList = null;
        string encodedPath = null;

        if (HttpClient.BaseAddress != null)
        {
            try
            {
                // UrlPathEncode escapes the path part before any ? and leaves a query string as it
                // is.
                encodedPath = HttpUtility.UrlPathEncode(url);
                LogRequestUrl(request, encodedPath);
                using var response = await HttpClient.GetAsync(encodedPath);
                // Sets request.Result from the status before the body is read. A later exception
                // overwrites it with Failure in HandleExceptions.
                LogOperationResult(request, response);
                var responseContent = await response.Content.ReadAsStringAsync();
                LogResponseContent(request, responseContent);
                objectsList = JsonConvert.DeserializeObject<List<T>>(responseContent, DateTimeSerializerSettings);
            }
            catch (Exception exception)
            {
                HandleExceptions(exception, request);
            }
        }

        return objectsList ?? new List<T>();
    }

    /// <summary>
    /// Single-object GET that returns default(T), which is null for classes, when no base address
    /// is set or anything throws. Like the list helper, it parses the body whatever the status. The
    /// token cancels the send but is not passed to the body read.
    /// </summary>
    public async Task<T> GetObjectAsync<T>(string url, Request request, JsonSerializerSettings settings = null, CancellationToken cancellationToken = default)
    {
        T obj = default(T);
        string encodedPath = null;

        if (HttpClient.BaseAddress != null)
        {
            try
            {
                encodedPath = HttpUtility.UrlPathEncode(url);
                LogRequestUrl(request, encodedPath);
                using var response = await HttpClient.GetAsync(encodedPath, cancellationToken);
                LogOperationResult(request, response);
                var responseContent = await response.Content.ReadAsStringAsync();
                LogResponseContent(request, responseContent);
                obj = JsonConvert.DeserializeObject<T>(responseContent, settings ?? DateTimeSerializerSettings);
            }
            catch (Exception exception)
            {
                HandleExceptions(exception, request);
            }
        }

        return obj;
    }

    /// <summary>
    /// Unlike the GET helpers, it parses the body only on a success status. Any other status, or an
    /// exception, returns default(T) with request.Result set to Failure.
    /// </summary>
    private async Task<T> GetObjectByPostAsync<T>(string url, Request request, string json, JsonSerializerSettings settings = null, CancellationToken cancellationToken = default)
    {
        T obj = default(T);
        string encodedPath = null;

        if (HttpClient.BaseAddress != null)
        {
            try
            {
                encodedPath = HttpUtility.UrlPathEncode(url);
                LogRequestUrl(request, encodedPath);
                using var requestContent = new StringContent(json, Encoding.UTF8, PostMessageMediaType);
                using var response = await HttpClient.PostAsync(encodedPath, requestContent, cancellationToken);
                LogOperationResult(request, response);
                if (response != null && response.IsSuccessStatusCode)
                {
                    var responseContent = await response.Content.ReadAsStringAsync();
                    LogResponseContent(request, responseContent);
                    obj = JsonConvert.DeserializeObject<T>(responseContent, settings ?? DateTimeSerializerSettings);
                }
            }
            catch (Exception exception)
            {
                HandleExceptions(exception, request);
            }
        }

        return obj;
    }

    /// <summary>
    /// Sends a plain GET without logging the URL. It returns true for any reply except 404,
    /// including other error codes, and false when no base address is set or the call throws.
    /// </summary>
    public async Task<bool> CheckEnpointExistsAsync(string url, CancellationToken cancellationToken = default)
    {
        if (HttpClient.BaseAddress != null)
        {
            try
            {
                var encodedPath = HttpUtility.UrlPathEncode(url);
                using var request = new HttpRequestMessage(HttpMethod.Get, encodedPath);
                using var response = await HttpClient.SendAsync(request, cancellationToken);
                return response.StatusCode != System.Net.HttpStatusCode.NotFound;
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }
        return false;
    }

    /// <summary>
    /// Each Dispatch method hands its event args to the sequencer as the state object and casts it
    /// back inside the callback before raising the event.
    /// </summary>
    private void DispatchServerInfos(List<MobileHubServer> serverInfos)
    {
        var eventArgs = new MobileHubServerInfosEventArgs
        {
            ServerInfos = serverInfos
        };

        _taskSequencer.Enqueue((obj) =>
        {
            ServerInfosEvent.Invoke(this, obj as MobileHubServerInfosEventArgs);
        }, eventArgs);
    }

    private void DispatchSymbolGroups(MobileHubSymbolGroupsUpdates updateType, List<MobileHubSymbol> mostTraded,
        List<MobileHubSymbol> topRisers, List<MobileHubSymbol> topFallers, List<MobileHubSymbol> mostVolatile)
    {
        var eventArgs = new MobileHubSymbolGroupsEventArgs(updateType)
        {
            MostTraded = mostTraded,
            TopRisers = topRisers,
            TopFallers = topFallers,
            MostVolatile = mostVolatile
        };

        _taskSequencer.Enqueue((obj) =>
        {
            SymbolGroupsEvent.Invoke(this, obj as MobileHubSymbolGroupsEventArgs);
        }, eventArgs);
    }

    private void DispatchSentiments(List<MobileHubSymbol> sentiments)
    {
        var eventArgs = new MobileHubSentimentsEventArgs
        {
            Sentiments = sentiments
        };

        _taskSequencer.Enqueue((obj) =>
        {
            SymbolSentimentsEvent.Invoke(this, obj as MobileHubSentimentsEventArgs);
        }, eventArgs);
    }

    /// <summary>
    /// The token travels inside the event args to subscribers, and a null configurations object is
    /// passed through unchanged.
    /// </summary>
    private void DispatchDefaultConfigurations(MobileHubConfigurations mobileHubConfigurations, CancellationToken cancellationToken)
    {
        var eventArgs = new MobileHubConfigurationsEventArgs(mobileHubConfigurations, cancellationToken);

        _taskSequencer.Enqueue((obj) =>
        {
            DefaultConfigurationsEvent.Invoke(this, obj as MobileHubConfigurationsEventArgs);
        }, eventArgs);
    }

    /// <summary>
    /// Marks the request as failed and stores the exception message. The fetch helpers use this,
    /// while the endpoint probe only logs.
    /// </summary>
    private static void HandleExceptions(Exception exception, Request request)
    {
        request.Result = RequestResult.Failure;
        request.Message = exception.Message;
        LogException(exception);
    }

    /// <summary>
    /// Writes the message, source and stack trace of the exception and of one level of inner
    /// exception. Deeper inner exceptions are not logged.
    /// </summary>
    private static void LogException(Exception exception)
    {
        var sb = new StringBuilder("API Hub service client: An exception occurred.");
        sb.AppendFormat("\nException: {0} Source: {1}", exception.Message, exception.Source);
        sb.AppendFormat("\nStackTrace: {0}", exception.StackTrace);
        if (exception.InnerException != null)
        {
            sb.AppendFormat("\nInner Exception: {0} Source: {1}", exception.InnerException.Message, exception.InnerException.Source);
            sb.AppendFormat("\nStackTrace: {0}", exception.InnerException.StackTrace);
        }
        LoggerClass.Instance.Debug(LogSource.MobileHub, sb.ToString());
    }

    /// <summary>
    /// Maps the response to request.Result. A null response gives Failure with a warning, a success
    /// status gives Success at debug level, and any other status gives Failure at error level with
    /// the status code.
    /// </summary>
    private static void LogOperationResult(Request request, HttpResponseMessage response)
    {
        if (response == null)
        {
            request.Result = RequestResult.Failure;
            LoggerClass.Instance.Warn(LogSource.MobileHub, request.ToString());
        }
        else if (response.IsSuccessStatusCode)
        {
            request.Result = RequestResult.Success;
            LoggerClass.Instance.Debug(LogSource.MobileHub, request.ToString());
        }
        else
        {
            request.Result = RequestResult.Failure;
            LoggerClass.Instance.Error(LogSource.MobileHub, $"{request}. {response.StatusCode}");
        }
    }

    private static void LogRequestUrl(Request request, string url)
    {
        LoggerClass.Instance.Debug(LogSource.MobileHub, $"{request}. Request URL: {url}");
    }

    /// <summary>
    /// Writes the full response body to the debug log, however large it is.
    /// </summary>
    private static void LogResponseContent(Request request, string responseContent)
    {
        LoggerClass.Instance.Debug(LogSource.MobileHub, $"{request}. Response: {responseContent}");
    }

    #endregion
}
