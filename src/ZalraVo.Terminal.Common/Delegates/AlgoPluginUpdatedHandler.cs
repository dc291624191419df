/*
 * Handler taking ItemsUpdatedEventArgs over AlgoPluginInfo items.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoPluginUpdatedHandler(ItemsUpdatedEventArgs<AlgoPluginInfo> e);
}
