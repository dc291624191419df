using System;
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public interface IAccountState : IDisposable
    {
        string CashBalanceCurrency { get; set; }
        AccountState GetAccountState();
        void RaiseAccountStateUpdate();
        /// <summary>
        /// Asset rates are used in FC to calculate asset to deposit currency conversion rates.
        /// Dealers in MT5 Admin can set rates manually.
        /// But to proceed with the terminal FC needs rates for all assets configured in trading pairs.
        /// To achieve this we need to get rates from dealer and send them to FC. 
        /// </summary>
        /// <param name="assets">pairs of asset and its deposit rate to fetch</param>
        void GetAssetRates(IEnumerable<AssetRate> assets);

        /// <summary>
        /// The returned subscriptions are the tokens later passed to
        /// UnsubscribeOnConversionRateUpdates.
        /// </summary>
        IEnumerable<IAssetConversionRateSubscription> SubscribeOnAssetConversionRateUpdates(IEnumerable<AssetConversionRateSubscriptionRequest> requests);
        IEnumerable<IProfitConversionRateSubscription> SubscribeOnProfitConversionRateUpdates(IEnumerable<ProfitConversionRateSubscriptionRequest> requests);
        void UnsubscribeOnConversionRateUpdates(IEnumerable<object> subscriptionTokens);

        TradeRequestValidationResult ValidateNewOrderMargin(NewOrderRequest request);
        TradeRequestValidationResult ValidateNewOrdersMargin(List<NewOrderRequest> requests);
        TradeRequestValidationResult ValidateModifyOrderMargin(ModifyOrderRequest request);

        /// <summary>
        /// Feed and trade are passed as plain objects; the implementation decides their types.
        /// </summary>
        void Initialize(object feed, object trade);

        void AccountStateIsUpdatedInUI();

        /// <summary>
        /// Event is used to notify user when state of trading account is updated.
        /// Event is published when new order list is received or balance is adjusted.
        /// </summary>
        event EventHandler<AccountStateUpdatedEventArgs> AccountStateUpdatedEvent;

        /// <summary>
        /// Event is used to notify user when state of trading account is updated.
        /// Event is published when new order list is received or balance is adjusted.
        /// </summary>
        event EventHandler<AccountStateInfoEventArgs> AccountStateInfoEvent;
    }
}
