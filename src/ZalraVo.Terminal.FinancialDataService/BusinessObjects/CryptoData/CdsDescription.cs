/*
 * JSON model for an asset's descriptive profile, which CdsAsset holds as its description. It
 * carries flags, text fields, tags, team entries, link collections and a whitepaper. Its own
 * description property is a plain text field inside this nested object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZalraVo.Terminal.FinancialDataService.BusinessObjects.CryptoData;

public class CdsDescription
{
	[JsonProperty("isActive")]
	public bool IsActive { get; set; }
	
	[JsonProperty("type")]
	public string Type { get; set; }

	[JsonProperty("tags")]
	public List<CdsTag> Tags { get; set; }

	[JsonProperty("team")]
	public List<CdsTeam> Team { get; set; }

	[JsonProperty("description")]
	public string Description { get; set; }

	[JsonProperty("message")]
	public string Message { get; set; }

	[JsonProperty("openSource")]
	public bool OpenSource { get; set; }

	/// <summary>
	/// StartedAt, FirstDataAt and LastDataAt are nullable, so a JSON null date can be stored as
	/// null.
	/// </summary>
	[JsonProperty("startedAt")]
	public DateTime? StartedAt { get; set; }

	[JsonProperty("developmentStatus")]
	public string DevelopmentStatus { get; set; }

	[JsonProperty("hardwareWallet")]
	public bool HardwareWallet { get; set; }

	[JsonProperty("proofType")]
	public string ProofType { get; set; }

	[JsonProperty("orgStructure")]
	public string OrgStructure { get; set; }

	[JsonProperty("hashAlgorithm")]
	public string HashAlgorithm { get; set; }

	[JsonProperty("links")]
	public CdsLinks Links { get; set; }

	[JsonProperty("linksExtended")]
	public List<CdsLinksExtended> LinksExtended { get; set; }

	[JsonProperty("whitepaper")]
	public CdsWhitepaper Whitepaper { get; set; }

	[JsonProperty("firstDataAt")]
	public DateTime? FirstDataAt { get; set; }

	[JsonProperty("lastDataAt")]
	public DateTime? LastDataAt { get; set; }
}
