using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

/// <summary>
/// Where the asset's white paper can be read.
/// </summary>
public class CdsWhitepaper
{
	[JsonProperty("link")]
	public string Link { get; set; }
}
