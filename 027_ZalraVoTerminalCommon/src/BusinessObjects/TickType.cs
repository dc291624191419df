namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// IndicativeBidAsk equals 3, the two indicative sides together.
    /// </summary>
    public enum TickType
    {
        Normal = 0,
        IndicativeBid = 1,
        IndicativeAsk = 2,
        IndicativeBidAsk = 3,
        Ask = 4,
        Bid = 5,
        BidAndAsk = 6,
        Both = 7,
        Ctrl = 8,
        Indicative = 9,
        IndicativeAndBalance = 10,
        IndicativeBalance = 11,
        Mixed = 12,
        Other = 13,
        Quote = 14,
        Trade = 15,
        Unknown = 16,
    }
}
