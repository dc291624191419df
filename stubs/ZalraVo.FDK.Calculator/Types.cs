// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the account state the calculator reports, the order requests it checks and the errors it raises.
using System;
using System.Collections.Generic;
using ZalraVo.FDK.Common;
using ZalraVo.FDK.Extended;

namespace ZalraVo.FDK.Calculator
{
    public enum AccountEntryStatus
    {
        Calculated,
        OffQuote,
        OffCrossQuote,
        UnknownSymbol
    }

    public enum CalcErrorCode
    {
        None,
        OffQuote,
        OffCrossQuote
    }

    /// <summary>The state of the account at the latest quotes; amounts in the balance currency.</summary>
    public class StateInfo
    {
        public AccountEntryStatus Status { get; set; }

        public bool IsCalculatorInitialized { get; set; }

        public double? Balance { get; set; }

        public double? Equity { get; set; }

        public double? Margin { get; set; }

        public double? FreeMargin { get; set; }

        /// <summary>Equity in percent of margin; null without margin.</summary>
        public double? MarginLevel { get; set; }

        public double? Profit { get; set; }

        public double? Commission { get; set; }

        public double? Swap { get; set; }

        public double? Rebate { get; set; }

        public string CashBalanceCurrency { get; set; }

        public decimal? UsedOverdraft { get; set; }

        /// <summary>Copies of the cached records with their profit and margin.</summary>
        public TradeRecord[] TradeRecords { get; set; } = new TradeRecord[0];

        public Position[] Positions { get; set; } = new Position[0];

        public IDictionary<string, Quote> Quotes { get; set; } = new Dictionary<string, Quote>();

        public IDictionary<string, Asset> Assets { get; set; } = new Dictionary<string, Asset>();

        /// <summary>Symbols of records that the feed does not know.</summary>
        public string[] UnknownSymbols { get; set; } = new string[0];
    }

    /// <summary>A currency held by a cash account, with its value in the balance currency.</summary>
    public class Asset
    {
        public string Currency { get; set; }

        public double? Volume { get; set; }

        public double? LockedVolume { get; set; }

        public double? Rate { get; set; }

        public double? DepositCurrency { get; set; }
    }

    public class StateInfoEventArgs : EventArgs
    {
        public StateInfo Information { get; set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }

    public class MarketConfigurationException : Exception
    {
        public MarketConfigurationException(string message) : base(message)
        {
        }
    }

    public class NotEnoughMoneyException : Exception
    {
        public NotEnoughMoneyException(string message) : base(message)
        {
        }
    }

    public class OffQuoteException : Exception
    {
        public OffQuoteException(string message) : base(message)
        {
        }
    }

    /// <summary>A quote needed to convert into the balance currency is missing.</summary>
    public class OffCrossQuoteException : OffQuoteException
    {
        public OffCrossQuoteException(string message) : base(message)
        {
        }
    }

    public class NotInitializedException : Exception
    {
        public NotInitializedException(string message) : base(message)
        {
        }
    }
}

namespace ZalraVo.FDK.Calculator.Validation
{
    public class NewOrderRequest
    {
        public string Symbol { get; set; }

        public OrderType Type { get; set; }

        public OrderType InitialType { get; set; }

        public OrderSide Side { get; set; }

        public decimal Amount { get; set; }

        public decimal? MaxVisibleAmount { get; set; }

        public decimal? Price { get; set; }

        public decimal? StopPrice { get; set; }

        public decimal? Slippage { get; set; }

        public bool ImmediateOrCancel { get; set; }
    }

    public class ModifyOrderRequest
    {
        public string OrderId { get; set; }

        public decimal? AmountChange { get; set; }

        public decimal? MaxVisibleAmount { get; set; }

        public decimal? Price { get; set; }

        public decimal? StopPrice { get; set; }

        public decimal? Slippage { get; set; }
    }
}

namespace ZalraVo.FDK.Calculator.QuoteSubscription
{
    /// <summary>Where the calculator subscribes the quotes it needs; it gets their ticks from the feed.</summary>
    public interface IQuoteSubscriptionController
    {
        Quote Subscribe(string symbol);

        IReadOnlyCollection<Quote> Subscribe(IReadOnlyCollection<string> symbols);

        void Unsubscribe(string symbol);

        void Unsubscribe(IReadOnlyCollection<string> symbols);
    }
}

namespace ZalraVo.FDK.Calculator.ConversionRateSubscription
{
    /// <summary>Names a conversion rate subscription when it is cancelled.</summary>
    public interface IConversionRateSubscriptionToken
    {
    }

    public enum ComplexRateType
    {
        /// <summary>The mean of the rates for a positive and a negative amount.</summary>
        Mid,

        /// <summary>The rate for a positive amount.</summary>
        BidAsk
    }
}
