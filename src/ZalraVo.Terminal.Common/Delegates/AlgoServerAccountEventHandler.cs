/*
 * Handler naming an algo server model and an account id.
 */
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoServerAccountEventHandler(IAlgoServerModel serverModel, string accountId);
}
