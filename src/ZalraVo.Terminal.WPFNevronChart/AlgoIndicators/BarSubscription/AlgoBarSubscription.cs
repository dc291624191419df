/*
 * Fans bar updates from a subscription manager out to any number of handlers through one
 * background channel consumer. The manager pushes updates into OnBarUpdate, which queues them on
 * the channel. The consumer is created by the first AddHandler call and hands each update to
 * DispatchBarUpdate, which passes it to every registered HandlerWrapper. Each wrapper registers
 * itself when constructed and unregisters on Dispose, so the IDisposable that AddHandler returns
 * is the unsubscribe token. Subscription changes go straight to the manager, and disposing the
 * subscription tears down the consumer, the handlers and the manager's subscriptions for it.
 */
using System;
using System.Collections.Generic;
using ZalraVo.Algo.Core.Subscriptions;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common.Extensions;
using static ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription.AlgoBarSubscription;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.BarSubscription
{
    internal class AlgoBarSubscription : IBarSub
    {
        private readonly IAlgoBarSubscriptionManager _subscriptionManager;
        private ZalraVo.Algo.Async.ChannelConsumerWrapper<BarUpdate> _barConsumer;
        private readonly SubList<HandlerWrapper> _handlers = new SubList<HandlerWrapper>();
        private readonly object _initSync = new();

        public HashSet<BarSubscriptionEntry> SubscriptionEntries { get; } = new();

        public AlgoBarSubscription(IAlgoBarSubscriptionManager subscriptionManager)
        {
            _subscriptionManager = subscriptionManager;
        }

        public void Dispose()
        {
            _barConsumer?.Dispose();

            // ToArray snapshots the items first, because each handler's Dispose removes that
            // handler from _handlers while the loop runs.
            _handlers.Items.ToArray().ForEach(handler => handler.Dispose());
            _subscriptionManager.CancelAll(this);
        }

        IDisposable IBarSub.AddHandler(Action<BarUpdate> handler)
        {
            // The lock makes sure that concurrent first calls create and start only one consumer.
            lock (_initSync)
            {
                if (_barConsumer == null)
                {
                    var bc = ZalraVo.Algo.Async.DefaultChannelFactory.CreateForOneToOne<BarUpdate>();
                    _barConsumer = new ZalraVo.Algo.Async.ChannelConsumerWrapper<BarUpdate>(bc, "AlgoBarSubscription loop");
                    _barConsumer.BatchSize = 10;
                    _barConsumer.Start(DispatchBarUpdate);
                }
            }

            return new HandlerWrapper(handler, this);
        }

        void IBarSub.Modify(BarSubUpdate update)
        {
            if (update == null)
                return;

            // A single update is wrapped in a one-element array so that both overloads reach the
            // manager the same way; a null update is ignored.
            _subscriptionManager.Modify(this, new[] { update });
        }

        void IBarSub.Modify(List<BarSubUpdate> updates)
        {
            if (updates == null || updates.Count == 0)
                return;

            _subscriptionManager.Modify(this, updates);
        }

        public void OnBarUpdate(BarUpdate update)
        {
            // Before the first AddHandler call there is no consumer, so updates arriving then are
            // dropped.
            _barConsumer?.Add(update);
        }

        private void DispatchBarUpdate(BarUpdate update)
        {
            foreach (var handler in _handlers.Items)
                handler.OnBarUpdate(update);
        }

        private void Add(HandlerWrapper wrapper)
        {
            _handlers.AddSub(wrapper);
        }

        private void Remove(HandlerWrapper wrapper)
        {
            _handlers.RemoveSub(wrapper);
        }

        private class HandlerWrapper : IDisposable
        {
            private Action<BarUpdate> _handler;
            private readonly AlgoBarSubscription _parent;

            public HandlerWrapper(Action<BarUpdate> handler, AlgoBarSubscription parent)
            {
                _handler = handler;
                _parent = parent;
                _parent.Add(this);
            }

            public void Dispose()
            {
                _parent.Remove(this);
                // Clearing the handler means that a dispatch still holding this wrapper invokes
                // nothing after disposal.
                _handler = null;
            }

            public void OnBarUpdate(BarUpdate barUpdate)
            {
                _handler?.Invoke(barUpdate);
            }
        }
    }
}
