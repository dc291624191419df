/*
 * JSON model that carries a list of asset names, serialized as assetNames.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

public class CdsMultiAssetSearch
{
	[JsonProperty("assetNames")]
	public List<string> AssetNames { get; set; }
}
