/*
 * JSON model for one link, given as a URL plus a type label.
 */
using System;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

public class CdsLinksExtended
{
	[JsonProperty("url")]
	public string Url { get; set; }
	[JsonProperty("type")]
	public string Type { get; set; }
}
