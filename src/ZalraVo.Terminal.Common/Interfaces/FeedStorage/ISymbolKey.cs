/*
 * Symbol identity made of Name and Origin, which must support equality with other keys and
 * ordering against them.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface ISymbolKey : IEquatable<ISymbolKey>, IComparable<ISymbolKey>
	{
		string Name { get; }
		AlgoSymbolOrigin Origin { get; }
	}
}
