using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle a RSS feed event
    /// </summary>
    /// <param name="itemsList">The RSS feed items</param>
    public delegate void RssFeedItemsEventHandler(List<RssFeedItem> itemsList);
}
