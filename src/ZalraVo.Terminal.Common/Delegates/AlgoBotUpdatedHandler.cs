/*
 * Handler taking ItemsUpdatedEventArgs over IAlgoBot items.
 */
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoBotUpdatedHandler(ItemsUpdatedEventArgs<IAlgoBot> e);
}
