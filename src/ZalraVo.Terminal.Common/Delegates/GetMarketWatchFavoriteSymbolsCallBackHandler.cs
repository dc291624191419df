/*
 * Parameterless callback that returns a List of strings to its caller.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate List<string> GetMarketWatchFavoriteSymbolsCallBackHandler();
}
