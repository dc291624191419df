/*
 * Declares read access to stored market data: symbol name lists and name lookups, tick and bar
 * history, last ticks and snapshots, and the typed data storages for servers, favorites, symbols
 * and currencies. History and last-tick calls take a symbol string, while traded symbols and
 * market-watch currencies come back as collections of Symbol and Currency. The tick history cache
 * is exposed as a HistoryCache of EasyTick.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.Common.Storages;



namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IStorages
    {
        List<string> GetSymbolsList();

        List<string> GetLastSymbolsList();

        List<string> GetTradingSymbolsList();

        /// <summary>
        /// isCheckSymbolsList is true when omitted, for both name lookups.
        /// </summary>
        string GetLastSymbolName(string uniqueSymbolName, bool isCheckSymbolsList = true);

        string GetTradingSymbolName(string uniqueSymbolName, bool isCheckSymbolsList = true);

        bool GetIsLastSymbol(string uniqueSymbolName);



        IEnumerable<FeedTick> GetTickHistory(string symbol, DateTime startPeriod, DateTime endPeriod);

        /// <summary>
        /// Bars are limited by maxBars and chosen by a periodicity string, while tick history takes
        /// an end date instead.
        /// </summary>
        IEnumerable<EasyBar> GetBarHistory(string symbol, DateTime startPeriod, int maxBars, string periodicity);



        FeedTick GetLastTick(string symbol);

        /// <summary>
        /// The previous and the last tick both come back through out parameters in one call.
        /// </summary>
        void Get2LastTicks(string symbol, out FeedTick prevTick, out FeedTick lastTick);



        List<FeedTick> GetLastTicksSnapshot();

        EasyTick GetSnapshot(string symbol);



        IEnumerable<ITypeDataStorage> GetDataStorages();

        ServersDataStorage GetServersDataStorage();

        FavoritesDataStorage GetFavoritesDataStorage();

        SymbolsDataStorage GetSymbolsDataStorage();

        CurrenciesDataStorage GetCurrenciesDataStorage();

        bool IsSymbolsDataStorageEmpty();



        /// <summary>
        /// isCheckTradeEnabled is true when the caller omits it.
        /// </summary>
        IEnumerable<Symbol> GetTradedSymbolsCollection(bool isCheckTradeEnabled = true);

        IDictionary<string, Currency> GetMarketWatchCurrenciesCollection();
		
		
        HistoryCache<EasyTick> GetTickHistoryItemsCache();
    }
}
