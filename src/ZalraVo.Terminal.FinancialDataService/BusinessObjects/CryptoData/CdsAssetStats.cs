/*
 * JSON model for an asset's statistics: the update time, three supply counts as 64-bit integers, a
 * beta value and a quotes map keyed by the JSON object's property names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

public class CdsAssetStats
{
	[JsonProperty("lastUpdated")]
	public DateTime LastUpdated { get; set; }

	[JsonProperty("circulatingSupply")]
	public long CirculatingSupply { get; set; }

	[JsonProperty("totalSupply")]
	public long TotalSupply { get; set; }

	[JsonProperty("maxSupply")]
	public long MaxSupply { get; set; }

	[JsonProperty("betaValue")]
	public double BetaValue { get; set; }

	[JsonProperty("quotes")]
	public Dictionary<string,CdsQuote> Quotes { get; set; }
}
