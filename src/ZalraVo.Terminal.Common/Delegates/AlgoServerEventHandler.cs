/*
 * Handler taking a single IAlgoServerModel.
 */
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoServerEventHandler(IAlgoServerModel model);
}
