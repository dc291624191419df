/*
 * Delegate type for handlers that receive a single ChangeSubscriptionEventArgs argument.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void ChangeSubscriptionHandler(ChangeSubscriptionEventArgs e);
}
