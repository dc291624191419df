/*
 * Represents one market-data snapshot for a symbol: a timestamp, a tick kind and a list of
 * depth-of-book price levels. The constructor sorts the levels by side and price, then scans them
 * once to cache the lowest ask and highest bid. The price, volume and spread properties are read
 * from those cached levels. Equality and hashing compare symbol, time, tick kind and the sorted
 * levels in sequence, and the == and != operators route through the same comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{ 
    [DataContract]
    public class FeedTick : ITimeStamped, IEquatable<FeedTick>
    {
        public FeedTick(string symbol, DateTime time, IEnumerable<FeedLevel2> level2, TickType tickType = TickType.Normal)
        {
            Symbol = symbol;
            Time = time;
            TickType = tickType;
            // Sorting makes Level2 order, and so equality and hashing, independent of input order,
            // except that levels sharing type and price keep their input order because OrderBy is
            // stable.
            Level2 = level2.OrderBy(l => l.Type).ThenBy(l => l.Price).ToArray();
            // Must run after Level2 is assigned, since it reads that property.
            FindBestPrices();
        }

        [DataMember]
        public string Symbol { get; private set; }
        [DataMember]
        public DateTime Time { get; set; }
        [DataMember]
        public TickType TickType { get; set; }
        public FeedLevel2? BestAsk { get; private set; }
        public FeedLevel2? BestBid { get; private set; }
        public decimal? BestAskPrice => BestAsk?.Price;
        public double? BestAskVolume => BestAsk?.Volume;
        public decimal? BestBidPrice => BestBid?.Price;
        public double? BestBidVolume => BestBid?.Volume;
        /// <summary>
        /// Zero unless both sides have a positive price; for example, ask 1.2510 and bid 1.2505
        /// give 0.0005.
        /// </summary>
        public decimal Spread { get { var ask = BestAsk ?? new FeedLevel2(); var bid = BestBid ?? new FeedLevel2(); return ask.Price > 0 && bid.Price > 0 ? ask.Price - bid.Price : 0.0m; } }
        [DataMember]
        public IEnumerable<FeedLevel2> Level2 { get; private set; }

        /// <summary>
        /// Picks the lowest-priced ask and highest-priced bid in one pass, and any level whose type
        /// is not Ask counts as a bid. The found flags let the first level of each side win
        /// regardless of the default level's price.
        /// </summary>
        private void FindBestPrices()
        {
            FeedLevel2 bestAsk = new FeedLevel2();
            FeedLevel2 bestBid = new FeedLevel2();
            var foundBestAsk = false;
            var foundBestBid = false;

            foreach (var level in Level2)
            {
                if (level.Type == PriceType.Ask)
                {
                    if (!foundBestAsk || level.Price < bestAsk.Price)
                    {
                        bestAsk = level;
                        foundBestAsk = true;
                    }
                }
                else
                {
                    if (!foundBestBid || level.Price > bestBid.Price)
                    {
                        bestBid = level;
                        foundBestBid = true;
                    }
                }
            }

            // A side becomes null when it has no levels or when its chosen level reports
            // IsValuePresent as false.
            BestAsk = foundBestAsk && bestAsk.IsValuePresent ? (FeedLevel2?)bestAsk : null;
            BestBid = foundBestBid && bestBid.IsValuePresent ? (FeedLevel2?)bestBid : null;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived class never equals a
            // FeedTick.
            if (obj.GetType() != typeof(FeedTick)) return false;
            return Equals((FeedTick)obj);
        }

        public bool Equals(FeedTick other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

           // SequenceEqual is order-sensitive, which the constructor's sort accounts for.
           return Equals(other.Symbol, Symbol)
               && other.Time.Equals(Time)
               && other.TickType.Equals(TickType)
               && other.Level2.SequenceEqual(Level2);
        }

        public override int GetHashCode()
        {
            // Mixes each field in with the multiplier 397 and XOR, folding the levels in sorted
            // order so that equal ticks hash alike.
            var hashCode = Symbol.GetHashCode();
            hashCode = (hashCode * 397) ^ Time.GetHashCode();
            hashCode = (hashCode * 397) ^ TickType.GetHashCode();
            foreach (var level in Level2)
            {
                hashCode = (hashCode * 397) ^ level.GetHashCode();
            }
            return hashCode;
        }

        public static bool operator ==(FeedTick left, FeedTick right)
        {
            // object.Equals handles null on either side before calling the instance Equals.
            return Equals(left, right);
        }

        public static bool operator !=(FeedTick left, FeedTick right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return $"Symbol = {Symbol}, Time = {Time}, TickType = {TickType}, BestAsk = {{{BestAsk}}}, BestBid = {{{BestBid}}}";
        }
    }
}
