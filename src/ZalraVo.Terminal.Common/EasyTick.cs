/*
 * Flattens a FeedTick into a value-type snapshot, with the time as raw ticks and a nullable price
 * and volume for each side.
 */
using System.Diagnostics;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common
{
    [DebuggerDisplay("{Time} {TickType} Ask: {Ask}-{AskVolume}  Bid: {Bid}-{BidVolume}")]
    public struct EasyTick
    {
        public EasyTick(FeedTick ft)
            : this()
        {
            Time = ft.Time.Ticks;
            TickType = ft.TickType;
            // A missing side leaves both its price and its volume null, so a one-sided tick has
            // nulls on the other side.
            if (ft.BestAsk == null)
            {
                Ask = null;
                AskVolume = null;
            }
            else
            {
                // The price is converted to double?, while the volume is copied as is.
                Ask = (double?) ft.BestAskPrice;
                AskVolume = ft.BestAskVolume;
            }

            if (ft.BestBid == null)
            {
                Bid = null;
                BidVolume = null;
            }
            else
            {
                Bid = (double?) ft.BestBidPrice;
                BidVolume = ft.BestBidVolume;
            }
        }

        public long Time { get; set; }
        public TickType TickType { get; set; }
        public double? Ask { get; set; }
        public double? Bid { get; set; }
        public double? AskVolume { get; set; }
        public double? BidVolume { get; set; }
    }
}
