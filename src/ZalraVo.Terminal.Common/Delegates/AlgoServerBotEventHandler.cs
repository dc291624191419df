/*
 * Handler naming an algo server model and a bot id.
 */
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoServerBotEventHandler(IAlgoServerModel serverModel, string botId);
}
