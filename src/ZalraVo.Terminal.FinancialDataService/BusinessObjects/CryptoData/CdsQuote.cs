using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

/// <summary>
/// Market figures of an asset in one currency; the currency is the key the quote is listed under.
/// </summary>
public class CdsQuote
{
	[JsonProperty("price")]
	public double Price { get; set; }

	[JsonProperty("volume24h")]
	public double Volume24H { get; set; }

	[JsonProperty("volume24hChange24h")]
	public double Volume24HChange24H { get; set; }

	[JsonProperty("marketCap")]
	public long MarketCap { get; set; }

	[JsonProperty("marketCapChange24h")]
	public double MarketCapChange24H { get; set; }

	[JsonProperty("percentChange12h")]
	public double PercentChange12H { get; set; }

	[JsonProperty("percentChange24h")]
	public double PercentChange24H { get; set; }

	[JsonProperty("percentChange7d")]
	public double PercentChange7D { get; set; }

	[JsonProperty("percentChange30d")]
	public double PercentChange30D { get; set; }

	[JsonProperty("percentChange1y")]
	public double PercentChange1Y { get; set; }
}
