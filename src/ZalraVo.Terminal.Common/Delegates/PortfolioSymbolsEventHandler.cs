/*
 * Handler receiving a HashSet of strings, so entries arrive without duplicates.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void PortfolioSymbolsEventHandler(HashSet<string> portfolioSymbols);
}
