/*
 * Keeps the manager's quote subscriptions in step with a changing symbol list, under a fixed
 * module request tagged DefaultSubscription. It acts as its own subscriber and does nothing with
 * ticks. Symbols for which Symbol.IsLast is true are never subscribed or unsubscribed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager
{
    internal class DefaultQuoteSubscription : IQuoteSubscriber
    {
        private SubscriptionManager _subscriptionManager;
        private readonly ModuleQuoteSubscribeRequest _moduleSubscribeRequest;

        public DefaultQuoteSubscription(SubscriptionManager subscriptionManager)
        {
            _subscriptionManager = subscriptionManager;
            _moduleSubscribeRequest = new ModuleQuoteSubscribeRequest(this, 1, true, 10)
            {
                ModuleName = Common.Requests.ModuleNameEnum.DefaultSubscription
            };
        }

        public void Dispose()
        {
            // After this, UpdateSymbolSubscription returns at once, so late list changes are
            // harmless.
            _subscriptionManager = null;
        }

        public void UpdateSymbolSubscription(IEnumerable<string> symbolsRemoved, IEnumerable<string> symbolsAdded)
        {
            if (_subscriptionManager == null)
                return;
            // The inputs are materialised once, so each sequence is enumerated a single time.
            // Removals run before additions, and an empty side skips its manager call.
            var validRemoved = symbolsRemoved.Where(s => !Symbol.IsLast(s)).ToArray();
            var validAdded = symbolsAdded.Where(s => !Symbol.IsLast(s)).ToArray();

            if (validRemoved.Length > 0)
                _subscriptionManager.Unsubscribe(validRemoved, this);

            if (validAdded.Length > 0)
                _subscriptionManager.Subscribe(validAdded, _moduleSubscribeRequest);
        }

        public void OnTick(FeedTick tick)
        {
        }
    }
}
