/*
 * Handler taking ItemsUpdatedEventArgs over AlgoAccountModel items.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoAccountUpdatedHandler(ItemsUpdatedEventArgs<AlgoAccountModel> e);
}
