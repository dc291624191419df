using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
	/// <summary>
	/// Response to get news feed request
	/// </summary>
	public class CryptoPanicNewsFeedResponse
	{
		/// <summary>
		/// Total count of news on server
		/// </summary>
		public int Count { get; set; }

		/// <summary>
		/// Url to the next batch of news
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Url to the previous batch of news
		/// </summary>
		public string Previous { get; set; }

		/// <summary>
		/// News items
		/// </summary>
		public List<CryptoPanicFeedItem> Results { get; set; }
	}

	/// <summary>
	/// Field names with underscores match the feed's JSON keys; the two timestamps stay as raw
	/// strings and are not parsed here.
	/// </summary>
	public class CryptoPanicFeedItem
	{
		public string Created_at { get; set; }
		public List<CryptoPanicCurrency> Currencies { get; set; }
		public string Domain { get; set; }
		public int Id { get; set; }
		public string Kind { get; set; }
		public CryptoPanicMetadata Metadata { get; set; }
		public string Published_at { get; set; }
		public string Slug { get; set; }
		public CryptoPanicSource Source { get; set; }
		public string Title { get; set; }
		public string Url { get; set; }
		public CryptoPanicVotes Votes { get; set; }
	}

	public class CryptoPanicCurrency
	{
		public string Code { get; set; }
		public string Slug { get; set; }
		public string Title { get; set; }
		public string Url { get; set; }
	}

	public class CryptoPanicMetadata
	{
		public string Description { get; set; }
		public string Image { get; set; }
	}

	public class CryptoPanicSource
	{
		public string Domain { get; set; }
		public string Region { get; set; }
		public string Title { get; set; }
	}

	/// <summary>
	/// Vote counts per reaction kind as returned by the feed.
	/// </summary>
	public class CryptoPanicVotes
	{
		public int Disliked { get; set; }
		public int Important { get; set; }
		public int Liked { get; set; }
		public int Lol { get; set; }
		public int Negative { get; set; }
		public int Positive { get; set; }
		public int Saved { get; set; }
		public int Toxic { get; set; }
	}
}
