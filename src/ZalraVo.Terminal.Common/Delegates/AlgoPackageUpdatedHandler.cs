/*
 * Handler taking ItemsUpdatedEventArgs over AlgoPackageInfo items.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoPackageUpdatedHandler(ItemsUpdatedEventArgs<AlgoPackageInfo> e);
}
