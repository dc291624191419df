/*
 * Names the four price choices for compact mode, from bid and ask to average.
 */
namespace ZalraVo.Terminal.Settings.Configs;

public enum CompactModePrices
{
    BidAndAsk,
    Bid,
    Ask,
    BidAskAverage
}
