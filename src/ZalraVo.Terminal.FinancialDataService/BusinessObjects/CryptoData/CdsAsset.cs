/*
 * JSON model for one crypto asset: its id and name, plus nested statistics and descriptive
 * details.
 */
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

public class CdsAsset
{
    [JsonProperty("assetId")]
    public string Name { get; set; }

    [JsonProperty("assetName")]
    public string ExtendedName { get; set; }

    [JsonProperty("stats")]
    public CdsAssetStats Stats { get; set; }

    [JsonProperty("description")]
    public CdsDescription Description { get; set; }
}
