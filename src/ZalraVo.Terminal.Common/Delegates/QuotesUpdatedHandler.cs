/*
 * Handler taking one FeedTick object and returning nothing.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void QuotesUpdatedHandler(FeedTick tick);
}
