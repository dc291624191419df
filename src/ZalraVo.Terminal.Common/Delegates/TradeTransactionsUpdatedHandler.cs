/*
 * Handler taking one TradeTransactionUpdatedEventArgs object and returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void TradeTransactionsUpdatedHandler(TradeTransactionUpdatedEventArgs e);
}
