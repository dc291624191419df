/*
 * Declares history requests for bars, pair bars and ticks, plus access to the feed storage catalog
 * and to status-group schedule requests and their handlers. The single-symbol requests return a
 * long and take a ProcessFeedingDataDeleagate, while the by-symbols requests return nothing and
 * take a requestId string from the caller instead.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IFeedingData
    {
        /// <summary>
        /// Each history kind comes in two overloads: one bounded by a fromDate and a toDate, and
        /// one by a fromDate and a count.
        /// </summary>
        long RequestBarsHistory(string symbol, PriceType pType, BarPeriod period, DateTime fromDate, DateTime toDate,
            ProcessFeedingDataDeleagate callBackDelegate);

        long RequestBarsHistory(string symbol, PriceType pType, BarPeriod period, DateTime fromDate, int barsCount,
            ProcessFeedingDataDeleagate callBackDelegate);

        long RequestPairBarsHistory(string symbol, BarPeriod period, DateTime fromDate, DateTime toDate,
            ProcessFeedingDataDeleagate callBackDelegate);

        long RequestPairBarsHistory(string symbol, BarPeriod period, DateTime fromDate, int barsCount,
            ProcessFeedingDataDeleagate callBackDelegate);

        long RequestTicksHistory(string symbol, DateTime fromDate, DateTime toDate,
            ProcessFeedingDataDeleagate callBackDelegate);

        long RequestTicksHistory(string symbol, DateTime fromDate, int number,
            ProcessFeedingDataDeleagate callBackDelegate);

        /// <summary>
        /// Takes a list of symbols in one call, with a single period, start date and bar count for
        /// all of them.
        /// </summary>
        void RequestPairBarsHistoryBySymbols(List<string> symbols, BarPeriod period, DateTime fromDate, int barsCount,
            string requestId);

        void RequestBarsHistoryBySymbols(List<string> symbols, PriceType priceType, BarPeriod period, DateTime fromDate,
            int barsCount, string requestId);

        IFeedStorageCatalog GetFeedStorageCatalog();

        /// <summary>
        /// The request returns nothing, and its handlers are registered through the separate
        /// Subscribe and Unsubscribe members below.
        /// </summary>
        void RequestStatusGroupsSchedule(StatusGroupsScheduleRequest request);
        void SubscribeOnStatusGroupsSchedule(StatusGroupsScheduleHandler handler);
        void UnsubscribeOnStatusGroupsSchedule(StatusGroupsScheduleHandler handler);

        /// <summary>
        /// Uses a parameterless Action, so the handler receives no data with the notice.
        /// </summary>
        void SubscribeOnStatusGroupsScheduleUpdateRequiredEvent(Action handler);
        void UnsubscribeOnStatusGroupsScheduleUpdateRequiredEvent(Action handler);
    }
}
