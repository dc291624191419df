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
    }
}
