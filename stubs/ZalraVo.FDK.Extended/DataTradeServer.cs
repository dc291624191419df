// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the trade session's server calls - orders on the order entry port, trade, trigger and account history on the trade capture port.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    /// <summary>
    /// Order calls return when the server has answered; the execution reports of the order have
    /// arrived and updated the cache by then.
    /// </summary>
    public class DataTradeServer
    {
        private readonly SessionCore _core;

        internal DataTradeServer(SessionCore core)
        {
            _core = core;
        }

        public TradeRecord SendOrderEx(string clientOrderId, string symbol, OrderType type, OrderSide side, double volume, double? maxVisibleVolume,
            double? price, double? stopPrice, double? stopLoss, double? takeProfit, OrderTimeInForce? timeInForce, DateTime? expiration,
            string comment, string tag, int? magic, bool immediateOrCancel, double? slippage, bool oneCancelsTheOther, bool ocoEqualVolume,
            long? relatedOrderId, ContingentOrderTriggerType? triggerType, DateTime? triggerTime, long? orderIdTriggeredBy)
        {
            var order = OrderArgs(clientOrderId, type, side, volume, maxVisibleVolume, price, stopPrice, stopLoss, takeProfit, timeInForce, expiration,
                                  comment, tag, magic, slippage, triggerType, triggerTime, orderIdTriggeredBy);
            order["symbol"] = symbol;
            order["immediateOrCancel"] = immediateOrCancel;
            order["oneCancelsTheOther"] = oneCancelsTheOther;
            order["ocoEqualVolume"] = ocoEqualVolume;
            order["relatedOrderId"] = relatedOrderId;
            return Orders("newOrder", order).ToObject<TradeRecord>(ServerConnection.Json);
        }

        /// <summary>Places two pending orders of the symbol that cancel each other.</summary>
        public Tuple<TradeRecord, TradeRecord> SendOcoOrders(string symbol,
            string clientOrderId1, OrderType type1, OrderSide side1, double volume1, double? maxVisibleVolume1, double? price1, double? stopPrice1,
            OrderTimeInForce? timeInForce1, DateTime? expiration1, double? stopLoss1, double? takeProfit1, string comment1, string tag1, int? magic1, double? slippage1,
            string clientOrderId2, OrderType type2, OrderSide side2, double volume2, double? maxVisibleVolume2, double? price2, double? stopPrice2,
            OrderTimeInForce? timeInForce2, DateTime? expiration2, double? stopLoss2, double? takeProfit2, string comment2, string tag2, int? magic2, double? slippage2,
            ContingentOrderTriggerType? triggerType, DateTime? triggerTime, long? orderIdTriggeredBy)
        {
            var records = Orders("newOcoOrders", new JObject
            {
                ["symbol"] = symbol,
                ["first"] = OrderArgs(clientOrderId1, type1, side1, volume1, maxVisibleVolume1, price1, stopPrice1, stopLoss1, takeProfit1, timeInForce1,
                                      expiration1, comment1, tag1, magic1, slippage1, null, null, null),
                ["second"] = OrderArgs(clientOrderId2, type2, side2, volume2, maxVisibleVolume2, price2, stopPrice2, stopLoss2, takeProfit2, timeInForce2,
                                       expiration2, comment2, tag2, magic2, slippage2, triggerType, triggerTime, orderIdTriggeredBy)
            }).ToObject<TradeRecord[]>(ServerConnection.Json);
            return Tuple.Create(records[0], records[1]);
        }

        /// <summary>Changes the order; a null argument leaves that field as it is.</summary>
        public TradeRecord ModifyTradeRecord(string orderId, string symbol, OrderType type, OrderSide side, double? volumeChange, double? maxVisibleVolume,
            double? price, double? stopPrice, double? stopLoss, double? takeProfit, OrderTimeInForce? timeInForce, DateTime? expiration,
            string comment, string tag, int? magic, bool? immediateOrCancel, double? slippage, bool? oneCancelsTheOther, bool? ocoEqualVolume,
            long? relatedOrderId, ContingentOrderTriggerType? triggerType, DateTime? triggerTime, long? orderIdTriggeredBy)
        {
            var order = OrderArgs(null, type, side, 0, maxVisibleVolume, price, stopPrice, stopLoss, takeProfit, timeInForce, expiration,
                                  comment, tag, magic, slippage, triggerType, triggerTime, orderIdTriggeredBy);
            order.Remove("volume");
            order["orderId"] = orderId;
            order["symbol"] = symbol;
            order["volumeChange"] = volumeChange;
            order["immediateOrCancel"] = immediateOrCancel;
            order["oneCancelsTheOther"] = oneCancelsTheOther;
            order["relatedOrderId"] = relatedOrderId;
            return Orders("modifyOrder", order).ToObject<TradeRecord>(ServerConnection.Json);
        }

        public void DeletePendingOrder(string orderId)
        {
            Orders("cancelOrder", new JObject { ["orderId"] = orderId });
        }

        /// <summary>Closes the whole position of a gross account at the market price.</summary>
        public ClosePositionResult ClosePositionEx(string orderId, string operationId)
        {
            return Close(orderId, null, operationId);
        }

        public ClosePositionResult ClosePositionPartiallyEx(string orderId, double volume, string operationId)
        {
            return Close(orderId, volume, operationId);
        }

        /// <summary>Closes two opposite positions of one symbol against each other.</summary>
        public bool CloseByPositions(string orderId, string byOrderId)
        {
            return (bool)Orders("closeBy", new JObject { ["orderId"] = orderId, ["byOrderId"] = byOrderId });
        }

        public void SendTwoFactorLoginResponse(string oneTimePassword)
        {
            Orders("twoFactorResponse", new JObject { ["otp"] = oneTimePassword });
        }

        public void SendTwoFactorLoginResume()
        {
            Orders("twoFactorResume", null);
        }

        /// <summary>
        /// Returns the trade reports since the time and from then on raises the
        /// TradeTransactionReport event for every new one.
        /// </summary>
        public IEnumerator<TradeTransactionReport> SubscribeTradeTransactionReports(DateTime? from, bool skipCancel)
        {
            return Capture("subscribeTrades", new JObject { ["from"] = from, ["skipCancel"] = skipCancel })
                .ToObject<List<TradeTransactionReport>>(ServerConnection.Json).GetEnumerator();
        }

        public void UnsubscribeTradeTransactionReports()
        {
            Capture("unsubscribeTrades", null);
        }

        public IEnumerable<TradeTransactionReport> GetTradeTransactionReportsHistory(TimeDirection direction, DateTime? from, DateTime? to, bool skipCancel)
        {
            return History("tradeHistory", direction, from, to, skipCancel).ToObject<List<TradeTransactionReport>>(ServerConnection.Json);
        }

        public IEnumerator<ContingentOrderTriggerReport> SubscribeContingentOrderTriggerReports(DateTime? from, bool skipFailed)
        {
            return Capture("subscribeTriggers", new JObject { ["from"] = from, ["skipFailed"] = skipFailed })
                .ToObject<List<ContingentOrderTriggerReport>>(ServerConnection.Json).GetEnumerator();
        }

        public void UnsubscribeContingentOrderTriggerReports()
        {
            Capture("unsubscribeTriggers", null);
        }

        public IEnumerable<ContingentOrderTriggerReport> GetContingentOrderTriggerReportsHistory(TimeDirection direction, DateTime? from, DateTime? to, bool skipFailed)
        {
            return History("triggerHistory", direction, from, to, skipFailed).ToObject<List<ContingentOrderTriggerReport>>(ServerConnection.Json);
        }

        /// <summary>The daily snapshots of the account in the range.</summary>
        public AccountReports GetAccountHistory(TimeDirection direction, DateTime from, DateTime to)
        {
            return new AccountReports(History("accountHistory", direction, from, to, false).ToObject<List<AccountReport>>(ServerConnection.Json));
        }

        public Split[] GetSplitList() => Orders("splits", null).ToObject<Split[]>(ServerConnection.Json);

        public Dividend[] GetDividendList() => Orders("dividends", null).ToObject<Dividend[]>(ServerConnection.Json);

        public MergerAndAcquisition[] GetMergerAndAcquisitionList() => Orders("mergers", null).ToObject<MergerAndAcquisition[]>(ServerConnection.Json);

        private ClosePositionResult Close(string orderId, double? volume, string operationId)
        {
            var closed = (bool)Orders("closePosition", new JObject { ["orderId"] = orderId, ["volume"] = volume, ["operationId"] = operationId });
            return new ClosePositionResult { Sucess = closed };
        }

        private static JObject OrderArgs(string clientOrderId, OrderType type, OrderSide side, double volume, double? maxVisibleVolume,
            double? price, double? stopPrice, double? stopLoss, double? takeProfit, OrderTimeInForce? timeInForce, DateTime? expiration,
            string comment, string tag, int? magic, double? slippage, ContingentOrderTriggerType? triggerType, DateTime? triggerTime, long? orderIdTriggeredBy)
        {
            return new JObject
            {
                ["clientOrderId"] = clientOrderId,
                ["type"] = type.ToString(),
                ["side"] = side.ToString(),
                ["volume"] = volume,
                ["maxVisibleVolume"] = maxVisibleVolume,
                ["price"] = price,
                ["stopPrice"] = stopPrice,
                ["stopLoss"] = stopLoss,
                ["takeProfit"] = takeProfit,
                ["timeInForce"] = timeInForce?.ToString(),
                ["expiration"] = expiration,
                ["comment"] = comment,
                ["tag"] = tag,
                ["magic"] = magic,
                ["slippage"] = slippage,
                ["triggerType"] = triggerType?.ToString(),
                ["triggerTime"] = triggerTime,
                ["orderIdTriggeredBy"] = orderIdTriggeredBy
            };
        }

        private JToken History(string op, TimeDirection direction, DateTime? from, DateTime? to, bool skip)
        {
            return Capture(op, new JObject { ["direction"] = direction.ToString(), ["from"] = from, ["to"] = to, ["skip"] = skip });
        }

        private JToken Orders(string op, JObject args) => _core.Request(DataTrade.OrderEntry, op, args);

        private JToken Capture(string op, JObject args) => _core.Request(DataTrade.TradeCapture, op, args);
    }
}
