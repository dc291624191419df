using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

/// <summary>
/// A member of the team behind an asset.
/// </summary>
public class CdsTeam
{
	[JsonProperty("id")]
	public string Id { get; set; }

	[JsonProperty("name")]
	public string Name { get; set; }

	[JsonProperty("position")]
	public string Position { get; set; }
}
