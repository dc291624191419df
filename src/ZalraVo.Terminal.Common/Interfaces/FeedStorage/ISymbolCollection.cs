/*
 * Contract for one storage's symbols: read them by name through the indexer or ContainsSymbol,
 * change them through async Try methods that report success as a bool, and listen to events for
 * each kind of change.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	/// <summary>
	/// The symbols of one feed storage (online or custom), by name.
	/// </summary>
	public interface ISymbolCollection
	{
		string StorageFolder { get; }
		ISymbolData this[string name] { get; }
		IReadOnlyList<ISymbolData> Symbols { get; }

		event Action<ISymbolData> SymbolAdded;
		event Action<ISymbolData> SymbolRemoved;
		event Action<ISymbolData, ISymbolData> SymbolUpdated;

		bool ContainsSymbol(string name);
		Task<bool> TryAddSymbolAsync(Symbol symbol);
		Task<bool> TryUpdateSymbolAsync(Symbol symbol);
		Task<bool> TryRemoveSymbolAsync(string symbolName);
	}
}
