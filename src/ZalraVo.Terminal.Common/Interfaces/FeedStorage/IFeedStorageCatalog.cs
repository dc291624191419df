/*
 * Catalog contract with online and custom symbol collections and a lookup by name and origin, plus
 * calls that start custom storage, begin an online session, pass on connection-state and
 * symbol-arrival notices, and close asynchronously.
 */
using System.Threading.Tasks;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces.FeedStorage
{
	public interface IFeedStorageCatalog
	{
		ISymbolCollection OnlineCollection { get; }

		ISymbolCollection CustomCollection { get; }

		ISymbolData GetSymbol(string symbolName, AlgoSymbolOrigin origin);

		void StartCustomStorage(CustomFeedStorageSettings customSettings);

		void InitSession(OnlineFeedStorageSettings onlineSettings);

		void OnFeedConnectionStatusUpdated(ConnectionState state);

		void OnSymbolsArrived();

		Task CloseAsync();
	}
}
