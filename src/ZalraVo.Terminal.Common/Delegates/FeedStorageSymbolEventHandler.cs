/*
 * Handler signature taking one ISymbolKey from the FeedStorage interfaces.
 */
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void FeedStorageSymbolEventHandler(ISymbolKey symbolKey);
}
