using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Everything the views ask of the controller: the feed, trading, session, settings, stores,
    /// news, alerts and algo servers.
    /// </summary>
    public interface IController : IFeeding, ITrading, ISession, ISettings, IStorages, ITradingData, IFeedingData, IGuiControl, INotification, IDebug, IAlert, INewsFeed, IAlgo
    {
        /// <summary>
        /// The symbols the terminal holds now, as a new list.
        /// </summary>
        List<Symbol> GetCachedSymbols();

        void SubscribeOnFeedSessionUpdate(EventHandler<SessionInfoEventArgs> handler);
        void UnsubscribeOnFeedSessionUpdate(EventHandler<SessionInfoEventArgs> handler);
    }
}
