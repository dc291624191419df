/*
 * Lets callers add and remove handlers for trading events that carry TradingEventArgs.
 */
using System;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface INotification
    {
        void SubscribeOnTradingEvent(EventHandler<TradingEventArgs> handler);
        void UnsubscribeOnTradingEvent(EventHandler<TradingEventArgs> handler);
    }
}
