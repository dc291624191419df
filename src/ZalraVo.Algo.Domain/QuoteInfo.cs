using System;
using System.Runtime.InteropServices;
using Google.Protobuf;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// One price level of a quote. The byte form of a quote side is these bands laid end to end,
    /// price then amount, 16 bytes each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public readonly struct QuoteBand
    {
        public QuoteBand(double price, double amount)
        {
            Price = price;
            Amount = amount;
        }

        public double Price { get; }

        public double Amount { get; }
    }

    /// <summary>
    /// A quote as the engine uses it: the wire QuoteData of FullQuoteInfo plus the local time it
    /// was received. Sides are sorted best price first.
    /// </summary>
    public sealed class QuoteInfo
    {
        private readonly byte[] _bidBytes;
        private readonly byte[] _askBytes;

        public QuoteInfo(string symbol, UtcTicks time, byte[] bidBytes, byte[] askBytes, DateTime localTime)
        {
            Symbol = symbol;
            Time = time;
            _bidBytes = bidBytes ?? Array.Empty<byte>();
            _askBytes = askBytes ?? Array.Empty<byte>();
            LocalTime = localTime;
        }

        public string Symbol { get; }

        public UtcTicks Time { get; }

        public DateTime LocalTime { get; }

        public bool IsBidIndicative { get; set; }

        public bool IsAskIndicative { get; set; }

        public FullQuoteInfo GetFullQuote()
        {
            var data = new QuoteData
            {
                UtcTicks = Time.Value,
                IsBidIndicative = IsBidIndicative,
                IsAskIndicative = IsAskIndicative,
                BidBytes = ByteString.CopyFrom(_bidBytes),
                AskBytes = ByteString.CopyFrom(_askBytes),
            };
            return new FullQuoteInfo { Symbol = Symbol, Data = data };
        }
    }
}
