/*
 * Handler taking a single IAlgoBot.
 */
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoBotEventHandler(IAlgoBot bot);
}
