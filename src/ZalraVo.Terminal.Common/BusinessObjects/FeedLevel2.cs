/*
 * Holds one price level of an order book as a serializable value type, whose equality and hashing
 * use price, type and volume.
 */
using System;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Object representing one level of order book
    /// </summary>
    [DataContract]
    public struct FeedLevel2 : IEquatable<FeedLevel2>
    {
        [DataMember]
        public PriceType Type { get; set; }
        [DataMember]
        public decimal Price { get; set; }
        [DataMember]
        public bool IsValuePresent { get; set; }
        [DataMember]
        public double Volume { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            // Only a boxed FeedLevel2 can match, so an object of any other type returns false even
            // if it holds the same numbers.
            if (obj.GetType() != typeof(FeedLevel2))
                return false;

            return Equals((FeedLevel2)obj);
        }

        public bool Equals(FeedLevel2 other)
        {
            // IsValuePresent is not compared, so two levels that differ only in that flag count as
            // equal, and GetHashCode also leaves it out, which keeps the two consistent.
            return other.Price.Equals(Price) && other.Type == Type && other.Volume.Equals(Volume);
        }

        public override int GetHashCode()
        {
            // Each field's hash is folded in by multiplying the running value by 397 and xoring in
            // the next hash.
            return ((Price.GetHashCode() * 397) ^ Type.GetHashCode()) * 397 ^ Volume.GetHashCode();
        }

        public static bool operator ==(FeedLevel2 left, FeedLevel2 right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FeedLevel2 left, FeedLevel2 right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return $"Type = {Type}, Price = {Price}, Volume = {Volume}";
        }
    }
}
