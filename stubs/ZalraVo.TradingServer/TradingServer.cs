// Stand-in for the ZalraVo trading server, which is not part of this commit: listens on 127.0.0.1 on the quote feed, quote store, order entry and trade capture ports, checks logins, answers requests, streams quotes and bars and reports orders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ZalraVo.TradingServer
{
    /// <summary>
    /// One line of JSON per message each way: requests {"id","op",...} are answered with
    /// {"id","result"} or {"id","error":{"reason","text"}}; events {"event",...} are pushed.
    /// Every port serves every request; the client logs in on each with the role it uses it for.
    /// </summary>
    public sealed class TradingServer : IDisposable
    {
        internal static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            NullValueHandling = NullValueHandling.Ignore
        });

        private static readonly string[] Roles = { "QuoteFeed", "QuoteStore", "OrderEntry", "TradeCapture" };

        private readonly object _sync = new object();
        private readonly JObject _data;
        private readonly Dictionary<string, JObject> _symbols;
        private readonly Dictionary<string, PriceModel> _prices;
        private readonly Dictionary<string, TradingAccount> _accounts;
        private readonly Trading _trading;
        private readonly List<Client> _clients = new List<Client>();
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private readonly DateTime _historyStart;
        private CdnHost _cdn;
        private Timer _timer;
        private string _sessionStatuses;

        /// <summary>Loads the data file (accounts, currencies, symbols with their quotes).</summary>
        public TradingServer(string dataFile)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
            _symbols = _data["Symbols"].Cast<JObject>().ToDictionary(s => (string)s["Name"]);
            _prices = new Dictionary<string, PriceModel>();
            // A last-price symbol trades at the prices of its symbol, whose model comes first.
            foreach (var symbol in _symbols.Values.OrderBy(s => ((string)s["Name"]).EndsWith(PriceModel.LastSuffix)))
            {
                var name = (string)symbol["Name"];
                _prices[name] = new PriceModel(symbol, name.EndsWith(PriceModel.LastSuffix) ? _prices.GetValueOrDefault(name[..^PriceModel.LastSuffix.Length]) : null);
            }
            _accounts = _data["Accounts"].Select(a => a.ToObject<TradingAccount>(Json)).ToDictionary(a => a.Login);
            _trading = new Trading(_symbols, _prices, Publish);
            _historyStart = DateTime.UtcNow.Date.AddYears(-2);
        }

        public string Address { get; private set; }

        public int QuoteFeedPort => Port(0);

        public int QuoteStorePort => Port(1);

        public int OrderEntryPort => Port(2);

        public int TradeCapturePort => Port(3);

        /// <summary>The base address of the bar history CDN the server names in its server info.</summary>
        public string CdnAddress => _cdn?.Address;

        /// <summary>
        /// Listens on the address: on four consecutive ports from the first port and the CDN on
        /// the fifth, or with 0 on ports the system chooses.
        /// </summary>
        public void Start(string address, int firstPort)
        {
            Address = address;
            var ip = IPAddress.Parse(address);
            for (var i = 0; i < Roles.Length; i++)
            {
                var listener = new TcpListener(ip, firstPort == 0 ? 0 : firstPort + i);
                listener.Start();
                _listeners.Add(listener);
                Task.Run(() => Accept(listener));
            }
            _cdn = new CdnHost(ip, firstPort == 0 ? 0 : firstPort + Roles.Length, CdnBars);
            _timer = new Timer(OnTimer, null, 250, 250);
        }

        public void Dispose()
        {
            _timer?.Dispose();
            _cdn?.Dispose();
            foreach (var listener in _listeners)
                listener.Stop();
            lock (_sync)
            {
                foreach (var client in _clients.ToList())
                    client.Close();
            }
        }

        private int Port(int i) => ((IPEndPoint)_listeners[i].LocalEndpoint).Port;

        private async Task Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                var client = new Client(tcp);
                lock (_sync)
                    _clients.Add(client);
                var thread = new Thread(() => Serve(client)) { IsBackground = true, Name = "Trade server client" };
                thread.Start();
            }
        }

        private void Serve(Client client)
        {
            try
            {
                string line;
                while ((line = client.Reader.ReadLine()) != null)
                {
                    var request = JObject.Parse(line);
                    var answer = new JObject { ["id"] = request["id"] };
                    try
                    {
                        lock (_sync)
                            answer["result"] = Handle(client, (string)request["op"], request, DateTime.UtcNow) ?? JValue.CreateNull();
                    }
                    catch (ServerError e)
                    {
                        answer["error"] = new JObject { ["reason"] = e.Reason, ["text"] = e.Message, ["report"] = e.Report };
                    }
                    catch (Exception e) when (e is ArgumentException || e is FormatException || e is NullReferenceException || e is InvalidCastException)
                    {
                        answer["error"] = new JObject { ["reason"] = "Other", ["text"] = e.Message };
                    }
                    client.Send(answer);
                    if ((string)request["op"] == "logout")
                        break;
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            client.Close();
            lock (_sync)
                _clients.Remove(client);
        }

        private JToken Handle(Client client, string op, JObject args, DateTime now)
        {
            if (op == "login")
                return Login(client, args, now);
            if (op == "twoFactorResponse" && client.PendingAccount != null)
                return TwoFactorResponse(client, (string)args["otp"], now);
            if (client.Account == null)
                throw new ServerError("Other", "Log in first");
            var account = client.Account;
            switch (op)
            {
                case "version": return "1.0";
                case "logout": return true;
                case "sessionInfo": return SessionInfo(now);
                case "currencies": return _data["Currencies"];
                case "symbols": return new JArray(_symbols.Values);
                case "subscribeQuotes": return SubscribeQuotes(client, args, now);
                case "unsubscribeQuotes":
                    foreach (var symbol in args["symbols"].Values<string>())
                        client.Quotes.Remove(symbol);
                    return true;
                case "subscribeBars":
                    foreach (JObject entry in args["entries"])
                    {
                        Model((string)entry["symbol"]);
                        client.Bars[(string)entry["symbol"]] = ((JArray)entry["params"]).Cast<JObject>().ToList();
                    }
                    return true;
                case "unsubscribeBars":
                    foreach (var symbol in args["symbols"].Values<string>())
                        client.Bars.Remove(symbol);
                    return true;
                case "offTimePeriods": return OffTimePeriods(args, now);
                case "historyInfo":
                    Model((string)args["symbol"]);
                    return new JObject { ["AvailFrom"] = _historyStart, ["AvailTo"] = now };
                case "quotes": return Quotes(args, now);
                case "quotesRange":
                    return new JArray(Model((string)args["symbol"]).Ticks(Time(args["from"]), Min(Time(args["to"]), now), (int?)args["depth"] ?? 1, 10000));
                case "bars": return BarsByCount(args, now);
                case "barsRange": return BarsByTime(args, now);
                case "accountInfo": return _trading.AccountInfo(account, now);
                case "tradeServerInfo": return TradeServerInfo();
                case "orders": return new JArray(account.Orders.Values.Select(Trading.Record));
                case "positions": return new JArray(account.Positions.Values.Select(Trading.Position));
                case "newOrder": return _trading.NewOrder(account, args, now);
                case "newOcoOrders": return _trading.NewOcoOrders(account, args, now);
                case "modifyOrder": return _trading.ModifyOrder(account, args, now);
                case "cancelOrder":
                    _trading.CancelOrder(account, (string)args["orderId"], now);
                    return true;
                case "closePosition": return _trading.ClosePosition(account, (string)args["orderId"], (double?)args["volume"], now);
                case "closeBy": return _trading.CloseBy(account, (string)args["orderId"], (string)args["byOrderId"], now);
                case "twoFactorResume":
                    // Only a session that gave the one-time password is logged on to such an account.
                    if (account.OneTimePassword != null)
                        return true;
                    throw new ServerError("Other", "Two-factor authentication is not enabled for this account");
                case "twoFactorResponse":
                    throw new ServerError("Other", "No one-time password is asked for");
                case "subscribeTrades":
                    client.TradesSubscribed = true;
                    client.SkipCanceled = (bool?)args["skipCancel"] ?? false;
                    var from = Trading.Utc((DateTime?)args["from"]);
                    return new JArray(account.Trades.Where(t => (from == null || (DateTime)t["TransactionTime"] >= from) && !Skipped(t, client.SkipCanceled)));
                case "unsubscribeTrades":
                    client.TradesSubscribed = false;
                    return true;
                case "tradeHistory": return History(account.Trades.Where(t => !Skipped(t, (bool?)args["skip"] ?? false)).ToList(), args);
                case "accountHistory": return AccountHistory(account, args);
                case "subscribeTriggers":
                    client.TriggersSubscribed = true;
                    client.SkipFailed = (bool?)args["skipFailed"] ?? false;
                    var since = Trading.Utc((DateTime?)args["from"]);
                    return new JArray(account.Triggers.Where(t => (since == null || (DateTime)t["TransactionTime"] >= since) && !Failed(t, client.SkipFailed)));
                case "unsubscribeTriggers":
                    client.TriggersSubscribed = false;
                    return true;
                case "triggerHistory":
                    return History(account.Triggers.Where(t => !Failed(t, (bool?)args["skip"] ?? false)).ToList(), args);
                case "splits": return _data["Splits"] ?? new JArray();
                case "dividends": return _data["Dividends"] ?? new JArray();
                case "mergers": return _data["Mergers"] ?? new JArray();
                default:
                    throw new ServerError("Other", $"Unknown request '{op}'");
            }
        }

        /// <summary>
        /// An account with a one-time password gives it on the order entry login, after the
        /// password and within five minutes; its trade capture login is taken only while that
        /// order entry connection is logged on. The quote ports take the password alone.
        /// </summary>
        private JToken Login(Client client, JObject args, DateTime now)
        {
            var user = (string)args["user"];
            if (user == null || !_accounts.TryGetValue(user, out var account) || account.Password != (string)args["password"])
                throw new ServerError("WrongLogin", "Wrong login or password");
            client.Role = (string)args["role"];
            if (account.OneTimePassword != null && client.Role == "OrderEntry")
            {
                client.PendingAccount = account;
                client.TwoFactorExpire = now.AddMinutes(5);
                client.Send(TwoFactorRequest(client, "Enter the one-time password", now));
                return new JObject { ["TwoFactorExpire"] = client.TwoFactorExpire };
            }
            if (account.OneTimePassword != null && client.Role == "TradeCapture" && !_clients.Any(c => c.Account == account && c.Role == "OrderEntry"))
                throw new ServerError("NotAuthorized", "The one-time password has not been given");
            client.Account = account;
            return true;
        }

        /// <summary>
        /// The right one-time password logs the pending order entry connection on; a wrong one is
        /// refused and asked for again until it expires.
        /// </summary>
        private JToken TwoFactorResponse(Client client, string otp, DateTime now)
        {
            if (now > client.TwoFactorExpire)
                throw new ServerError("ExpiredOTP", "The one-time password has expired");
            if (otp != client.PendingAccount.OneTimePassword)
            {
                client.Send(TwoFactorRequest(client, "Wrong one-time password, enter it again", now));
                throw new ServerError("Other", "Wrong one-time password");
            }
            client.Account = client.PendingAccount;
            client.PendingAccount = null;
            client.Send(new JObject { ["event"] = "twoFactorSuccess", ["time"] = now });
            return true;
        }

        private static JObject TwoFactorRequest(Client client, string text, DateTime now)
        {
            return new JObject
            {
                ["event"] = "twoFactor",
                ["time"] = now,
                ["data"] = new JObject { ["Reason"] = "InputField", ["Text"] = text, ["Expire"] = client.TwoFactorExpire }
            };
        }

        /// <summary>
        /// The session of each status group in the data file's Sessions, from its daily Open to
        /// its Close time, today's or, after today's close, tomorrow's: a group is open between
        /// them unless one of its off-time periods that stops trading covers the time, and the
        /// features its daily close or off-time period disables are named. The session spans its
        /// groups and is open while one of them is.
        /// </summary>
        private JObject SessionInfo(DateTime now)
        {
            var groups = new JArray();
            foreach (var session in Sessions())
            {
                var day = now >= now.Date + Hours(session.Value, "Close") ? now.Date.AddDays(1) : now.Date;
                var start = day + Hours(session.Value, "Open");
                var end = day + Hours(session.Value, "Close");
                var offTime = OffTime(session.Value).Concat(DailyCloses(session.Value, now, now)).FirstOrDefault(p => (DateTime)p["StartTime"] <= now && now < (DateTime)p["EndTime"]);
                var features = ((string)offTime?["DisabledFeatures"] ?? "None").Split(',').Select(f => f.Trim()).ToList();
                var open = now >= start && now < end && !features.Contains("Trade") && !features.Contains("All");
                groups.Add(new JObject
                {
                    ["StatusGroupId"] = session.Name,
                    ["Status"] = open ? "Open" : "Closed",
                    ["StartTime"] = start,
                    ["EndTime"] = end,
                    ["OpenTime"] = start,
                    ["CloseTime"] = end,
                    ["DisabledFeatures"] = string.Join(", ", features)
                });
            }
            var first = groups.Count > 0 ? groups.Min(g => (DateTime)g["StartTime"]) : now.Date;
            var last = groups.Count > 0 ? groups.Max(g => (DateTime)g["EndTime"]) : now.Date.AddDays(1);
            return new JObject
            {
                ["Status"] = groups.Any(g => (string)g["Status"] == "Open") ? "Open" : "Closed",
                ["StartTime"] = first,
                ["EndTime"] = last,
                ["OpenTime"] = first,
                ["CloseTime"] = last,
                ["ServerTimeZoneOffset"] = (int?)_data["TimeZoneOffset"] ?? 0,
                ["StatusGroups"] = groups
            };
        }

        private IEnumerable<JProperty> Sessions() => ((JObject)_data["Sessions"] ?? new JObject()).Properties();

        private static IEnumerable<JObject> OffTime(JToken session) => (session["OffTimePeriods"] ?? new JArray()).Cast<JObject>();

        private static TimeSpan Hours(JToken session, string name) => TimeSpan.Parse((string)session[name], CultureInfo.InvariantCulture);

        /// <summary>
        /// The daily closes of a group from yesterday's on, those that start by the time: from
        /// each day's Close to the next day's Open trading is off. A group open round the clock
        /// has none.
        /// </summary>
        private static IEnumerable<JObject> DailyCloses(JToken session, DateTime now, DateTime to)
        {
            var open = Hours(session, "Open");
            var close = Hours(session, "Close");
            if (close - open >= TimeSpan.FromDays(1))
                yield break;
            for (var day = now.Date.AddDays(-1); day + close <= to; day = day.AddDays(1))
                yield return new JObject { ["StartTime"] = day + close, ["EndTime"] = day.AddDays(1) + open, ["DisabledFeatures"] = "Trade" };
        }

        /// <summary>
        /// The off-time periods of each asked group that start by the asked time, its daily
        /// closes among them, in time order.
        /// </summary>
        private JObject OffTimePeriods(JObject args, DateTime now)
        {
            var to = Trading.Utc((DateTime?)args["to"]);
            var sessions = (JObject)_data["Sessions"] ?? new JObject();
            return new JObject(args["groups"].Values<string>().Distinct().Select(g => new JProperty(g,
                new JArray((sessions[g] == null ? new JObject[0] : OffTime(sessions[g]).Concat(DailyCloses(sessions[g], now, to ?? now)))
                    .Where(p => to == null || (DateTime)p["StartTime"] <= to).OrderBy(p => (DateTime)p["StartTime"])))));
        }

        /// <summary>
        /// The account's daily snapshots in the data file's DailySnapshots that fall in the range,
        /// each naming the account, its type, leverage and balance currency.
        /// </summary>
        private JArray AccountHistory(TradingAccount account, JObject args)
        {
            var snapshots = (_data["DailySnapshots"]?[account.Login] ?? new JArray()).Cast<JObject>()
                .OrderBy(s => (DateTime)s["Timestamp"])
                .Select(s =>
                {
                    var snapshot = (JObject)s.DeepClone();
                    snapshot["AccountId"] = account.Login;
                    snapshot["Type"] = account.Type;
                    snapshot["Leverage"] = account.Leverage;
                    snapshot["BalanceCurrency"] = account.Currency;
                    return snapshot;
                });
            return History(snapshots, args, "Timestamp");
        }

        private JObject TradeServerInfo()
        {
            var info = (JObject)_data["Server"].DeepClone();
            info["ServerAddress"] = Address;
            info["ServerSfxQuoteFeedPort"] = QuoteFeedPort;
            info["ServerSfxQuoteStorePort"] = QuoteStorePort;
            info["ServerSfxOrderEntryPort"] = OrderEntryPort;
            info["ServerSfxTradeCapturePort"] = TradeCapturePort;
            info["SecondaryQuoteHistoryStorageAddress"] = CdnAddress;
            return info;
        }

        private JArray SubscribeQuotes(Client client, JObject args, DateTime now)
        {
            var depth = Math.Max(1, (int?)args["depth"] ?? 1);
            var snapshot = new JArray();
            foreach (var symbol in args["symbols"].Values<string>().Distinct())
            {
                var quote = Model(symbol).QuoteAt(now, depth);
                client.Quotes[symbol] = depth;
                client.LastQuote[symbol] = (DateTime)quote["CreatingTime"];
                snapshot.Add(quote);
            }
            return snapshot;
        }

        private JArray Quotes(JObject args, DateTime now)
        {
            var model = Model((string)args["symbol"]);
            var from = Time(args["from"]);
            var count = (int)args["count"];
            var depth = (int?)args["depth"] ?? 1;
            if (count >= 0)
                return new JArray(model.Ticks(from, now, depth, Math.Min(count, 10000)));
            var ticks = new List<JObject>();
            for (var start = from; ticks.Count < -count && start > _historyStart; start -= TimeSpan.FromHours(1))
                ticks.InsertRange(0, model.Ticks(start - TimeSpan.FromHours(1), start - PriceModel.TickStep, depth, int.MaxValue));
            return new JArray(ticks.Skip(Math.Max(0, ticks.Count + count)));
        }

        private JArray BarsByCount(JObject args, DateTime now)
        {
            var model = Model((string)args["symbol"]);
            var period = Enum.Parse<BarPeriodKind>((string)args["period"]);
            var ask = (string)args["priceType"] == "Ask";
            var count = Math.Min(Math.Abs((int)args["count"]), 10000);
            var bars = new List<JObject>();
            var start = Bars.Start(period, Time(args["from"]));
            if ((int)args["count"] >= 0)
            {
                for (; bars.Count < count && start <= now; start = Bars.Next(period, start))
                    bars.Add(model.Bar(period, start, now, ask));
            }
            else
            {
                for (start = Bars.Start(period, Min(start, now)); bars.Count < count && start >= _historyStart; start = Bars.Previous(period, start))
                    bars.Insert(0, model.Bar(period, start, now, ask));
            }
            return new JArray(bars);
        }

        private JArray BarsByTime(JObject args, DateTime now)
        {
            var model = Model((string)args["symbol"]);
            var period = Enum.Parse<BarPeriodKind>((string)args["period"]);
            var ask = (string)args["priceType"] == "Ask";
            var to = Min(Time(args["to"]), now);
            var bars = new JArray();
            for (var start = Bars.Start(period, Max(Time(args["from"]), _historyStart)); start <= to && bars.Count < 10000; start = Bars.Next(period, start))
                bars.Add(model.Bar(period, start, now, ask));
            return bars;
        }

        /// <summary>The CDN's file of the bars of one UTC day (one year for D1 and longer); null for today and later.</summary>
        private JArray CdnBars(string symbol, string priceType, string period, DateTime chunk)
        {
            if (!_prices.TryGetValue(symbol, out var model) || !Enum.TryParse(period, out BarPeriodKind kind))
                return null;
            var yearly = kind >= BarPeriodKind.D1;
            var end = yearly ? chunk.AddYears(1) : chunk.AddDays(1);
            var now = DateTime.UtcNow;
            if (end > (yearly ? new DateTime(now.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc) : now.Date) || chunk < _historyStart.AddYears(yearly ? -1 : 0))
                return null;
            var bars = new JArray();
            for (var start = Bars.Start(kind, chunk); start < end; start = Bars.Next(kind, start))
            {
                if (start >= chunk)
                    bars.Add(model.Bar(kind, start, end, priceType == "Ask"));
            }
            return bars;
        }

        /// <summary>A cancelled order's transaction, when the request skips them.</summary>
        private static bool Skipped(JObject trade, bool skipCancel) => skipCancel && (string)trade["TradeTransactionReportType"] == "OrderCanceled";

        /// <summary>A rolled back trigger, when the request skips them.</summary>
        private static bool Failed(JObject trigger, bool skipFailed) => skipFailed && (string)trigger["TriggerState"] == "RolledBack";

        private static JArray History(IEnumerable<JObject> trades, JObject args, string timeField = "TransactionTime")
        {
            var from = Trading.Utc((DateTime?)args["from"]);
            var to = Trading.Utc((DateTime?)args["to"]);
            var selected = trades.Where(t => (from == null || (DateTime)t[timeField] >= from) && (to == null || (DateTime)t[timeField] <= to));
            return new JArray((string)args["direction"] == "Backward" ? selected.Reverse() : selected);
        }

        /// <summary>
        /// Sends every price step's new quotes, bar updates and order fills, and the session to
        /// every logged-on connection when a group's status or disabled features change.
        /// </summary>
        private void OnTimer(object state)
        {
            var now = DateTime.UtcNow;
            lock (_sync)
            {
                _trading.OnPrices(_accounts.Values, now);
                var session = SessionInfo(now);
                var statuses = string.Join(";", session["StatusGroups"].Select(g => $"{g["StatusGroupId"]} {g["Status"]} {g["DisabledFeatures"]}"));
                if (_sessionStatuses != null && statuses != _sessionStatuses)
                {
                    foreach (var client in _clients.Where(c => c.Account != null))
                        client.Send(new JObject { ["event"] = "session", ["data"] = session });
                }
                _sessionStatuses = statuses;
                foreach (var client in _clients)
                {
                    foreach (var symbol in client.Quotes.Keys.ToList())
                    {
                        var model = _prices[symbol];
                        var step = PriceModel.StepOf(now);
                        if (client.LastQuote.TryGetValue(symbol, out var last) && model.BidAt(last) == model.BidAt(step) && model.AskAt(last) == model.AskAt(step))
                            continue;
                        client.LastQuote[symbol] = step;
                        client.Send(new JObject { ["event"] = "tick", ["data"] = model.QuoteAt(step, client.Quotes[symbol]) });
                    }
                    foreach (var entry in client.Bars)
                        client.Send(new JObject { ["event"] = "bar", ["data"] = BarUpdate(client, entry.Key, entry.Value, now) });
                }
            }
        }

        private JObject BarUpdate(Client client, string symbol, List<JObject> series, DateTime now)
        {
            var model = _prices[symbol];
            var update = new JObject { ["Symbol"] = symbol, ["AskClose"] = model.AskAt(now), ["BidClose"] = model.BidAt(now), ["AskVolumeDelta"] = 1, ["BidVolumeDelta"] = 1 };
            var items = new JArray();
            var closed = false;
            foreach (var parameters in series)
            {
                var period = Bars.FromPeriodicity((string)parameters["interval"], (int)parameters["count"]);
                var start = Bars.Start(period, now);
                var key = symbol + parameters.ToString(Formatting.None);
                closed |= client.BarStarts.TryGetValue(key, out var lastStart) && lastStart != start;
                client.BarStarts[key] = start;
                var bar = model.Bar(period, start, now, (string)parameters["priceType"] == "Ask");
                bar["interval"] = parameters["interval"];
                bar["count"] = parameters["count"];
                bar["priceType"] = parameters["priceType"];
                items.Add(bar);
            }
            update["IsClosedBarUpdate"] = closed;
            update["Series"] = items;
            return update;
        }

        /// <summary>
        /// Sends the event to the account's order entry connections, trade reports and triggers to
        /// its trade capture ones subscribed to them, less those their subscription skips.
        /// </summary>
        private void Publish(TradingAccount account, JObject message)
        {
            var capture = message.Remove("capture");
            var trigger = (string)message["event"] == "trigger";
            var data = message["data"] as JObject;
            foreach (var client in _clients.Where(c => c.Account == account))
            {
                if (trigger ? client.Role == "TradeCapture" && client.TriggersSubscribed && !Failed(data, client.SkipFailed)
                    : capture ? client.Role == "TradeCapture" && client.TradesSubscribed && !Skipped(data, client.SkipCanceled) : client.Role == "OrderEntry")
                    client.Send(message);
            }
        }

        private PriceModel Model(string symbol)
        {
            if (symbol == null || !_prices.TryGetValue(symbol, out var model))
                throw new ServerError("SymbolNotFound", $"Unknown symbol '{symbol}'");
            return model;
        }

        private static DateTime Time(JToken token) => Trading.Utc((DateTime)token).Value;

        private static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;

        private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;

        private sealed class Client
        {
            private readonly TcpClient _tcp;
            private readonly StreamWriter _writer;

            public Client(TcpClient tcp)
            {
                _tcp = tcp;
                var stream = tcp.GetStream();
                Reader = new StreamReader(stream, Encoding.UTF8);
                _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            }

            public StreamReader Reader { get; }

            public TradingAccount Account { get; set; }

            /// <summary>The account of an order entry login that waits for its one-time password.</summary>
            public TradingAccount PendingAccount { get; set; }

            public DateTime TwoFactorExpire { get; set; }

            public string Role { get; set; }

            public bool TradesSubscribed { get; set; }

            public bool TriggersSubscribed { get; set; }

            /// <summary>Whether the trade subscription leaves out cancelled orders.</summary>
            public bool SkipCanceled { get; set; }

            /// <summary>Whether the trigger subscription leaves out rolled back triggers.</summary>
            public bool SkipFailed { get; set; }

            /// <summary>Subscribed symbols with their depth.</summary>
            public Dictionary<string, int> Quotes { get; } = new Dictionary<string, int>();

            public Dictionary<string, DateTime> LastQuote { get; } = new Dictionary<string, DateTime>();

            public Dictionary<string, List<JObject>> Bars { get; } = new Dictionary<string, List<JObject>>();

            public Dictionary<string, DateTime> BarStarts { get; } = new Dictionary<string, DateTime>();

            public void Send(JObject message)
            {
                var line = message.ToString(Formatting.None);
                try
                {
                    lock (_writer)
                        _writer.WriteLine(line);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    Close();
                }
            }

            public void Close() => _tcp.Dispose();
        }
    }
}
