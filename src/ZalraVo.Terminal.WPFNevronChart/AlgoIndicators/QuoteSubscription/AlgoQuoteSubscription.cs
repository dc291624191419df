/*
 * Delivers quotes to per-subscription handlers through a channel consumer loop and forwards
 * subscription changes to a shared manager. Quotes pushed into OnQuote are queued on the channel,
 * which the first AddHandler call creates. DispatchQuote then runs on the consumer loop and calls
 * every handler in the current SubList snapshot. Each handler is wrapped, so disposing the
 * returned object unregisters it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Algo.Async;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Core.Subscriptions;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.QuoteSubscription
{
	internal class AlgoQuoteSubscription : IQuoteSub, IDisposable
	{
        private readonly IAlgoQuoteSubscriptionManager _subscriptionManager;
        private ChannelConsumerWrapper<QuoteInfo> _quoteConsumer;
        private readonly SubList<HandlerWrapper> _handlers = new SubList<HandlerWrapper>();
        private readonly object _initSync = new object();

        public HashSet<string> SubscribedSymbols { get; } = new HashSet<string>();

        public AlgoQuoteSubscription(IAlgoQuoteSubscriptionManager subscriptionManager)
        {
            _subscriptionManager = subscriptionManager;
        }

        public void Dispose()
        {
            // The consumer is disposed first so it stops feeding quotes while the handlers are
            // removed; the manager is then told to cancel everything this subscription requested.
            _quoteConsumer?.Dispose();
            _handlers.Items.ToArray().ForEach(handler => handler.Dispose());
            _subscriptionManager.CancelAll(this);
        }

        IDisposable IQuoteSub.AddHandler(Action<QuoteInfo> handler)
        {
            lock (_initSync)
            {
                // Checked under the lock so concurrent first calls create and start only one
                // consumer; quotes passed to OnQuote before this point are dropped because the
                // consumer is still null.
                if (_quoteConsumer == null)
                {
                    _quoteConsumer = new ChannelConsumerWrapper<QuoteInfo>(DefaultChannelFactory.CreateForOneToOne<QuoteInfo>(), "AlgoQuoteSubscription loop");
                    _quoteConsumer.BatchSize = 10;
                    _quoteConsumer.Start(DispatchQuote);
                }
            }

            return new HandlerWrapper(handler, this);
        }

        void IQuoteSub.Modify(QuoteSubUpdate update)
        {
            if (update == null)
                return;

            _subscriptionManager.Modify(this, new[] { update });
        }

        void IQuoteSub.Modify(List<QuoteSubUpdate> updates)
        {
            if (updates == null || updates.Count == 0)
                return;

            _subscriptionManager.Modify(this, updates);
        }

        public void OnQuote(QuoteInfo quote)
        {
            _quoteConsumer?.Add(quote);
        }

        private void DispatchQuote(QuoteInfo quote)
        {
            var handlers = _handlers.Items;
            for (int i = 0; i < handlers.Length; i++)
                handlers[i].OnNewQuote(quote);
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
            private Action<QuoteInfo> _handler;
            private readonly AlgoQuoteSubscription _parent;

            public HandlerWrapper(Action<QuoteInfo> handler, AlgoQuoteSubscription parent)
            {
                _handler = handler;
                _parent = parent;
                _parent.Add(this);
            }

            public void Dispose()
            {
                _parent.Remove(this);
                _handler = null;
            }

            /// <summary>
            /// A wrapper disposed after a dispatch took its snapshot has a null handler, so that
            /// quote is skipped instead of reaching the removed handler.
            /// </summary>
            public void OnNewQuote(QuoteInfo quote)
            {
                _handler?.Invoke(quote);
            }
        }
    }
}
