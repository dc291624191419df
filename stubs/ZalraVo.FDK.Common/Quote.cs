// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: a quote with its bid and ask levels, best first.
using System;
using System.Collections.Generic;

namespace ZalraVo.FDK.Common
{
    public class Quote
    {
        public Quote()
        {
            Bids = new List<QuoteEntry>();
            Asks = new List<QuoteEntry>();
        }

        public string Symbol { get; set; }

        public DateTime CreatingTime { get; set; }

        public List<QuoteEntry> Bids { get; set; }

        public List<QuoteEntry> Asks { get; set; }

        public TickTypes TickType { get; set; }

        public bool IndicativeTick { get; set; }

        public bool HasBid => Bids.Count > 0;

        public bool HasAsk => Asks.Count > 0;

        /// <summary>The best bid price, null when the quote has no bid side.</summary>
        public double? Bid => HasBid ? Bids[0].Price : (double?)null;

        public double? Ask => HasAsk ? Asks[0].Price : (double?)null;
    }

    public class QuoteEntry
    {
        public double Price { get; set; }

        public double Volume { get; set; }
    }
}
