/*
 * JSON body that MobileHubServiceClient POSTs to the V3 terminal configurations endpoint: brand,
 * server, the account number as a string in login, the account type name, the application type and
 * the requested setting names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.MobileHub;

internal class ConfigurationRequest
{
    [JsonProperty("brandId")]
    public string BrandId { get; set; }

    [JsonProperty("serverName")]
    public string ServerName { get; set; }

    [JsonProperty("login")]
    public string Login { get; set; }

    [JsonProperty("accountType")]
    public string AccountType { get; set; }

    [JsonProperty("applicationType")]
    public string ApplicationType { get; set; }

    [JsonProperty("fieldNames")]
    public List<string> FieldNames { get; set; }
}
