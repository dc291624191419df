/*
 * Handler signature taking one IStorageSeries from the FeedStorage interfaces.
 */
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void FeedStorageSymbolSeriesEventHandler(IStorageSeries series);
}
