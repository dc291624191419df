/*
 * Handler taking one MassTradeTransactionEventArgs object and returning nothing.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void MassAddTradeTransactionsUpdatedHandler(MassTradeTransactionEventArgs e);
}
