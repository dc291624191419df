// Stand-in for the ZalraVo trading server, which is not part of this commit: accounts, their pending and contingent orders and positions, how orders fill at the current price and when contingent orders trigger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalraVo.TradingServer
{
    /// <summary>A refusal; the client throws it as a RejectException, or with the report as an ExecutionException.</summary>
    internal sealed class ServerError : Exception
    {
        public ServerError(string reason, string text, JObject report = null) : base(text)
        {
            Reason = reason;
            Report = report;
        }

        public string Reason { get; }

        public JObject Report { get; }
    }

    /// <summary>A pending order, or on a gross account an open position (Type "Position"); named as the client's TradeRecord.</summary>
    internal sealed class OrderRecord
    {
        public string OrderId { get; set; }
        public string ClientOrderId { get; set; }
        public string Symbol { get; set; }
        public string Side { get; set; }
        public string Type { get; set; }
        public string InitialType { get; set; }
        public double? Price { get; set; }
        public double? StopPrice { get; set; }
        public double Volume { get; set; }
        public double InitialVolume { get; set; }
        public double? MaxVisibleVolume { get; set; }
        public DateTime Created { get; set; }
        public DateTime? Modified { get; set; }
        public DateTime? Filled { get; set; }
        public DateTime? Expiration { get; set; }
        public double? StopLoss { get; set; }
        public double? TakeProfit { get; set; }
        public string Comment { get; set; }
        public string Tag { get; set; }
        public double? Slippage { get; set; }
        public bool ImmediateOrCancel { get; set; }
        public bool OneCancelsTheOtherFlag { get; set; }
        public long? RelatedOrderId { get; set; }
        public bool ContingentOrderFlag { get; set; }
        public string TriggerType { get; set; }
        public DateTime? TriggerTime { get; set; }
        public long? OrderIdTriggeredBy { get; set; }

        /// <summary>A contingent order that waits for its trigger: it is listed but neither fills nor triggers its stop.</summary>
        [JsonIgnore]
        public bool Held { get; set; }

        public bool IsBuy => Side == "Buy";

        public bool IsPending => Type != "Position";

        public OrderRecord Copy() => (OrderRecord)MemberwiseClone();
    }

    /// <summary>The net position of a symbol on a net account; named as the client's Position.</summary>
    internal sealed class NetPosition
    {
        public string PosId { get; set; }
        public string Symbol { get; set; }
        public double BuyAmount { get; set; }
        public double? BuyPrice { get; set; }
        public double SellAmount { get; set; }
        public double? SellPrice { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? Modified { get; set; }
        public string PosReportType { get; set; } = "Forward";

        public NetPosition Copy() => (NetPosition)MemberwiseClone();
    }

    internal sealed class TradingAccount
    {
        public string Login { get; set; }
        public string Password { get; set; }
        public string OneTimePassword { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Currency { get; set; }
        public int Leverage { get; set; }
        public double Balance { get; set; }
        public Dictionary<string, double> Assets { get; set; } = new Dictionary<string, double>();

        public Dictionary<string, OrderRecord> Orders { get; } = new Dictionary<string, OrderRecord>();
        public Dictionary<string, NetPosition> Positions { get; } = new Dictionary<string, NetPosition>();
        public List<JObject> Trades { get; } = new List<JObject>();

        /// <summary>The triggers of contingent orders, as the client's ContingentOrderTriggerReport.</summary>
        public List<JObject> Triggers { get; } = new List<JObject>();

        /// <summary>How each pending order that left the book ended (Filled, Canceled, Expired, Rejected), by id.</summary>
        public Dictionary<string, string> Ended { get; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// The order book of all accounts. Callers hold the server's lock; what a change reports goes
    /// to Publish(account, event) in the order it happened.
    /// </summary>
    internal sealed class Trading
    {
        private readonly Dictionary<string, JObject> _symbols;
        private readonly Dictionary<string, PriceModel> _prices;
        private readonly Action<TradingAccount, JObject> _publish;
        private long _lastId = 1000;

        public Trading(Dictionary<string, JObject> symbols, Dictionary<string, PriceModel> prices, Action<TradingAccount, JObject> publish)
        {
            _symbols = symbols;
            _prices = prices;
            _publish = publish;
        }

        public JObject NewOrder(TradingAccount account, JObject args, DateTime now)
        {
            var order = ReadOrder(account, (string)args["symbol"], args, now);
            order.ImmediateOrCancel = (bool?)args["immediateOrCancel"] ?? false;
            if (order.Held)
            {
                Place(account, order, now);
                Arm(account, order, now);
                return Record(order);
            }
            if (order.Type == "Market")
            {
                if (!Fill(account, order, MarketPrice(order, now), now))
                    throw new ServerError("NoMoney", "Not enough assets for the order");
                return Record(order);
            }
            Place(account, order, now);
            if (order.ImmediateOrCancel)
            {
                if (Crosses(order, now))
                    Fill(account, order, order.Price ?? MarketPrice(order, now), now);
                else
                    Remove(account, order, "Canceled", "Canceled", now, "Immediate-or-cancel order found no price");
            }
            return Record(order);
        }

        public JArray NewOcoOrders(TradingAccount account, JObject args, DateTime now)
        {
            var symbol = (string)args["symbol"];
            var first = ReadOrder(account, symbol, (JObject)args["first"], now);
            var second = ReadOrder(account, symbol, (JObject)args["second"], now);
            if (first.Type == "Market" || second.Type == "Market")
                throw new ServerError("InvalidOCO", "Both orders of an OCO pair must be pending orders");
            first.OneCancelsTheOtherFlag = second.OneCancelsTheOtherFlag = true;
            first.RelatedOrderId = long.Parse(second.OrderId);
            second.RelatedOrderId = long.Parse(first.OrderId);
            Place(account, first, now);
            Place(account, second, now);
            if (second.Held)
                Arm(account, second, now);
            return new JArray(Record(first), Record(second));
        }

        public JObject ModifyOrder(TradingAccount account, JObject args, DateTime now)
        {
            var order = Find(account, (string)args["orderId"]);
            // A link names the other order; an unlink clears the pair on both orders.
            var oco = order.IsPending ? (bool?)args["oneCancelsTheOther"] : null;
            var otherId = oco == true ? (string)args["relatedOrderId"] ?? "" : order.RelatedOrderId?.ToString(CultureInfo.InvariantCulture);
            var other = oco == null || otherId == null ? null : Find(account, otherId);
            if (other != null && (!other.IsPending || other == order))
                throw new ServerError("InvalidOCO", $"#{other.OrderId} can't be the other order of the pair");
            if (order.IsPending)
            {
                order.Price = (double?)args["price"] ?? order.Price;
                order.StopPrice = (double?)args["stopPrice"] ?? order.StopPrice;
                order.MaxVisibleVolume = (double?)args["maxVisibleVolume"] ?? order.MaxVisibleVolume;
                order.Expiration = Utc((DateTime?)args["expiration"]) ?? order.Expiration;
                order.Slippage = (double?)args["slippage"] ?? order.Slippage;
                var volume = order.Volume + ((double?)args["volumeChange"] ?? 0);
                if (volume <= 0)
                    throw new ServerError("IncorrectAmount", "The order volume would not stay positive");
                order.Volume = volume;
            }
            order.StopLoss = (double?)args["stopLoss"] ?? order.StopLoss;
            order.TakeProfit = (double?)args["takeProfit"] ?? order.TakeProfit;
            order.Comment = (string)args["comment"] ?? order.Comment;
            order.Modified = now;
            if (other != null)
            {
                order.OneCancelsTheOtherFlag = other.OneCancelsTheOtherFlag = oco.Value;
                order.RelatedOrderId = oco.Value ? long.Parse(other.OrderId) : null;
                other.RelatedOrderId = oco.Value ? long.Parse(order.OrderId) : null;
                other.Modified = now;
            }
            Report(account, order, "Replace", "Calculated", now, Record(order));
            if (other != null)
                Report(account, other, "Replace", "Calculated", now, Record(other));
            return Record(order);
        }

        public void CancelOrder(TradingAccount account, string orderId, DateTime now)
        {
            var order = Find(account, orderId);
            if (!order.IsPending)
                throw new ServerError("WrongOrderState", $"#{orderId} is a position, not a pending order");
            Remove(account, order, "Canceled", "Canceled", now, null);
        }

        /// <summary>Closes the gross position, all of it when the volume is null, at the market price.</summary>
        public bool ClosePosition(TradingAccount account, string orderId, double? volume, DateTime now)
        {
            if (account.Type != "Gross")
                throw new ServerError("InvalidForNetAccount", "Only positions of gross accounts are closed by id");
            var position = Find(account, orderId);
            if (position.IsPending)
                throw new ServerError("UnknownPosition", $"#{orderId} is a pending order, not a position");
            var amount = volume ?? position.Volume;
            if (amount <= 0 || amount > position.Volume)
                throw new ServerError("IncorrectAmount", "The volume to close is more than the position holds");
            CloseGross(account, position, amount, _prices[position.Symbol].PriceAt(now, !position.IsBuy), now);
            return true;
        }

        /// <summary>Closes two opposite gross positions of one symbol against each other, at their own prices.</summary>
        public bool CloseBy(TradingAccount account, string orderId, string byOrderId, DateTime now)
        {
            var position = Find(account, orderId);
            var by = Find(account, byOrderId);
            if (position.IsPending || by.IsPending || position.Symbol != by.Symbol || position.Side == by.Side)
                throw new ServerError("WrongOrderState", "Close-by needs two opposite positions of one symbol");
            var amount = Math.Min(position.Volume, by.Volume);
            CloseGross(account, position, amount, by.Price.Value, now);
            CloseGross(account, by, amount, by.Price.Value, now);
            return true;
        }

        /// <summary>
        /// Runs on every price step: fills pending orders the price reached, closes positions at
        /// their stop loss or take profit, expires good-till-date orders and places the contingent
        /// orders whose time has come.
        /// </summary>
        public void OnPrices(IEnumerable<TradingAccount> accounts, DateTime now)
        {
            foreach (var account in accounts)
            {
                foreach (var order in account.Orders.Values.ToList())
                {
                    if (!account.Orders.ContainsKey(order.OrderId))
                        continue;
                    var model = _prices[order.Symbol];
                    if (order.IsPending)
                    {
                        if (order.Expiration.HasValue && order.Expiration.Value <= now)
                            Remove(account, order, "Expired", "Expired", now, null);
                        else if (order.Held)
                        {
                            if (order.OrderIdTriggeredBy == null && order.TriggerTime <= now)
                                Activate(account, order, now);
                        }
                        else if (order.Type == "StopLimit" && Triggered(order, model, now))
                        {
                            order.Type = "Limit";
                            order.Modified = now;
                            Report(account, order, "Replace", "Calculated", now, Record(order));
                        }
                        else if (Crosses(order, now))
                            Fill(account, order, order.Type == "Limit" ? order.Price.Value : MarketPrice(order, now), now);
                    }
                    else
                    {
                        var close = model.PriceAt(now, !order.IsBuy);
                        var stop = order.StopLoss.HasValue && (order.IsBuy ? close <= order.StopLoss : close >= order.StopLoss);
                        var take = order.TakeProfit.HasValue && (order.IsBuy ? close >= order.TakeProfit : close <= order.TakeProfit);
                        if (stop || take)
                            CloseGross(account, order, order.Volume, close, now);
                    }
                }
            }
        }

        /// <summary>The account as the client's AccountInfo, with the equity at the current prices.</summary>
        public JObject AccountInfo(TradingAccount account, DateTime now)
        {
            var profit = account.Orders.Values.Where(o => !o.IsPending).Sum(o => Floating(account, o.Symbol, o.IsBuy, o.Volume, o.Price.Value, now))
                       + account.Positions.Values.Sum(p => p.BuyAmount > 0 ? Floating(account, p.Symbol, true, p.BuyAmount, p.BuyPrice.Value, now)
                                                                          : Floating(account, p.Symbol, false, p.SellAmount, p.SellPrice.Value, now));
            var info = new JObject
            {
                ["AccountId"] = account.Login,
                ["Type"] = account.Type,
                ["Name"] = account.Name,
                ["Currency"] = account.Currency,
                ["Leverage"] = account.Leverage,
                ["Balance"] = Math.Round(account.Balance, 2),
                ["Equity"] = Math.Round(account.Balance + profit, 2),
                ["MarginCallLevel"] = 50,
                ["StopOutLevel"] = 30,
                ["IsValid"] = true,
                ["MarginLevelState"] = "Normal"
            };
            if (account.Type == "Cash")
                info["Assets"] = new JArray(account.Assets.Select(a => new JObject { ["Currency"] = a.Key, ["Balance"] = a.Value }));
            return info;
        }

        public static JObject Record(OrderRecord order) => JObject.FromObject(order, TradingServer.Json);

        public static JObject Position(NetPosition position) => JObject.FromObject(position, TradingServer.Json);

        private OrderRecord ReadOrder(TradingAccount account, string symbolName, JObject args, DateTime now)
        {
            if (symbolName == null || !_symbols.TryGetValue(symbolName, out var symbol))
                throw new ServerError("SymbolNotFound", $"Unknown symbol '{symbolName}'");
            var volume = (double)args["volume"];
            var step = (double?)symbol["TradeVolumeStep"] ?? 0;
            if (volume <= 0 || volume < ((double?)symbol["MinTradeVolume"] ?? 0) || volume > ((double?)symbol["MaxTradeVolume"] ?? double.MaxValue)
                || step > 0 && Math.Abs(volume / step - Math.Round(volume / step)) > 1e-9)
                throw new ServerError("IncorrectAmount", $"Volume {volume.ToString(CultureInfo.InvariantCulture)} is outside the limits of {symbolName}");
            var order = new OrderRecord
            {
                OrderId = (++_lastId).ToString(CultureInfo.InvariantCulture),
                ClientOrderId = (string)args["clientOrderId"],
                Symbol = symbolName,
                Side = (string)args["side"],
                Type = (string)args["type"],
                Price = (double?)args["price"],
                StopPrice = (double?)args["stopPrice"],
                Volume = volume,
                InitialVolume = volume,
                MaxVisibleVolume = (double?)args["maxVisibleVolume"],
                Created = now,
                Expiration = Utc((DateTime?)args["expiration"]),
                StopLoss = (double?)args["stopLoss"],
                TakeProfit = (double?)args["takeProfit"],
                Comment = (string)args["comment"],
                Tag = (string)args["tag"],
                Slippage = (double?)args["slippage"],
                TriggerType = (string)args["triggerType"],
                TriggerTime = Utc((DateTime?)args["triggerTime"]),
                OrderIdTriggeredBy = (long?)args["orderIdTriggeredBy"]
            };
            order.InitialType = order.Type;
            // An order that names the order or the time it waits for is held until then.
            order.Held = order.ContingentOrderFlag = order.OrderIdTriggeredBy.HasValue || order.TriggerTime.HasValue;
            var trigger = order.OrderIdTriggeredBy?.ToString(CultureInfo.InvariantCulture);
            if (trigger != null && !account.Orders.ContainsKey(trigger) && !account.Ended.ContainsKey(trigger))
                throw new ServerError("UnknownOrderId", $"No order #{trigger} to trigger the contingent order");
            if ((order.Type == "Limit" || order.Type == "StopLimit") && order.Price == null
                || (order.Type == "Stop" || order.Type == "StopLimit") && order.StopPrice == null)
                throw new ServerError("Other", $"A {order.Type} order needs its price");
            if (account.Type == "Cash" && (order.StopLoss.HasValue || order.TakeProfit.HasValue))
                throw new ServerError("IncorrectStopLoss", "Cash accounts take no stop loss or take profit");
            return order;
        }

        private void Place(TradingAccount account, OrderRecord order, DateTime now)
        {
            account.Orders[order.OrderId] = order;
            Report(account, order, "New", "New", now, Record(order));
        }

        private static bool Triggered(OrderRecord order, PriceModel model, DateTime now)
        {
            return order.IsBuy ? model.AskAt(now) >= order.StopPrice : model.BidAt(now) <= order.StopPrice;
        }

        private bool Crosses(OrderRecord order, DateTime now)
        {
            var model = _prices[order.Symbol];
            switch (order.Type)
            {
                case "Limit":
                    return order.IsBuy ? model.AskAt(now) <= order.Price : model.BidAt(now) >= order.Price;
                case "Stop":
                    return Triggered(order, model, now);
                default:
                    return false;
            }
        }

        private double MarketPrice(OrderRecord order, DateTime now) => _prices[order.Symbol].PriceAt(now, order.IsBuy);

        /// <summary>
        /// Fills the whole order at the price: a gross position, a net position change or an
        /// exchange of assets; false when a cash account lacks the assets and the order is rejected.
        /// </summary>
        private bool Fill(TradingAccount account, OrderRecord order, double price, DateTime now)
        {
            var symbol = _symbols[order.Symbol];
            if (account.Type == "Cash")
            {
                var baseCurrency = (string)symbol["Currency"];
                var quoteCurrency = (string)symbol["SettlementCurrency"];
                var (spend, amount) = order.IsBuy ? (quoteCurrency, order.Volume * price) : (baseCurrency, order.Volume);
                account.Assets.TryGetValue(spend, out var held);
                if (held < amount)
                {
                    Remove(account, order, "Rejected", "Rejected", now, $"Not enough {spend}: {held} held, {amount} needed");
                    return false;
                }
                account.Assets[spend] = held - amount;
                var get = order.IsBuy ? baseCurrency : quoteCurrency;
                account.Assets[get] = (account.Assets.TryGetValue(get, out var had) ? had : 0) + (order.IsBuy ? order.Volume : order.Volume * price);
            }

            var other = Other(account, order);
            account.Orders.Remove(order.OrderId);
            order.Filled = now;
            order.Modified = now;
            if (order.Type == "Market")
                Report(account, order, "Calculated", "Calculated", now, null);

            if (account.Type == "Gross")
            {
                // The fill is reported under the order's own type; the record is the position,
                // which is in no OCO pair.
                var filled = order.Copy();
                order.Type = "Position";
                order.Price = price;
                order.OneCancelsTheOtherFlag = false;
                order.RelatedOrderId = null;
                account.Orders[order.OrderId] = order;
                Report(account, filled, "Filled", "Filled", now, Record(order), order.Volume, price);
                Trade(account, "PositionOpened", order, order.Volume, price, 0, now);
            }
            else
            {
                Report(account, order, "Filled", "Filled", now, null, order.Volume, price);
                var realized = account.Type == "Net" ? MoveNetPosition(account, order, price, now) : 0;
                Trade(account, realized != 0 ? "PositionClosed" : "PositionOpened", order, order.Volume, price, realized, now);
                _publish(account, new JObject { ["event"] = "account", ["data"] = AccountInfo(account, now) });
            }

            if (other != null)
                Remove(account, other, "Canceled", "Canceled", now, $"The other order of the pair, #{order.OrderId}, was filled");
            End(account, order, "Filled", now);
            return true;
        }

        /// <summary>Adds the fill to the symbol's net position and returns the profit it realized.</summary>
        private double MoveNetPosition(TradingAccount account, OrderRecord order, double price, DateTime now)
        {
            account.Positions.TryGetValue(order.Symbol, out var position);
            var previous = position?.Copy();
            position ??= new NetPosition { PosId = order.OrderId, Symbol = order.Symbol, Created = now };
            double held = position.BuyAmount > 0 ? position.BuyAmount : -position.SellAmount;
            double heldPrice = position.BuyPrice ?? position.SellPrice ?? price;
            double change = order.IsBuy ? order.Volume : -order.Volume;
            double realized = 0;
            double after = held + change;
            if (held != 0 && Math.Sign(change) != Math.Sign(held))
            {
                var closed = Math.Min(Math.Abs(held), Math.Abs(change));
                realized = ToAccount(account, order.Symbol, (price - heldPrice) * closed * Math.Sign(held), now);
                account.Balance += realized;
            }
            else
            {
                heldPrice = (Math.Abs(held) * heldPrice + Math.Abs(change) * price) / Math.Abs(after);
            }
            if (held != 0 && after != 0 && Math.Sign(after) != Math.Sign(held))
                heldPrice = price;

            position.BuyAmount = after > 0 ? after : 0;
            position.SellAmount = after < 0 ? -after : 0;
            position.BuyPrice = after > 0 ? heldPrice : (double?)null;
            position.SellPrice = after < 0 ? heldPrice : (double?)null;
            position.Modified = now;
            position.PosReportType = after == 0 ? "Zero" : previous != null && Math.Sign(after) != Math.Sign(held) ? "ChangingSides" : "Forward";
            if (after == 0)
                account.Positions.Remove(order.Symbol);
            else
                account.Positions[order.Symbol] = position;
            _publish(account, new JObject { ["event"] = "position", ["data"] = Position(position), ["previous"] = previous == null ? null : Position(previous) });
            return realized;
        }

        private void CloseGross(TradingAccount account, OrderRecord position, double amount, double price, DateTime now)
        {
            var profit = ToAccount(account, position.Symbol, (price - position.Price.Value) * amount * (position.IsBuy ? 1 : -1), now);
            account.Balance += profit;
            position.Volume -= amount;
            position.Modified = now;
            var whole = position.Volume <= 1e-9;
            if (whole)
                account.Orders.Remove(position.OrderId);
            Report(account, position, whole ? "Filled" : "PartialFill", whole ? "Filled" : "PartiallyFilled", now, whole ? null : Record(position), amount, price, account.Balance);
            Trade(account, "PositionClosed", position, amount, price, profit, now);
            _publish(account, new JObject { ["event"] = "account", ["data"] = AccountInfo(account, now) });
        }

        /// <summary>
        /// Takes the pending order out of the book; the other order of its OCO pair goes with it
        /// (a cancel of one order of a pair deletes the pair, as the terminal warns).
        /// </summary>
        private void Remove(TradingAccount account, OrderRecord order, string execution, string status, DateTime now, string text)
        {
            var other = Other(account, order);
            account.Orders.Remove(order.OrderId);
            order.Modified = now;
            Report(account, order, execution, status, now, null, text: text);
            if (status == "Canceled")
                Trade(account, "OrderCanceled", order, 0, order.Price ?? 0, 0, now);
            if (other != null)
                Remove(account, other, "Canceled", "Canceled", now, $"The other order of the pair, #{order.OrderId}, was {status.ToLowerInvariant()}");
            End(account, order, status, now);
        }

        /// <summary>The pending order that the order's OCO flag pairs it with, if it is still in the book.</summary>
        private static OrderRecord Other(TradingAccount account, OrderRecord order)
        {
            return order.OneCancelsTheOtherFlag && order.RelatedOrderId.HasValue
                && account.Orders.TryGetValue(order.RelatedOrderId.Value.ToString(CultureInfo.InvariantCulture), out var other) && other.IsPending ? other : null;
        }

        /// <summary>
        /// Notes how the pending order left the book and releases the contingent orders that wait
        /// for it: placed when that is their trigger (its fill; its expiry for OnClose, the
        /// trigger the terminal sends for OnPendingOrderExpired), cancelled when their trigger can
        /// no longer come.
        /// </summary>
        private void End(TradingAccount account, OrderRecord order, string how, DateTime now)
        {
            account.Ended[order.OrderId] = how;
            foreach (var held in account.Orders.Values.Where(o => o.Held && o.OrderIdTriggeredBy?.ToString(CultureInfo.InvariantCulture) == order.OrderId).ToList())
                Release(account, held, how, now);
        }

        private void Release(TradingAccount account, OrderRecord held, string how, DateTime now)
        {
            if (how == (held.TriggerType == "OnClose" ? "Expired" : "Filled"))
                Activate(account, held, now);
            else
                Remove(account, held, "Canceled", "Canceled", now, $"Order #{held.OrderIdTriggeredBy}, which was to trigger it, was {how.ToLowerInvariant()} instead");
        }

        /// <summary>Places a held order at once when what it waits for has already happened.</summary>
        private void Arm(TradingAccount account, OrderRecord order, DateTime now)
        {
            if (order.OrderIdTriggeredBy.HasValue)
            {
                if (account.Ended.TryGetValue(order.OrderIdTriggeredBy.Value.ToString(CultureInfo.InvariantCulture), out var how))
                    Release(account, order, how, now);
            }
            else if (order.TriggerTime <= now)
            {
                Activate(account, order, now);
            }
        }

        /// <summary>
        /// The trigger: a held market order fills, any other becomes a working pending order; the
        /// trigger is recorded, rolled back when the order could not be placed.
        /// </summary>
        private void Activate(TradingAccount account, OrderRecord order, DateTime now)
        {
            order.Held = false;
            order.Modified = now;
            var placed = true;
            if (order.Type == "Market")
                placed = Fill(account, order, MarketPrice(order, now), now);
            else
                Report(account, order, "Replace", "Calculated", now, Record(order));

            var trigger = Prune(new JObject
            {
                ["Id"] = $"{account.Login}-T{account.Triggers.Count + 1}",
                ["ContingentOrderId"] = long.Parse(order.OrderId, CultureInfo.InvariantCulture),
                ["TransactionTime"] = now,
                ["TriggerType"] = order.TriggerType,
                ["TriggerState"] = placed ? "Ok" : "RolledBack",
                ["TriggerTime"] = order.TriggerTime,
                ["OrderIdTriggeredBy"] = order.OrderIdTriggeredBy,
                ["Symbol"] = order.Symbol,
                ["Type"] = order.InitialType,
                ["Side"] = order.Side,
                ["Price"] = order.Price,
                ["StopPrice"] = order.StopPrice,
                ["Amount"] = order.InitialVolume,
                ["RelatedOrderId"] = order.RelatedOrderId
            });
            account.Triggers.Add(trigger);
            _publish(account, new JObject { ["event"] = "trigger", ["data"] = trigger });
        }

        private OrderRecord Find(TradingAccount account, string orderId)
        {
            if (orderId == null || !account.Orders.TryGetValue(orderId, out var order))
                throw new ServerError("UnknownOrderId", $"No order or position #{orderId}");
            return order;
        }

        private void Report(TradingAccount account, OrderRecord order, string execution, string status, DateTime now, JObject record,
            double? tradeAmount = null, double? tradePrice = null, double? balance = null, string text = null)
        {
            var report = new JObject
            {
                ["OrderId"] = order.OrderId,
                ["ClientOrderId"] = order.ClientOrderId,
                ["Symbol"] = order.Symbol,
                ["OrderSide"] = order.Side,
                ["OrderType"] = order.Type,
                ["InitialOrderType"] = order.InitialType,
                ["OrderStatus"] = status,
                ["ExecutionType"] = execution,
                ["Price"] = order.Price,
                ["StopPrice"] = order.StopPrice,
                ["InitialVolume"] = order.InitialVolume,
                ["LeavesVolume"] = order.Volume,
                ["ExecutedVolume"] = tradeAmount,
                ["TradeAmount"] = tradeAmount,
                ["TradePrice"] = tradePrice,
                ["AveragePrice"] = tradePrice,
                ["MaxVisibleVolume"] = order.MaxVisibleVolume,
                ["Created"] = order.Created,
                ["Modified"] = order.Modified,
                ["Filled"] = order.Filled,
                ["Expiration"] = order.Expiration,
                ["StopLoss"] = order.StopLoss,
                ["TakeProfit"] = order.TakeProfit,
                ["Comment"] = order.Comment,
                ["Tag"] = order.Tag,
                ["Slippage"] = order.Slippage,
                ["Balance"] = balance,
                ["Commission"] = 0,
                ["Swap"] = 0,
                ["ImmediateOrCancelFlag"] = order.ImmediateOrCancel,
                ["OneCancelsTheOtherFlag"] = order.OneCancelsTheOtherFlag,
                ["RelatedOrderId"] = order.RelatedOrderId,
                ["ContingentOrderFlag"] = order.ContingentOrderFlag,
                ["TriggerType"] = order.TriggerType,
                ["TriggerTime"] = order.TriggerTime,
                ["OrderIdTriggeredBy"] = order.OrderIdTriggeredBy,
                ["Text"] = text
            };
            _publish(account, new JObject { ["event"] = "execution", ["data"] = Prune(report), ["record"] = record });
        }

        private void Trade(TradingAccount account, string type, OrderRecord order, double amount, double price, double profit, DateTime now)
        {
            var symbol = _symbols[order.Symbol];
            var closed = type == "PositionClosed";
            var report = new JObject
            {
                ["TradeTransactionId"] = $"{account.Login}-{account.Trades.Count + 1}",
                ["TradeTransactionReportType"] = type,
                ["TradeTransactionReason"] = "None",
                ["ActionId"] = account.Trades.Count + 1,
                ["TransactionTime"] = now,
                ["AccountBalance"] = Math.Round(account.Balance, 2),
                ["TransactionAmount"] = Math.Round(profit, 2),
                ["TransactionCurrency"] = account.Currency,
                ["Id"] = order.OrderId,
                ["ClientId"] = order.ClientOrderId,
                ["Symbol"] = order.Symbol,
                ["OrderType"] = order.Type,
                ["ReqOrderType"] = order.InitialType,
                ["OrderSide"] = order.Side,
                ["Quantity"] = order.InitialVolume,
                ["LeavesQuantity"] = order.Volume,
                ["Price"] = order.Price ?? price,
                ["StopPrice"] = order.StopPrice ?? 0,
                ["StopLoss"] = order.StopLoss ?? 0,
                ["TakeProfit"] = order.TakeProfit ?? 0,
                ["OrderCreated"] = order.Created,
                ["OrderModified"] = order.Modified ?? order.Created,
                ["OrderFillPrice"] = price,
                ["OrderLastFillAmount"] = amount,
                ["MarginCurrency"] = symbol["Currency"],
                ["ProfitCurrency"] = symbol["SettlementCurrency"],
                ["PositionId"] = order.OrderId,
                ["PositionOpened"] = order.Filled ?? now,
                ["PosOpenPrice"] = order.Price ?? price,
                ["PositionQuantity"] = closed ? order.Volume + amount : amount,
                ["PositionLastQuantity"] = amount,
                ["PositionLeavesQuantity"] = order.Volume,
                ["PositionClosePrice"] = closed ? price : 0,
                ["PositionClosed"] = closed ? now : default(DateTime),
                ["PositionModified"] = now,
                ["CommCurrency"] = account.Currency,
                ["Comment"] = order.Comment,
                ["Tag"] = order.Tag
            };
            report = Prune(report);
            account.Trades.Add(report);
            _publish(account, new JObject { ["event"] = "tradeTransaction", ["data"] = report, ["capture"] = true });
        }

        /// <summary>The floating profit of a position, in the account's currency.</summary>
        private double Floating(TradingAccount account, string symbol, bool buy, double amount, double openPrice, DateTime now)
        {
            var close = _prices[symbol].PriceAt(now, !buy);
            return ToAccount(account, symbol, (close - openPrice) * amount * (buy ? 1 : -1), now);
        }

        /// <summary>Converts an amount in the symbol's profit currency into the account's currency.</summary>
        private double ToAccount(TradingAccount account, string symbol, double amount, DateTime now)
        {
            return Convert(amount, (string)_symbols[symbol]["SettlementCurrency"], account.Currency, now) ?? 0;
        }

        private double? Convert(double amount, string from, string to, DateTime now)
        {
            if (from == to)
                return amount;
            foreach (var symbol in _symbols.Values)
            {
                var mid = (_prices[(string)symbol["Name"]].BidAt(now) + _prices[(string)symbol["Name"]].AskAt(now)) / 2;
                if ((string)symbol["Currency"] == from && (string)symbol["SettlementCurrency"] == to)
                    return amount * mid;
                if ((string)symbol["Currency"] == to && (string)symbol["SettlementCurrency"] == from)
                    return amount / mid;
            }
            if (from != "USD" && to != "USD")
            {
                var usd = Convert(amount, from, "USD", now);
                return usd.HasValue ? Convert(usd.Value, "USD", to, now) : null;
            }
            return null;
        }

        internal static DateTime? Utc(DateTime? time)
        {
            if (!time.HasValue)
                return null;
            return time.Value.Kind == DateTimeKind.Local ? time.Value.ToUniversalTime() : DateTime.SpecifyKind(time.Value, DateTimeKind.Utc);
        }

        private static JObject Prune(JObject report)
        {
            foreach (var property in report.Properties().Where(p => p.Value.Type == JTokenType.Null).ToList())
                property.Remove();
            return report;
        }
    }
}
