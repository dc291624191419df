/*
 * Fetches by HTTP GET the addresses of servers that have funding enabled for a given app id. It
 * returns an empty sequence on any request or parse failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System;
using Newtonsoft.Json;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using System.Web;

namespace ZalraVo.Terminal.DataModel.Components.DemoAccountFunding
{
    // The class is required to check if specific server has on-demand funding enabled
    internal class FundingServiceClient
    {
        private readonly HttpClient _httpClient;

        public FundingServiceClient(string serviceAddress)
        {
            // If the address is not an absolute URI, BaseAddress stays null, the relative request
            // URI makes every call fail, and the catch turns that into an empty result.
            _httpClient = new HttpClient(HttpClientExtensions.CreatePooledConnectionHandler())
            {
                BaseAddress = Uri.IsWellFormedUriString(serviceAddress, UriKind.Absolute) ? new Uri(serviceAddress) : null,
            };
        }

        public async Task<IEnumerable<string>> GetAvailableServersAsync(string appId, CancellationToken cancelToken = default)
        {
            // Cancellation before the request throws to the caller; cancellation during it is
            // caught below and returns an empty result.
            cancelToken.ThrowIfCancellationRequested();

            try
            {
                string requestUri = "/api/servers?fundingEnabled=true&appId=" + HttpUtility.UrlEncode(appId);

                var response = await _httpClient.GetStringAsync(requestUri, cancelToken).ConfigureAwait(false);

                var data = JsonConvert.DeserializeObject<FundingServersResponseDto>(response);

                // A missing or null Servers array gives an empty list. A body of JSON null makes
                // data null, and the resulting exception is also caught.
                return data.Servers?.Select(s => s.Address).ToList() ?? new List<string>();
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Warn(LogSource.DemoAccountFunding, $"Error obtaining servers with enabled funding for appId = '{appId}': {ex.Message}");
                return Enumerable.Empty<string>();
            }
        }
    }

    internal class FundingServersResponseDto
    {
        public List<FundingServerDto> Servers { get; set; }
    }

    internal class FundingServerDto
    {
        public string Address { get; set; }
    }
}
