/*
 * Adapts a terminal symbol key to the storage API's key interface by copying its name and
 * converting its origin, and gives it value equality, hashing and ordering. Keys sort by origin
 * first and then by name.
 */
using System;
using static ZalraVo.Algo.Domain.SymbolConfig.Types;
using ZalraVo.FeedStorage.Api;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ISymbolKey = ZalraVo.FeedStorage.Api.ISymbolKey;

namespace ZalraVo.Terminal.FeedStorage.Adapters
{
    internal struct SymbolKeyAdapter : ISymbolKey, IEquatable<ISymbolKey>, IComparable<ISymbolKey>
    {
        public SymbolKeyAdapter(Common.Interfaces.FeedStorage.ISymbolKey symbolKey)
        {
            Name = symbolKey.Name;
            Origin = symbolKey.Origin.ToAlgo();
        }

        public string Name { get; }

        public SymbolOrigin Origin { get; }

        public override int GetHashCode()
        {
            var hc = 1;
            if (Name != null)
                hc ^= Name.GetHashCode();
            // Origin is shifted by one before hashing, so an origin whose underlying value is 0
            // still changes the hash by XOR-ing in 1.
            hc ^= ((SymbolOrigin)((int)Origin + 1)).GetHashCode();
            return hc;
        }

        public int CompareTo(ISymbolKey other)
        {
            // A null key sorts before any key.
            if (other == null)
                return 1;

            if (Origin == other.Origin)
                return Name.CompareTo(other.Name);

            return Origin.CompareTo(other.Origin);
        }

        public bool Equals(ISymbolKey other)
        {
            return other != null && Origin == other.Origin && Name == other.Name;
        }
    }
}
