/*
 * Handler for OperationResultEventArgs; IAlert's tested, modified and deleted subscriptions use
 * it.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void OperationResultHandler(OperationResultEventArgs e);
}
