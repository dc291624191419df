/*
 * Handler signature receiving a Symbol plus an isAddNew flag, returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void FeedStorageSymbolConfigEventHandler(Symbol symbolConfig, bool isAddNew);
}
