/*
 * JSON model for an asset's link lists, grouped by kind. Each kind holds any number of URLs, and a
 * key absent from the JSON leaves its list null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

public class CdsLinks
{
	[JsonProperty("explorer")]
	public List<string> Explorer { get; set; }

	[JsonProperty("facebook")]
	public List<string> Facebook { get; set; }

	[JsonProperty("reddit")]
	public List<string> Reddit { get; set; }

	[JsonProperty("sourceCode")]
	public List<string> SourceCode { get; set; }

	[JsonProperty("website")]
	public List<string> Website { get; set; }

	[JsonProperty("youtube")]
	public List<string> Youtube { get; set; }
}
