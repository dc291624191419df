/*
 * Handler signature receiving a List of Dividend objects and returning nothing.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void DividendsEventHandler(List<Dividend> dividends);
}
