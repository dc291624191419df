/*
 * Handler taking one TradeTransactionsRequestEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void TradeTransactionsRequestEventHandler(TradeTransactionsRequestEventArgs e);
}
