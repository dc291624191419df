/*
 * Declares sixteen context classes, each deriving from ClientContext and adding no fields,
 * properties or methods of its own. Every constructor only forwards its waitable flag unchanged to
 * the ClientContext base constructor. The classes therefore differ only by their runtime type,
 * which is the sole thing code can use to tell one context from another.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
    public class ConnectClientContext : ClientContext
    {
        /// <summary>
        /// The waitable argument is passed straight through and no copy is kept here, so whatever
        /// the flag controls is decided entirely by ClientContext.
        /// </summary>
        public ConnectClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class DisconnectClientContext : ClientContext
    {
        public DisconnectClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class LoginRequestClientContext : ClientContext
    {
        public LoginRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class LogoutClientContext : ClientContext
    {
        public LogoutClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class CurrencyTypeListRequestClientContext : ClientContext
    {
        public CurrencyTypeListRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class CurrencyListRequestClientContext : ClientContext
    {
        public CurrencyListRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class SymbolListRequestClientContext : ClientContext
    {
        public SymbolListRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    /// <summary>
    /// This class has the same body as SymbolListRequestClientContext above, so only a type check
    /// separates the two.
    /// </summary>
    public class BriefSymbolListRequestClientContext : ClientContext
    {
        public BriefSymbolListRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class SecurityListRequestClientContext : ClientContext
    {
        public SecurityListRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class TradingSessionStatusRequestClientContext : ClientContext
    {
        public TradingSessionStatusRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class MarketDataSubscribeRequestClientContext : ClientContext
    {
        public MarketDataSubscribeRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class MarketDataUnsubscribeRequestClientContext : ClientContext
    {
        public MarketDataUnsubscribeRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    /// <summary>
    /// This class has the same body as the subscribe and unsubscribe contexts around it, so only a
    /// type check separates them.
    /// </summary>
    public class MarketDataRequestClientContext : ClientContext
    {
        public MarketDataRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class BarSubscribeRequestClientContext : ClientContext
    {
        public BarSubscribeRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    public class BarUnsubscribeRequestClientContext : ClientContext
    {
        public BarUnsubscribeRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }

    /// <summary>
    /// A further context follows the same rule as this one: derive from ClientContext and hand
    /// waitable to the base constructor unchanged.
    /// </summary>
    public class OffTimePeriodListRequestClientContext : ClientContext
    {
        public OffTimePeriodListRequestClientContext(bool waitable)
            : base(waitable)
        {
        }
    }
}
