/*
 * Posts JSON search bodies to a crypto data service and turns the JSON reply into typed lists. The
 * constructor sets the client's base address once; GetAssetsAsync passes its search to a generic
 * POST helper that serializes the body, checks the status and deserializes the reply with UTC date
 * handling. Failures inside the helper are logged through LogException rather than thrown, so
 * callers get an empty list instead.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.FinancialDataService
{
    public class CryptoDataServiceClient
    {
        #region Constructor...

        /// <summary>
        /// Initializes a new instance of the <see cref="CryptoDataServiceClient"/> class.
        /// </summary>
        public CryptoDataServiceClient(string serviceAddress)
        {
            // An empty address leaves the base address null, so requests return empty lists.
            if (string.IsNullOrEmpty(serviceAddress))
            {
                LoggerClass.Instance.Debug(LogSource.FinancialDataServiceClient, "Empty crypto data service address");
                return;
            }

            // The Uri constructor throws on a malformed string; the catch leaves the base address
            // null, so later requests skip the network and return empty lists.
            try
            {
                HttpClient.BaseAddress = new Uri(serviceAddress);
            }
            catch (Exception e)
            {
                HttpClient.BaseAddress = null;
                LoggerClass.Instance.DebugFormat(LogSource.FinancialDataServiceClient, "{0}: Exception occurred. Error: {1}", this, e.Message);
            }
        }

        #endregion

        #region Public methods 

        public Task<List<CdsAsset>> GetAssetsAsync(CdsMultiAssetSearch search)
        {
            return GetObjectsListByPostAsync<CdsMultiAssetSearch, CdsAsset>(AssetsSearchUrlPath, search);
        }

        #endregion

        #region Private methods...

        /// <summary>
        /// Returns an empty list, never null, whether the request was skipped, failed or the reply
        /// deserialized to null.
        /// </summary>
        private async Task<List<TResult>> GetObjectsListByPostAsync<TBody, TResult>(string urlPath, TBody body)
        {
            List<TResult> objectsList = null;

            if (HttpClient.BaseAddress != null)
            {
                try
                {
                    var path = HttpUtility.UrlPathEncode(urlPath);
                    using (var requestContent = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, PostMessageMediaType))
                    {
                        using (var response = await HttpClient.PostAsync(path, requestContent))
                        {
                            // A non-success status throws here and lands in the catch, so the
                            // caller sees an empty list.
                            response.EnsureSuccessStatusCode();

                            // UTC handling makes deserialized dates come back as UTC.
                            objectsList = JsonConvert.DeserializeObject<List<TResult>>(await response.Content.ReadAsStringAsync(), JsonSerializerSettings);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }

            return objectsList ?? new List<TResult>();
        }

        /// <summary>
        /// Only one level of inner exception is written; deeper inner exceptions are dropped from
        /// the log.
        /// </summary>
        private static void LogException(Exception e)
        {
            StringBuilder sb = new StringBuilder("CryptoDataServiceClient: An exception occurred.");

            sb.AppendFormat("\nException: {0} Source: {1}", e.Message, e.Source);
            sb.AppendFormat("\nStackTrace: {0}", e.StackTrace);

            if (e.InnerException != null)
            {
                sb.AppendFormat("\nInner Exception: {0} Source: {1}", e.InnerException.Message, e.InnerException.Source);
                sb.AppendFormat("\nStackTrace: {0}", e.InnerException.StackTrace);
            }

            LoggerClass.Instance.Debug(LogSource.FinancialDataServiceClient, sb.ToString());
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Each instance owns its HttpClient, whose base address is set only in the constructor.
        /// </summary>
        private readonly HttpClient HttpClient = new HttpClient(HttpClientExtensions.CreatePooledConnectionHandler());
        private static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings() { DateTimeZoneHandling = DateTimeZoneHandling.Utc };
        private static string PostMessageMediaType = "application/json";

        private const string AssetsSearchUrlPath = "/api/assets/search";

        #endregion
    }
}
