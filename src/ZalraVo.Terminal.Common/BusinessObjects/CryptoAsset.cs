/*
 * Groups the data shown for one crypto asset into CryptoAsset and several plain holder classes:
 * links, supply statistics, a price quote and a descriptive profile. CryptoAsset stamps its
 * creation time in UTC and uses it to report whether its data is less than a day old. The other
 * classes carry no logic. Supply counts and market cap are long, while prices, volumes and percent
 * changes are double.
 */
using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
	public class CryptoAsset
	{
		/// <summary>
		/// Set only by the constructor, so it records when this instance was created.
		/// </summary>
		public DateTime RequestTimeUtc { get; private set; }

		public string Name { get; set; }
		public string ExtendedName { get; set; }
		public CryptoAssetLinks Links { get; set; }
		public CryptoAssetExtendedLinks ExtendedLinks { get; set; }
		public string WhitepaperLink { get; set; }
		public CryptoAssetStats Stats { get; set; }
		public CryptoAssetQuote Quote { get; set; }
		public CryptoAssetDescription Description { get; set; }

		public CryptoAsset()
		{
			RequestTimeUtc = DateTime.UtcNow;
		}

		/// <summary>
		/// True while fewer than 24 hours have passed since construction. An asset built at 10:00
		/// UTC reads valid at 09:59 the next day and invalid from 10:00 on. The value is recomputed
		/// on each read.
		/// </summary>
		public bool IsDataValid => DateTime.UtcNow - RequestTimeUtc < TimeSpan.FromDays(1);
	}

	public class CryptoAssetStats
	{
		public DateTime LastUpdated { get; set; }
		public long CirculatingSupply { get; set; }
		public long TotalSupply { get; set; }
		public long MaxSupply { get; set; }
		public double BetaValue { get; set; }
    }

	public class CryptoAssetLinks
	{
		/// <summary>
		/// Each link kind is a list, so one asset can hold several entries per kind. The lists stay
		/// null until assigned.
		/// </summary>
		public List<string> Explorer { get; set; }
		public List<string> Facebook { get; set; }
		public List<string> Reddit { get; set; }
		public List<string> SourceCode { get; set; }
		public List<string> Website { get; set; }
		public List<string> Youtube { get; set; }
    }

	public class CryptoAssetExtendedLinks
	{
		public string MessageBoard { get; set; }
		public string Twitter { get; set; }
		public string Blog { get; set; }
		public string Wallet { get; set; }
    }

	public class CryptoAssetQuote
	{
		public string Currency { get; set; }
		public double Price { get; set; }
		public double Volume24H { get; set; }
		public double Volume24HChange24H { get; set; }
		public long MarketCap { get; set; }
		public double MarketCapChange24H { get; set; }
		public double PercentChange12H { get; set; }
		public double PercentChange24H { get; set; }
		public double PercentChange7D { get; set; }
		public double PercentChange30D { get; set; }
		public double PercentChange1Y { get; set; }
	}

	public class CryptoAssetDescription
	{
		public bool IsActive { get; set; }
		public string Type { get; set; }
		public List<CryptoAssetTeam> Team { get; set; }
		public string Description { get; set; }
		public string Message { get; set; }
		public bool OpenSource { get; set; }
		public DateTime? StartedAt { get; set; }
		public string DevelopmentStatus { get; set; }
		public bool HardwareWallet { get; set; }
		public string ProofType { get; set; }
		public string OrgStructure { get; set; }
		public string HashAlgorithm { get; set; }
		public DateTime? FirstDataAt { get; set; }
		public DateTime? LastDataAt { get; set; }
    }

	public class CryptoAssetTeam
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string Position { get; set; }
	}
}
