/*
 * Identifies a symbol by name and origin, and gives these keys an order and an equality based on
 * both parts.
 */
using System;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class FeedStorageSymbolKey : ISymbolKey
    {
        public FeedStorageSymbolKey(string name, AlgoSymbolOrigin origin)
        {
            Name = name;
            Origin = origin;
        }


        public string Name { get; }
        public AlgoSymbolOrigin Origin { get; }


        /// <summary>
        /// A null other sorts before this key. Keys order first by Origin, and by Name only when
        /// the origins match. Name must be non-null in that case, because CompareTo is called on
        /// it.
        /// </summary>
        public int CompareTo(ISymbolKey other)
        {
            if (other == null)
                return 1;

            if (Origin == other.Origin)
                return Name.CompareTo(other.Name);

            return Origin.CompareTo(other.Origin);
        }


        /// <summary>
        /// Keys are equal only when both Origin and Name match, with Name compared by ordinary
        /// string equality.
        /// </summary>
        public bool Equals(ISymbolKey other)
        {
            return other != null && Origin == other.Origin && Name == other.Name;
        }
    }
}
