// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the feed session - logs on to the quote feed and quote store ports, caches currencies, symbols and quotes, and raises ticks and bar updates.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZalraVo.FDK.Common;

namespace ZalraVo.FDK.Extended
{
    public class DataFeed : IDisposable
    {
        internal const string QuoteFeed = "QuoteFeed";
        internal const string QuoteStore = "QuoteStore";

        private readonly SessionCore _core = new SessionCore("Feed");

        public DataFeed()
        {
            Cache = new DataFeedCache();
            Server = new DataFeedServer(_core, Cache);
            Network = new Network(_core);
            _core.LoggedOut += (reason, text) => Logout(this, new LogoutEventArgs { Reason = reason, Text = text });
            _core.Event += OnServerEvent;
        }

        public event EventHandler<LogonEventArgs> Logon = delegate { };

        public event EventHandler<LogoutEventArgs> Logout = delegate { };

        public event EventHandler<SessionInfoEventArgs> SessionInfo = delegate { };

        public event EventHandler<CacheEventArgs> CacheInitialized = delegate { };

        public event EventHandler<TickEventArgs> Tick = delegate { };

        public event EventHandler<BarEventArgs> Bar = delegate { };

        public event EventHandler<NotificationEventArgs> Notify = delegate { };

        public DataFeedCache Cache { get; }

        public DataFeedServer Server { get; }

        public Network Network { get; }

        public QuoteFeedProtocolSpec QuoteFeedProtocolSpec { get; private set; }

        public QuoteStoreProtocolSpec QuoteStoreProtocolSpec { get; private set; }

        /// <summary>Milliseconds the synchronous server calls wait for their answer.</summary>
        public int SynchOperationTimeout
        {
            get => _core.Timeout;
            set => _core.Timeout = value;
        }

        /// <summary>
        /// Takes the connection string (address, quote feed and quote store ports, login); the
        /// connection is plain TCP, so no certificate is shown to the validation callback.
        /// </summary>
        public void Initialize(string connectionString, ClientCertificateValidation validation)
        {
            _core.Initialize(connectionString);
        }

        public void Start()
        {
            _core.Start(generation =>
            {
                var settings = _core.Settings;
                var feed = _core.Connect(generation, QuoteFeed, settings.QuoteFeedPort, settings.LogQuoteFeedMessages);
                _core.Connect(generation, QuoteStore, settings.QuoteStorePort, settings.LogQuoteStoreMessages);

                var version = ServerVersion(feed);
                QuoteFeedProtocolSpec = new QuoteFeedProtocolSpec { CurrentQuoteFeedVersion = version };
                QuoteStoreProtocolSpec = new QuoteStoreProtocolSpec { CurrentQuoteStoreVersion = version, SupportsBarHistoryBySymbolsList = true };

                var json = ServerConnection.Json;
                Cache.Reset(_core.Request(QuoteFeed, "currencies", null).ToObject<CurrencyInfo[]>(json),
                            _core.Request(QuoteFeed, "symbols", null).ToObject<SymbolInfo[]>(json));
                var session = _core.Request(QuoteFeed, "sessionInfo", null).ToObject<SessionInfo>(json);

                SessionInfo(this, new SessionInfoEventArgs { Information = session });
                Logon(this, new LogonEventArgs());
                CacheInitialized(this, new CacheEventArgs());
            });
        }

        public void Stop() => _core.Stop();

        public void Dispose() => _core.Stop();

        internal static Version ServerVersion(ServerConnection connection)
        {
            return Version.TryParse((string)connection.Request("version", null, 5000), out var version) ? version : null;
        }

        private void OnServerEvent(string name, JObject message)
        {
            var json = ServerConnection.Json;
            switch (name)
            {
                case "tick":
                    var quote = message["data"].ToObject<Quote>(json);
                    Cache.Update(quote);
                    Tick(this, new TickEventArgs { Tick = quote });
                    break;
                case "bar":
                    Bar(this, new BarEventArgs { Update = Wire.ToBarUpdate((JObject)message["data"]) });
                    break;
                case "session":
                    SessionInfo(this, new SessionInfoEventArgs { Information = message["data"].ToObject<SessionInfo>(json) });
                    break;
                case "notify":
                    Notify(this, message["data"].ToObject<NotificationEventArgs>(json));
                    break;
            }
        }
    }

    public class DataFeedCache
    {
        private readonly ConcurrentDictionary<string, Quote> _quotes = new ConcurrentDictionary<string, Quote>();
        private volatile CurrencyInfo[] _currencies = new CurrencyInfo[0];
        private volatile SymbolInfo[] _symbols = new SymbolInfo[0];

        public CurrencyInfo[] Currencies => _currencies;

        public SymbolInfo[] Symbols => _symbols;

        /// <summary>The latest quote of every subscribed symbol.</summary>
        public Quote[] Quotes => _quotes.Values.ToArray();

        /// <summary>The cached quotes of those of the symbols that have one.</summary>
        public IEnumerable<Quote> EnumerateQuotes(IEnumerable<string> symbols)
        {
            foreach (var symbol in symbols)
            {
                if (symbol != null && _quotes.TryGetValue(symbol, out var quote))
                    yield return quote;
            }
        }

        public bool TryGetLevel2(string symbol, out Quote quote)
        {
            quote = null;
            return symbol != null && _quotes.TryGetValue(symbol, out quote);
        }

        internal void Reset(CurrencyInfo[] currencies, SymbolInfo[] symbols)
        {
            _quotes.Clear();
            _currencies = currencies ?? new CurrencyInfo[0];
            _symbols = symbols ?? new SymbolInfo[0];
        }

        internal void Update(Quote quote) => _quotes[quote.Symbol] = quote;

        internal void Remove(IEnumerable<string> symbols)
        {
            foreach (var symbol in symbols)
                _quotes.TryRemove(symbol, out _);
        }
    }

    /// <summary>The byte counts of the session's connections.</summary>
    public class Network
    {
        private readonly SessionCore _core;

        internal Network(SessionCore core)
        {
            _core = core;
        }

        public SessionActivity GetLastSessionActivity()
        {
            return new SessionActivity { DataBytesReceived = _core.BytesReceived, DataBytesSent = _core.BytesSent };
        }
    }

    public class SessionActivity
    {
        public long DataBytesReceived { get; set; }

        public long DataBytesSent { get; set; }
    }

    public class QuoteFeedProtocolSpec
    {
        public Version CurrentQuoteFeedVersion { get; set; }
    }

    public class QuoteStoreProtocolSpec
    {
        public Version CurrentQuoteStoreVersion { get; set; }

        public bool SupportsBarHistoryBySymbolsList { get; set; }
    }
}
