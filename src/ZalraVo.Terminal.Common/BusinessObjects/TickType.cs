/*
 * Tick kinds, numbered with gaps. IndicativeBidAsk is 3, which equals the bitwise OR of
 * IndicativeBid and IndicativeAsk.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum TickType
    {
        Normal = 0,
        IndicativeBid = 1,
        IndicativeAsk = 2,
        IndicativeBidAsk = 3,
        Ctrl = 8,
        Mixed = 12,
        Other = 13,
        Trade = 15,
        Unknown = 16,
    }
}
