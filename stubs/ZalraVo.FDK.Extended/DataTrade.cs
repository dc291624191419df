// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the trade session - logs on to the order entry and trade capture ports, caches the account, orders and positions, and raises the server's reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    public class DataTrade : IDisposable
    {
        internal const string OrderEntry = "OrderEntry";
        internal const string TradeCapture = "TradeCapture";

        private readonly SessionCore _core = new SessionCore("Trade");
        private long _lastOperationId;

        public DataTrade()
        {
            Cache = new DataTradeCache();
            Server = new DataTradeServer(_core);
            Network = new Network(_core);
            _core.LoggedOut += (reason, text) => Logout(this, new LogoutEventArgs { Reason = reason, Text = text });
            _core.Event += OnServerEvent;
        }

        public event EventHandler<LogonEventArgs> Logon = delegate { };

        public event EventHandler<LogoutEventArgs> Logout = delegate { };

        public event EventHandler<SessionInfoEventArgs> SessionInfo = delegate { };

        public event EventHandler<AccountInfoEventArgs> AccountInfo = delegate { };

        public event EventHandler<CacheEventArgs> CacheInitialized = delegate { };

        public event EventHandler<ExecutionReportEventArgs> ExecutionReport = delegate { };

        public event EventHandler<PositionReportEventArgs> PositionReport = delegate { };

        public event EventHandler<TradeTransactionReportEventArgs> TradeTransactionReport = delegate { };

        /// <summary>Raised when a contingent order triggers, once its reports are subscribed.</summary>
        public event EventHandler<ContingentOrderTriggerReportEventArgs> ContingentOrderTriggerReport = delegate { };

        public event EventHandler<NotificationEventArgs> Notify = delegate { };

        /// <summary>Raised for deposits and withdrawals made on the server; the stand-in server makes none.</summary>
        public event EventHandler<NotificationEventArgs<BalanceOperation>> BalanceOperation = delegate { };

        /// <summary>
        /// Raised when the server asks for the one-time password during logon, and again after a
        /// wrong one; the code goes back by Server.SendTwoFactorLoginResponse.
        /// </summary>
        public event EventHandler<TwoFactorAuthEventArgs> TwoFactorAuth = delegate { };

        public DataTradeCache Cache { get; }

        public DataTradeServer Server { get; }

        public Network Network { get; }

        public OrderEntryProtocolSpec OrderEntryProtocolSpec { get; private set; }

        public TradeCaptureProtocolSpec TradeCaptureProtocolSpec { get; private set; }

        public bool IsStarted => _core.IsStarted;

        public int SynchOperationTimeout
        {
            get => _core.Timeout;
            set => _core.Timeout = value;
        }

        /// <summary>Takes the connection string (address, order entry and trade capture ports, login).</summary>
        public void Initialize(string connectionString, ClientCertificateValidation validation)
        {
            _core.Initialize(connectionString);
        }

        public void Start()
        {
            _core.Start(generation =>
            {
                var settings = _core.Settings;
                var orders = _core.Connect(generation, OrderEntry, settings.OrderEntryPort, settings.LogMessages);
                _core.Connect(generation, TradeCapture, settings.TradeCapturePort, settings.LogMessages);

                var version = DataFeed.ServerVersion(orders);
                OrderEntryProtocolSpec = new OrderEntryProtocolSpec { CurrentOrderEntryVersion = version };
                TradeCaptureProtocolSpec = new TradeCaptureProtocolSpec { CurrentTradeCaptureVersion = version };

                var json = ServerConnection.Json;
                var account = _core.Request(OrderEntry, "accountInfo", null).ToObject<AccountInfo>(json);
                Cache.Reset(account,
                            _core.Request(OrderEntry, "tradeServerInfo", null).ToObject<TradeServerInfo>(json),
                            _core.Request(OrderEntry, "orders", null).ToObject<TradeRecord[]>(json),
                            _core.Request(OrderEntry, "positions", null).ToObject<Position[]>(json));
                var session = _core.Request(OrderEntry, "sessionInfo", null).ToObject<SessionInfo>(json);

                SessionInfo(this, new SessionInfoEventArgs { Information = session });
                AccountInfo(this, new AccountInfoEventArgs { Information = account });
                Logon(this, new LogonEventArgs());
                CacheInitialized(this, new CacheEventArgs());
            });
        }

        public void Stop() => _core.Stop();

        public void Dispose() => _core.Stop();

        /// <summary>A new id for a request, unique within the process.</summary>
        public string GenerateOperationId()
        {
            return $"{Environment.ProcessId}-{Interlocked.Increment(ref _lastOperationId)}";
        }

        private void OnServerEvent(string name, JObject message)
        {
            var json = ServerConnection.Json;
            var data = message["data"];
            switch (name)
            {
                case "execution":
                    var report = data.ToObject<ExecutionReport>(json);
                    Cache.Apply(report.OrderId, message["record"]?.ToObject<TradeRecord>(json));
                    ExecutionReport(this, new ExecutionReportEventArgs { Report = report });
                    break;
                case "position":
                    var position = data.ToObject<Position>(json);
                    Cache.Apply(position);
                    PositionReport(this, new PositionReportEventArgs { Report = position, Previous = message["previous"]?.ToObject<Position>(json) });
                    break;
                case "account":
                    var account = data.ToObject<AccountInfo>(json);
                    Cache.AccountInfo = account;
                    AccountInfo(this, new AccountInfoEventArgs { Information = account });
                    break;
                case "tradeTransaction":
                    TradeTransactionReport(this, new TradeTransactionReportEventArgs { Report = data.ToObject<TradeTransactionReport>(json) });
                    break;
                case "trigger":
                    ContingentOrderTriggerReport(this, new ContingentOrderTriggerReportEventArgs { Report = data.ToObject<ContingentOrderTriggerReport>(json) });
                    break;
                case "session":
                    SessionInfo(this, new SessionInfoEventArgs { Information = data.ToObject<SessionInfo>(json) });
                    break;
                case "notify":
                    Notify(this, data.ToObject<NotificationEventArgs>(json));
                    break;
                case "twoFactor":
                    TwoFactorAuth(this, new TwoFactorAuthEventArgs
                    {
                        TwoFactorAuth = data.ToObject<TwoFactorAuth>(json),
                        SendingTime = (DateTime)message["time"],
                        ReceivingTime = DateTime.UtcNow
                    });
                    break;
            }
        }
    }

    /// <summary>What the trade session knows of the account; kept current by the server's reports.</summary>
    public class DataTradeCache
    {
        private readonly object _sync = new object();
        private Dictionary<string, TradeRecord> _records = new Dictionary<string, TradeRecord>();
        private Dictionary<string, Position> _positions = new Dictionary<string, Position>();

        public AccountInfo AccountInfo { get; internal set; }

        public TradeServerInfo TradeServerInfo { get; private set; }

        /// <summary>The pending orders, and on gross accounts also the open positions.</summary>
        public TradeRecord[] TradeRecords
        {
            get
            {
                lock (_sync)
                    return _records.Values.ToArray();
            }
        }

        /// <summary>The net positions of a net account.</summary>
        public Position[] Positions
        {
            get
            {
                lock (_sync)
                    return _positions.Values.ToArray();
            }
        }

        internal void Reset(AccountInfo account, TradeServerInfo serverInfo, TradeRecord[] records, Position[] positions)
        {
            lock (_sync)
            {
                AccountInfo = account;
                TradeServerInfo = serverInfo;
                _records = records.ToDictionary(r => r.OrderId);
                _positions = positions.ToDictionary(p => p.Symbol);
            }
        }

        /// <summary>Stores the record of the order as the server reports it; null removes the order.</summary>
        internal void Apply(string orderId, TradeRecord record)
        {
            lock (_sync)
            {
                if (record != null)
                    _records[record.OrderId] = record;
                else if (orderId != null)
                    _records.Remove(orderId);
            }
        }

        internal void Apply(Position position)
        {
            lock (_sync)
            {
                if (position.BuyAmount == 0 && position.SellAmount == 0)
                    _positions.Remove(position.Symbol);
                else
                    _positions[position.Symbol] = position;
            }
        }
    }

    public class OrderEntryProtocolSpec
    {
        public Version CurrentOrderEntryVersion { get; set; }
    }

    public class TradeCaptureProtocolSpec
    {
        public Version CurrentTradeCaptureVersion { get; set; }
    }
}
