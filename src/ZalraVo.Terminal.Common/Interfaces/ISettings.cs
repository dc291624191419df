/*
 * Exposes periodicity names, default settings and the market-watch symbol limit, with a flag and a
 * subscription for when the default settings arrive.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISettings
    {
        IEnumerable<string> GetPeriodicities();
        void ReloadSettings();

        DefaultSettings DefaultSettings { get; }
        /// <summary>
        /// Lets callers check for arrival instead of only waiting for the event.
        /// </summary>
        bool IsDefaultSettingsArrived { get; }
        int MaxSymbolsCountInMarketWatch { get; }

        void SubscribeOnDefaultSettingsArrived(EventHandler<DefaultSettingsEventArgs> handler);
        void UnsubscribeOnDefaultSettingsArrived(EventHandler<DefaultSettingsEventArgs> handler);
    }
}
